// Stand-in for the VCL.NET Graphics unit on System.Drawing: colours, brush, font, canvas and a bitmap
// whose pixel rows can be read and written by address, plus the GDI font handles of Windows.CreateFont.
// Written from the project's call sites; it is not Borland's code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;

namespace Borland.Vcl
{
	/// <summary>A colour with red in the low byte ($00BBGGRR); negative values name system colours.</summary>
	public enum TColor : int
	{
		clBlack = 0x000000, clMaroon = 0x000080, clGreen = 0x008000, clOlive = 0x008080,
		clNavy = 0x800000, clPurple = 0x800080, clTeal = 0x808000, clGray = 0x808080,
		clSilver = 0xC0C0C0, clRed = 0x0000FF, clLime = 0x00FF00, clYellow = 0x00FFFF,
		clBlue = 0xFF0000, clFuchsia = 0xFF00FF, clAqua = 0xFFFF00, clWhite = 0xFFFFFF,
		clLtGray = 0xC0C0C0, clDkGray = 0x808080,
		clMoneyGreen = 0xC0DCC0, clSkyBlue = 0xF0CAA6, clCream = 0xF0FBFF, clMedGray = 0xA4A0A0,
		clNone = 0x1FFFFFFF, clDefault = 0x20000000,
		clScrollBar = -16777216, clBackground = -16777215, clActiveCaption = -16777214, clInactiveCaption = -16777213,
		clMenu = -16777212, clWindow = -16777211, clWindowFrame = -16777210, clMenuText = -16777209,
		clWindowText = -16777208, clCaptionText = -16777207, clActiveBorder = -16777206, clInactiveBorder = -16777205,
		clAppWorkSpace = -16777204, clHighlight = -16777203, clHighlightText = -16777202, clBtnFace = -16777201,
		clBtnShadow = -16777200, clGrayText = -16777199, clBtnText = -16777198, clInactiveCaptionText = -16777197,
		clBtnHighlight = -16777196, cl3DDkShadow = -16777195, cl3DLight = -16777194, clInfoText = -16777193,
		clInfoBk = -16777192, clHotLight = -16777190, clGradientActiveCaption = -16777189,
		clGradientInactiveCaption = -16777188, clMenuHighlight = -16777187, clMenuBar = -16777186,
	}

	public partial class TBrush
	{
		private TColor FColor = TColor.clWhite;

		public TColor Color
		{
			get { return FColor; }
			set { FColor = value; }
		}
	}

	/// <summary>A font: face, size in points, colour; or the GDI font a handle names.</summary>
	public partial class TFont
	{
		private string FName = "Tahoma";
		private int FSize = 8;
		private TColor FColor = TColor.clWindowText;
		private uint FHandle;

		public string Name { get { return FName; } set { FName = value; FHandle = 0; } }
		public int Size { get { return FSize; } set { FSize = value; FHandle = 0; } }
		public TColor Color { get { return FColor; } set { FColor = value; } }

		/// <summary>The GDI font handle; setting it makes the font that handle's font.</summary>
		public uint Handle
		{
			get { return FHandle; }
			set { FHandle = value; }
		}

		/// <summary>The System.Drawing font to draw with.</summary>
		protected internal System.Drawing.Font NetFont()
		{
			System.Drawing.Font Result = Borland.Vcl.Units.Windows.FontOfHandle(FHandle);
			return Result ?? new System.Drawing.Font(FName, FSize, GraphicsUnit.Point);
		}
	}

	/// <summary>Draws on a System.Drawing image.</summary>
	public partial class TCanvas
	{
		private readonly TBrush FBrush = new TBrush();
		private readonly TFont FFont = new TFont();
		protected internal System.Drawing.Graphics FGraphics;
		protected internal int FChanges;

		public TBrush Brush { get { return FBrush; } }
		public TFont Font { get { return FFont; } set { FFont.Assign(value); } }

		/// <summary>Fills Left..Right-1, Top..Bottom-1 with the brush colour.</summary>
		public void FillRect(TRect Rect)
		{
			using (SolidBrush B = new SolidBrush(Borland.Vcl.Units.Graphics.ToNetColor(FBrush.Color)))
				FGraphics.FillRectangle(B, Rect.Left, Rect.Top, Rect.Right - Rect.Left, Rect.Bottom - Rect.Top);
			FChanges++;
		}

		/// <summary>Draws Text in the font colour with the top-left of its cell at (X, Y).</summary>
		public void TextOut(int X, int Y, string Text)
		{
			using (System.Drawing.Font F = FFont.NetFont())
			using (SolidBrush B = new SolidBrush(Borland.Vcl.Units.Graphics.ToNetColor(FFont.Color)))
			{
				FGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
				// Only the glyphs are drawn; VCL, with a solid brush, also fills the text cell
				// with the brush colour.
				FGraphics.DrawString(Text, F, B, X, Y, StringFormat.GenericTypographic);
			}
			FChanges++;
		}

		public int TextWidth(string Text)
		{
			using (System.Drawing.Font F = FFont.NetFont())
			using (StringFormat Fmt = (StringFormat)StringFormat.GenericTypographic.Clone())
			{
				Fmt.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				return (int)Math.Round(FGraphics.MeasureString(Text, F, PointF.Empty, Fmt).Width);
			}
		}
	}

	/// <summary>A bitmap in a pinned buffer of 4 bytes a pixel that the canvas draws into (System.Drawing
	/// draws straight into 32-bit RGB and premultiplied ARGB buffers only). B[Row] points into that buffer for
	/// pf32bit; for pf24bit into B,G,R rows packed from it after each canvas change.</summary>
	public partial class TBitmap : IDisposable
	{
		private int FWidth;
		private int FHeight;
		private TPixelFormat FPixelFormat = TPixelFormat.pf24bit;
		private byte[] FBits;
		private GCHandle FPin;
		private byte[] FPacked;
		private GCHandle FPackedPin;
		private int FPackedAt = -1;
		private Bitmap FImage;
		private readonly TCanvas FCanvas = new TCanvas();

		public TBitmap()
		{
			FAllocate();
		}

		private int Stride { get { return Math.Max(FWidth, 1) * 4; } }

		private int PackedStride { get { return (Math.Max(FWidth, 1) * 3 + 3) & ~3; } }

		/// <summary>Makes the buffer for the current size and format, keeping the picture drawn so far.</summary>
		private void FAllocate()
		{
			Bitmap Old = FImage;
			if (FPin.IsAllocated) FPin.Free();
			if (FPackedPin.IsAllocated) FPackedPin.Free();
			FBits = new byte[Stride * Math.Max(FHeight, 1)];
			FPin = GCHandle.Alloc(FBits, GCHandleType.Pinned);
			FPacked = new byte[PackedStride * Math.Max(FHeight, 1)];
			FPackedPin = GCHandle.Alloc(FPacked, GCHandleType.Pinned);
			FPackedAt = -1;
			FImage = new Bitmap(Math.Max(FWidth, 1), Math.Max(FHeight, 1), Stride, FPixelFormat == TPixelFormat.pf32bit ? System.Drawing.Imaging.PixelFormat.Format32bppPArgb : System.Drawing.Imaging.PixelFormat.Format32bppRgb, FPin.AddrOfPinnedObject());
			if (FCanvas.FGraphics != null) FCanvas.FGraphics.Dispose();
			FCanvas.FGraphics = System.Drawing.Graphics.FromImage(FImage);
			if (Old != null)
			{
				FCanvas.FGraphics.DrawImageUnscaled(Old, 0, 0);
				FCanvas.FChanges++;
				Old.Dispose();
			}
		}

		public int Width { get { return FWidth; } set { if (value != FWidth) { FWidth = value; FAllocate(); } } }
		public int Height { get { return FHeight; } set { if (value != FHeight) { FHeight = value; FAllocate(); } } }

		public TPixelFormat PixelFormat
		{
			get { return FPixelFormat; }
			set { if (value != FPixelFormat) { FPixelFormat = value; FAllocate(); } }
		}

		public TCanvas Canvas { get { return FCanvas; } }

		/// <summary>The address of pixel row Row (row 0 at the top): B,G,R or B,G,R,A per pixel.</summary>
		public IntPtr this[int Row]
		{
			get
			{
				FCanvas.FGraphics.Flush(System.Drawing.Drawing2D.FlushIntention.Sync);
				if (FPixelFormat == TPixelFormat.pf32bit)
					return new IntPtr(FPin.AddrOfPinnedObject().ToInt64() + (long)Row * Stride);
				if (FPackedAt != FCanvas.FChanges)
				{
					for (int Y = 0; Y < FHeight; Y++)
						for (int X = 0; X < FWidth; X++)
							Buffer.BlockCopy(FBits, Y * Stride + X * 4, FPacked, Y * PackedStride + X * 3, 3);
					FPackedAt = FCanvas.FChanges;
				}
				// Writes through a pf24bit row stay in the packed copy and never reach the image;
				// the next canvas change repacks over them. In VCL, ScanLine writes change the
				// bitmap.
				return new IntPtr(FPackedPin.AddrOfPinnedObject().ToInt64() + (long)Row * PackedStride);
			}
		}

		public void Dispose()
		{
			FCanvas.FGraphics.Dispose();
			FImage.Dispose();
			if (FPin.IsAllocated) FPin.Free();
			if (FPackedPin.IsAllocated) FPackedPin.Free();
		}
	}
}

namespace Borland.Vcl.Units
{
	public static partial class Graphics
	{
		/// <summary>A system colour (clBtnFace…) as its RGB value; other colours as they are.</summary>
		public static int ColorToRGB(TColor Color)
		{
			return (int)Color < 0 ? (int)Windows.GetSysColor((int)Color & 0xFF) : (int)Color;
		}

		public static System.Drawing.Color ToNetColor(TColor Color)
		{
			int C = (int)Color;
			// System colours such as clBtnFace are not looked up here, so FillRect and TextOut
			// draw their low bytes; VCL draws the system colour.
			return System.Drawing.Color.FromArgb(C & 0xFF, (C >> 8) & 0xFF, (C >> 16) & 0xFF);
		}

		/// <summary>The colour a clXxx name stands for; false, leaving Color as it was, for other text.</summary>
		public static bool IdentToColor(string Ident, ref int Color)
		{
			TColor Result;
			if (Ident == null || !Ident.StartsWith("cl", StringComparison.OrdinalIgnoreCase) || !Enum.TryParse(Ident, true, out Result) || !Enum.IsDefined(typeof(TColor), Result))
				return false;
			Color = (int)Result;
			return true;
		}

		/// <summary>A clXxx name or a number ($hex allowed).</summary>
		public static TColor StringToColor(string S)
		{
			int Result = 0;
			if (!IdentToColor(S, ref Result)) Result = SysUtils.StrToInt(S);
			return (TColor)Result;
		}
	}

	public static partial class Windows
	{
		private static readonly Dictionary<uint, System.Drawing.Font> FFonts = new Dictionary<uint, System.Drawing.Font>();

		/// <summary>A GDI font handle: nHeight below 0 is the character height in pixels, above 0 the cell height.</summary>
		public static uint CreateFont(int nHeight, int nWidth, int nEscapement, int nOrientation, int fnWeight, uint fdwItalic, uint fdwUnderline, uint fdwStrikeOut, uint fdwCharSet, uint fdwOutputPrecision, uint fdwClipPrecision, uint fdwQuality, uint fdwPitchAndFamily, string lpszFace)
		{
			FontStyle Style = (fnWeight >= 600 ? FontStyle.Bold : 0) | (fdwItalic != 0 ? FontStyle.Italic : 0) | (fdwUnderline != 0 ? FontStyle.Underline : 0) | (fdwStrikeOut != 0 ? FontStyle.Strikeout : 0);
			// A positive nHeight is taken as character height like a negative one; GDI takes it as
			// cell height.
			float Size = nHeight == 0 ? 16 : System.Math.Abs(nHeight);
			System.Drawing.Font F = new System.Drawing.Font(lpszFace, Size, Style, GraphicsUnit.Pixel);
			lock (FFonts)
			{
				uint Handle = (uint)FFonts.Count + 0x100;
				FFonts[Handle] = F;
				return Handle;
			}
		}

		/// <summary>A copy of the font a handle names, or null.</summary>
		public static System.Drawing.Font FontOfHandle(uint Handle)
		{
			lock (FFonts)
			{
				System.Drawing.Font F;
				return FFonts.TryGetValue(Handle, out F) ? (System.Drawing.Font)F.Clone() : null;
			}
		}
	}
}
