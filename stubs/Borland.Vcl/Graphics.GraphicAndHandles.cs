// Stand-in for the parts of the VCL.NET Graphics unit that the window framework calls: the graphic
// and shared-image bases of TIcon, the canvas's device context, font assignment and brush handles.
// Written from the project's call sites; it is not Borland's code.
using System;
using System.IO;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>A picture that can draw itself, be loaded and saved; TIcon is one.</summary>
	public abstract partial class TGraphic : MarshalByRefObject
	{
		protected internal bool FTransparent;
		internal TNotifyEvent FOnChange;

		/// <summary>
		/// This stub only raises OnChange. The VCL's Changed also marks the graphic as modified.
		/// </summary>
		protected internal virtual void Changed(object Sender) { if (FOnChange != null) FOnChange(this); }
		public void set_OnChange(TNotifyEvent Value) { FOnChange = Value; }
		public bool Empty { get { return GetEmpty(); } }
		public int Width { get { return GetWidth(); } set { SetWidth(value); } }
		public int Height { get { return GetHeight(); } set { SetHeight(value); } }
		public virtual void Assign(MarshalByRefObject Source) { TPersistentHelper.Assign(this, Source); }
		protected internal abstract void Draw(TCanvas ACanvas, TRect Rect);
		protected internal abstract bool GetEmpty();
		protected internal abstract int GetHeight();
		protected internal abstract int GetWidth();
		protected internal abstract void SetHeight(int Value);
		protected internal abstract void SetWidth(int Value);
		protected internal virtual void SetTransparent(bool Value) { FTransparent = Value; }
		public abstract void LoadFromClipboardFormat(ushort AFormat, int AData, uint APalette);
		public abstract void SaveToClipboardFormat(ref ushort AFormat, ref int AData, ref uint APalette);
		public abstract void LoadFromStream(TStream Stream);
		public abstract void SaveToStream(TStream Stream);
		public abstract void SetSize(int AWidth, int AHeight);

		public class TGraphicMeta : TClass
		{
			public static TGraphicMeta Instance = new TGraphicMeta();
			public TGraphicMeta() { FInstanceTypeHandle = typeof(TGraphic).TypeHandle; }
			public virtual object CreateInstance() { return Activator.CreateInstance(InstanceType()); }
		}
	}

	/// <summary>An image shared by reference count between graphics; freed with its last reference.</summary>
	public abstract partial class TSharedImage : IDisposable
	{
		protected internal bool Disposed_;
		internal int FRefCount;

		internal void Reference() { FRefCount++; }
		internal void Release() { if (--FRefCount == 0) Dispose(); }
		protected internal abstract void FreeHandle();
		public virtual void Dispose() { FreeHandle(); }

		public class TSharedImageMeta : TClass
		{
			public static TSharedImageMeta Instance = new TSharedImageMeta();
			public TSharedImageMeta() { FInstanceTypeHandle = typeof(TSharedImage).TypeHandle; }
		}
	}

	public partial class TFont : MarshalByRefObject
	{
		/// <summary>The character height in pixels at the screen's resolution (negative, as Windows gives it).</summary>
		public int Height
		{
			get { return -Units.Windows.MulDiv(Size, Units.Forms.Screen.PixelsPerInch, 72); }
			set { Size = -Units.Windows.MulDiv(value, 72, Units.Forms.Screen.PixelsPerInch); }
		}

		public void Assign(MarshalByRefObject Source)
		{
			TFont F = Source as TFont;
			if (F == null) { TPersistentHelper.Assign(this, Source); return; }
			// This stub copies only name, size, colour and handle. The VCL's TFont.Assign also
			// copies style, pitch and character set, so those are not carried over here.
			Name = F.Name;
			Size = F.Size;
			Color = F.Color;
			Handle = F.Handle;
		}

		public void Free() { }
	}

	public partial class TBrush
	{
		private TBrushStyle FStyle;
		public TBrushStyle Style { get { return FStyle; } set { FStyle = value; } }

		/// <summary>A GDI brush of the colour (none for bsClear).</summary>
		public uint Handle { get { return FStyle == TBrushStyle.bsClear ? 0 : Units.Windows.CreateSolidBrush(FColor); } }
	}

	public partial class TCanvas
	{
		internal uint FHandle;
		private readonly object FLock = new object();

		/// <summary>The device context drawn on; setting it draws on that context.</summary>
		public uint Handle
		{
			get { RequiredState(TCanvasState.csHandleValid); return FHandle; }
			set { FHandle = value; FGraphics = value == 0 ? null : Units.Windows.GraphicsOfDC(value); }
		}

		internal void RequiredState(TCanvasState ReqState) { if ((ReqState & TCanvasState.csHandleValid) != 0 && FHandle == 0) CreateHandle(); }

		/// <summary>A device context for what the canvas draws on.</summary>
		protected internal virtual void CreateHandle() { if (FGraphics != null) FHandle = Units.Windows.DCOfGraphics(FGraphics); }

		/// <summary>Draws the graphic at its own size with its top left at (X, Y).</summary>
		public void Draw(int X, int Y, TGraphic Graphic) { Graphic.Draw(this, Units.Types.Rect(X, Y, X + Graphic.Width, Y + Graphic.Height)); FChanges++; }

		public void Lock() { System.Threading.Monitor.Enter(FLock); }
		public void Unlock() { System.Threading.Monitor.Exit(FLock); }
		public void Free() { }

		public int TextHeight(string Text)
		{
			using (System.Drawing.Font F = Font.NetFont())
				return (int)Math.Ceiling(FGraphics.MeasureString(string.IsNullOrEmpty(Text) ? "Wg" : Text, F).Height);
		}

		/// <summary>Sets the pixel at (X, Y).</summary>
		public TColor this[int X, int Y]
		{
			set { using (System.Drawing.SolidBrush B = new System.Drawing.SolidBrush(Units.Graphics.ToNetColor(value))) FGraphics.FillRectangle(B, X, Y, 1, 1); }
		}
	}

	public partial class TControlCanvas
	{
		protected internal override void CreateHandle() { if (Control is TWinControl) Handle = Units.Windows.GetDC(((TWinControl)Control).Handle); }
	}

	public partial class TBitmap
	{
		/// <summary>Frees the GDI resources the bitmap can make again; here the picture lives in managed memory.</summary>
		public void Dormant() { FCanvas.FGraphics.Flush(); }
	}
}

namespace Borland.Vcl.Units
{
	public static partial class Graphics
	{
		/// <summary>The icon drawn for an empty stored icon.</summary>
		public static uint StockIcon { get { return Windows.LoadIcon(0, 32512); } }

		/// <summary>The type word of an icon file (1 icon, 2 cursor; 0 the empty stock icon) at the stream's position.</summary>
		public static ushort GetStoredIconType(TCustomMemoryStream Stream)
		{
			byte[] B = new byte[4];
			long Save = Stream.Position;
			int N = Stream.Read(B, 0, 4);
			Stream.Position = Save;
			if (N < 4 || B[0] != 0 || B[1] != 0) InvalidIcon();
			return BitConverter.ToUInt16(B, 2);
		}

		public static void InvalidIcon() { InvalidOperation("Invalid icon"); }
		public static void InvalidOperation(string Str) { throw new InvalidDataException(Str); }
	}
}
