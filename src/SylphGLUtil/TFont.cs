/*
 * Draws text in OpenGL from a glyph atlas built once at construction. The constructor fixes the
 * cell size and grid counts. FGenerateFont then renders each character from StartChar onward into
 * a 256 by 512 bitmap with a GDI font, records each glyph's advance width, turns pixel brightness
 * into alpha and wraps the bitmap as a texture. Draw brackets FDrawGlyphs with glBegin/glEnd
 * unless the caller is already batching, and FDrawGlyphs emits one textured quad per glyph.
 * TextWidth applies the same widths and tab rule as FDrawGlyphs, so measured and drawn widths
 * agree.
 */
using Borland.Delphi.Units;
using Borland.Delphi;
using Borland.Vcl;
using CsGL.OpenGL;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SylphTexture;

namespace SylphGLUtil
{
	[Borland.Delphi.TUnitName("SylphGLUtil")]
	public class TFont
	{
		/// <summary>
		/// Atlas texture created by FGenerateFont and bound by FBeginDraw.
		/// </summary>
		protected internal SylphTexture.TTexture FTexture;
		/// <summary>
		/// Cell size in pixels; the atlas holds 256/FCellX columns and 512/FCellY rows, so 16 by 32
		/// pixel cells give 16 columns and 16 rows.
		/// </summary>
		protected internal int FCellX;
		protected internal int FCellY;
		protected internal int FCountX;
		protected internal int FCountY;
		/// <summary>
		/// Character code stored in cell 0, so a code's cell index is the code minus FStartChar.
		/// </summary>
		protected internal int FStartChar;
		/// <summary>
		/// Advance width for each cell, indexed like the cells; FDrawGlyphs and TextWidth read it
		/// for proportional spacing.
		/// </summary>
		protected internal int[] FCellWidths;
		protected internal void FGenerateFont(string FontName, int FontSize, bool AsBlack)
		{
			int X = 0;
			int Y = 0;
			char CC = '\0';
			byte WC = 0;
			TBitmap B = new TBitmap();
			B.PixelFormat = TPixelFormat.pf32bit;
			B.Width = 256;
			B.Height = 512;
			// Background and ink get opposite colours so that the brightness pass below can turn
			// ink into opaque alpha.
			if (AsBlack)
			{
				B.Canvas.Brush.Color = TColor.clWhite;
			}
			else
			{
				B.Canvas.Brush.Color = TColor.clBlack;
			}
			B.Canvas.FillRect(Borland.Vcl.Units.Types.Rect(0, 0, 256, 512));
			B.Canvas.Font.Name = FontName;
			B.Canvas.Font.Size = FontSize;
			// A negative height asks GDI for the character height in pixels rather than the cell
			// height; this handle replaces the font set from Name and Size.
			uint hFont = (uint)Borland.Vcl.Units.Windows.CreateFont(-FontSize, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 4, 0, FontName);
			B.Canvas.Font.Handle = hFont;
			if (AsBlack)
			{
				B.Canvas.Font.Color = TColor.clBlack;
			}
			else
			{
				B.Canvas.Font.Color = TColor.clWhite;
			}
			// One width per cell: 16 by 32 pixel cells give 16 × 16 = 256 entries, covering codes
			// StartChar to StartChar+255.
			System.Array.Resize(ref FCellWidths, System.Math.Max(0, (256 / FCellX) * (512 / FCellY)));
			// Characters are placed row by row, so CC minus FStartChar always equals the index of
			// the cell being filled.
			CC = (char)FStartChar;
			for (Y = 0; Y <= (512 / FCellY - 1); Y++)
			{
				for (X = 0; X <= (256 / FCellX - 1); X++)
				{
					B.Canvas.TextOut(FCellX * X, FCellY * Y, CC.ToString());
					FCellWidths[CC - FStartChar] = B.Canvas.TextWidth(CC.ToString());
					++CC;
				}
			}
			IntPtr LP = default(IntPtr);
			// Each 32-bit pixel's first byte, at X*4, is read as brightness and written to its
			// fourth byte as alpha. With black ink on white, 255 minus the value makes ink opaque
			// (0 → 255) and background clear (255 → 0); with white ink on black, the value is used
			// directly.
			for (Y = 0; Y <= (B.Height - 1); Y++)
			{
				LP = B[Y];
				for (X = 0; X <= (B.Width - 1); X++)
				{
					WC = Marshal.ReadByte(LP, X * 4);
					if (AsBlack)
					{
						Marshal.WriteByte(LP, X * 4 + 3, (byte)(255 - WC));
					}
					else
					{
						Marshal.WriteByte(LP, X * 4 + 3, WC);
					}
				}
			}
			FTexture = new TTextureInt("font", B, 0);
		}
		protected internal void FBeginDraw()
		{
			// Opens a GL_QUADS batch that must be closed by FEndDraw; the white colour is a
			// default that FDrawGlyphs overrides through SetColour.
			OpenGL.glEnable(OpenGL.GL_TEXTURE_2D);
			FTexture.Bind();
			OpenGL.glBegin(OpenGL.GL_QUADS);
			OpenGL.glColor3f(1.0f, 1.0f, 1.0f);
		}
		protected internal void FEndDraw()
		{
			OpenGL.glEnd();
		}
		public TFont(string FontName, int FontSize, int CellX, int CellY, bool AsBlack, int StartChar = 32)
		{

			FCellX = CellX;
			FCellY = CellY;
			FCountX = 256 / FCellX;
			FCountY = 512 / FCellY;
			FStartChar = StartChar;
			FGenerateFont(FontName, FontSize, AsBlack);

		}
		/// <summary>
		/// Draw S with the bottom of its line at Y; InBatch when between FBeginDraw and FEndDraw. Colour is $AABBGGRR;
		/// Shadow puts a black copy two pixels to the lower right under it.
		/// </summary>
		public void Draw(float X, float Y, float Z, string S, bool InBatch, uint Colour, bool Shadow)
		{
			// With InBatch set, the caller has already opened the quad batch, letting many strings
			// share one glBegin/glEnd pair.
			if (!InBatch)
				FBeginDraw();
			// Masking keeps only the alpha byte, so the shadow is black with the text's opacity;
			// it is drawn at X+2, Y-2 before the main text.
			if (Shadow)
				FDrawGlyphs(X + 2, Y - 2, Z, S, Colour & 0xFF000000);
			FDrawGlyphs(X, Y, Z, S, Colour);
			if (!InBatch)
				FEndDraw();
		}
		protected internal void FDrawGlyphs(float X, float Y, float Z, string S, uint Colour)
		{
			// Size of one cell in texture coordinates; CellX 16 gives CW = 16/256 = 0.0625.
			float CW = (float)FCellX / 256, CH = (float)FCellY / 512;
			SylphGLUtil.Units.SylphGLUtil.SetColour(Colour);
			for (int J = 0; J < (S?.Length ?? 0); J++)
			{
				// Tabs advance 25 units and draw nothing. The unsigned cast rejects codes below
				// FStartChar (negative I) and past the last cell in one test, and such characters
				// add no advance.
				int I = S[J] - FStartChar;
				if (S[J] == '\t')
					X += 25;
				else if ((uint)I < (uint)FCellWidths.Length)
				{
					// Column and row come from the index: with StartChar 32 and 16 columns, 'A'
					// (65) gives I = 33, column 1 and row 2, so SX = CW and TY = 2*CH.
					float SX = I % FCountX * CW, TY = I / FCountX * CH;
					// The vertex at Y takes the cell's larger t (TY+CH) and the vertex at Y+FCellY
					// takes TY, so the atlas row order runs opposite to the Y axis.
					OpenGL.glTexCoord2f(SX, TY + CH);
					OpenGL.glVertex3f(X, Y, Z);
					OpenGL.glTexCoord2f(SX + CW, TY + CH);
					OpenGL.glVertex3f(X + FCellX, Y, Z);
					OpenGL.glTexCoord2f(SX + CW, TY);
					OpenGL.glVertex3f(X + FCellX, Y + FCellY, Z);
					OpenGL.glTexCoord2f(SX, TY);
					OpenGL.glVertex3f(X, Y + FCellY, Z);
					// The quad spans the full cell, but X advances only by the glyph's own width,
					// so neighbouring quads can overlap.
					X += FCellWidths[I];
				}
			}
		}
		public int TextWidth(string S)
		{
			int Result = 0;
			int J = 0;
			int I = 0;
			// Same rules as FDrawGlyphs: a tab adds 25, out-of-range codes add nothing, and a null
			// S returns 0.
			for (J = 1; J <= (S?.Length ?? 0); J++)
			{
				if (S[J - 1] == '\t')
				{
					Result += 25;
				}
				else
				{
					I = S[J - 1] - FStartChar;
					if ((uint)I < (uint)(FCellWidths?.Length ?? 0))
					{
						Result += FCellWidths[I];
					}
				}
			}
			return Result;
		}
		[System.Runtime.InteropServices.ComVisibleAttribute(false), System.CLSCompliantAttribute(false)]
		public class TFontClass : Borland.Delphi.TClass
		{
			/// <summary>
			/// Shared metaclass object for TFont; its static constructor runs TFont's class
			/// constructor first.
			/// </summary>
			public static TFontClass Instance = new TFontClass();
			public TFontClass()
			{
				FInstanceTypeHandle = typeof(TFont).TypeHandle;
			}
			static TFontClass()
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TFont).TypeHandle);
			}
			/// <summary>
			/// Builds a TFont through the metaclass with the constructor's arguments.
			/// </summary>
			public virtual object CreateInstance(string FontName, int FontSize, int CellX, int CellY, bool AsBlack, [System.Runtime.InteropServices.DefaultParameterValue(32)] int StartChar)
			{
				return new TFont(FontName, FontSize, CellX, CellY, AsBlack, StartChar);
			}
		}
		
		/// <summary>
		/// Free and the class helpers below forward to TObjectHelper.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public Borland.Delphi.TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.String ClassName(TFontClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Boolean ClassNameIs(TFontClass Self, [System.Runtime.InteropServices.In] System.String Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public static Borland.Delphi.TClass ClassParent(TFontClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Type ClassInfo(TFontClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Boolean InheritsFrom(TFontClass Self, Borland.Delphi.TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Reflection.MemberInfo MethodAddress(TFontClass Self, [System.Runtime.InteropServices.In] System.String AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.String MethodName(TFontClass Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		public System.Object FieldAddress([System.Runtime.InteropServices.In] System.String AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref System.Object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		/// <summary>
		/// Forces the SylphGLUtil unit's class constructor to run before any TFont member is used.
		/// </summary>
		static TFont()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphGLUtil.Units.SylphGLUtil).TypeHandle);
		}
	}
}
