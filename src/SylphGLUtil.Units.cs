/*
 * OpenGL helpers plus a textured cylinder element. The static SylphGLUtil class caches the
 * context's extensions, turns packed colours and blend types into GL calls, and wraps text lines
 * to a pixel width using a font. TCylinder builds the vertex rings of an open cylinder once in its
 * constructor and draws them in Render as a quad strip. Render moves the cylinder by X, Y and Z,
 * turns it about the Y axis by Rotation, and blends it through SetBlend. A GL context must be
 * current when a textured TCylinder is created, because the constructor binds the texture and sets
 * its wrap mode.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using CsGL.OpenGL;
using Borland.Delphi;
using SylphTypes;
using SylphTexture;

namespace SylphGLUtil.Units
{	
	[Serializable]
	[TUnitName("SylphGLUtil")]
	public class SylphGLUtil
	{
		/// <summary>
		/// Null until the first Extensions call; after that every call returns the same object.
		/// </summary>
		private static TGLExtensions FExtensions;

		/// <summary>
		/// The extensions of the GL context, read at the first call (once a context exists).
		/// </summary>
		public static TGLExtensions Extensions()
		{
			if (FExtensions == null)
			{
				FExtensions = new TGLExtensions();
				FExtensions.Init();
			}
			return FExtensions;
		}

		/// <summary>
		/// Set the drawing colour from $AABBGGRR.
		/// </summary>
		public static void SetColour(uint C)
		{
			// Each byte cast keeps the low 8 bits of the shifted value. Example: 0xFF20C020 gives
			// red 0x20, green 0xC0, blue 0x20 and alpha 0xFF.
			OpenGL.glColor4ub((byte)C, (byte)(C >> 8), (byte)(C >> 16), (byte)(C >> 24));
		}

		public static void SetBlend(TBlendType BlendType)
		{
			switch (BlendType)
			{
				// Additive adds the source colour, weighted by its alpha, to what is already
				// drawn; multiplicative multiplies what is drawn by the source colour; any other
				// type uses ordinary alpha blending.
				case TBlendType.btAdditive: OpenGL.glBlendFunc(OpenGL.GL_SRC_ALPHA, OpenGL.GL_ONE); break;
				case TBlendType.btMultiplicative: OpenGL.glBlendFunc(OpenGL.GL_DST_COLOR, OpenGL.GL_ZERO); break;
				default: OpenGL.glBlendFunc(OpenGL.GL_SRC_ALPHA, OpenGL.GL_ONE_MINUS_SRC_ALPHA); break;
			}
		}

		/// <summary>
		/// Break the lines at blanks so that each piece is at most Width wide; a line's object stays on its first piece.
		/// </summary>
		public static void WordWrap(TFont Font, Borland.Vcl.TStrings Lines, int Width)
		{
			int I = 0;
			while (I < Lines.Count)
			{
				string S = Lines[I];
				// Lines of one character are never split, even if they are too wide.
				if (Font.TextWidth(S) > Width && S.Length > 1)
				{
					// Searches backward from the last blank for the longest prefix that fits; the
					// blank at the break is dropped from both pieces.
					int P = S.LastIndexOf(' ');
					while (P > 0 && Font.TextWidth(S.Substring(0, P)) > Width)
						P = S.LastIndexOf(' ', P - 1);
					if (P > 0)
					{
						// The remainder is inserted as the next line, so the loop visits it next
						// and wraps it again if it is still too wide.
						Lines.Insert(I + 1, S.Substring(P + 1));
					}
					else
					{
						// When no blank gives a fitting prefix (including a blank only at index
						// 0), the line is hard-broken: P grows while the first P+1 characters fit,
						// so at least one character stays even if it alone exceeds Width.
						P = 1;
						while (Font.TextWidth(S.Substring(0, P + 1)) <= Width)
							P++;
						Lines.Insert(I + 1, S.Substring(P));
					}
					// Example: if "aaa bbb ccc" is too wide but "aaa bbb" fits, this line becomes
					// "aaa bbb" and "ccc" follows it.
					Lines[I] = S.Substring(0, P);
				}
				I++;
			}
		}

		static SylphGLUtil()
		{
		}
	}
}

namespace SylphGLUtil
{
	[TUnitName("SylphGLUtil")]
	public class TCylinder : object, ISylphStackableElement, ISylphElement
	{
		static TCylinder()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphGLUtil.Units.SylphGLUtil).TypeHandle);
		}

		protected internal TTexture FTexture;

		protected internal float FZ;

		protected internal TVertex[][] FVerts;

		protected internal float FRotation;

		protected internal float FX;

		protected internal float FY;

		protected internal float FAlpha;

		protected internal TBlendType FBlendType;

		/// <summary>
		/// Builds Quality+1 vertices on a top ring at +Height and on a bottom ring at -Height, so
		/// the cylinder is 2*Height tall and centred on Y 0.
		/// </summary>
		public TCylinder(int Quality, float Radius, float Height, float Z, TTexture Texture)
		{
			int count = Quality + 1;
			// A negative Quality gives empty rings, so Render draws nothing.
			if (count < 0)
				count = 0;
			this.FVerts = new TVertex[2][];
			this.FVerts[0] = new TVertex[count];
			this.FVerts[1] = new TVertex[count];

			this.FTexture = Texture;
			this.FAlpha = 1f;
			this.FZ = Z;
			this.FX = 0.0f;
			this.FY = 0.0f;
			for (int i = 0; i <= Quality; i++)
			{
				this.FVerts[0][i].Y = Height;
				this.FVerts[1][i].Y = -Height;
				// Vertex i sits at i*360/Quality degrees, and the last vertex repeats the first
				// angle (360) so the texture closes the seam. Example: Quality 4 gives angles 0,
				// 90, 180, 270, 360 and S values 0, 0.25, 0.5, 0.75, 1.
				float angle = (float)((double)(i * 360) / (double)Quality);
				// 0.017453292519943295 is pi/180, converting degrees to radians; angle 0 puts the
				// vertex at X 0, Z Radius.
				this.FVerts[0][i].X = (float)(Radius * Borland.Delphi.Units.System.Sin(angle * 0.017453292519943295));
				this.FVerts[0][i].Z = (float)(Radius * Borland.Delphi.Units.System.Cos(angle * 0.017453292519943295));
				this.FVerts[1][i].X = this.FVerts[0][i].X;
				this.FVerts[1][i].Z = this.FVerts[0][i].Z;
				this.FVerts[0][i].S = (float)((double)i / (double)Quality);
				this.FVerts[1][i].S = this.FVerts[0][i].S;
				// T is 1 on the top ring and 0 on the bottom ring, so the texture is stretched
				// once over the full height.
				this.FVerts[0][i].T = 1f;
				this.FVerts[1][i].T = 0f;
			}

			if (this.FTexture != null)
			{
				this.FTexture.Bind();
				// GL_TEXTURE_2D, GL_TEXTURE_WRAP_S / GL_TEXTURE_WRAP_T, GL_REPEAT
				OpenGL.glTexParameteri(OpenGL.GL_TEXTURE_2D, OpenGL.GL_TEXTURE_WRAP_S, 10497);
				OpenGL.glTexParameteri(OpenGL.GL_TEXTURE_2D, OpenGL.GL_TEXTURE_WRAP_T, 10497);
			}
		}

		public void Render()
		{
			// Saves the blend and enable state and the matrix, so the texture switch and blend
			// function set below are undone after drawing.
			OpenGL.glPushAttrib(OpenGL.GL_COLOR_BUFFER_BIT | OpenGL.GL_ENABLE_BIT);
			OpenGL.glPushMatrix();
			OpenGL.glTranslatef(this.FX, this.FY, this.FZ);
			OpenGL.glRotatef(this.FRotation, 0f, 1f, 0f);
			SylphGLUtil.Units.SylphGLUtil.SetBlend(this.FBlendType);
			if (this.FTexture != null)
			{
				OpenGL.glEnable(OpenGL.GL_TEXTURE_2D);
				this.FTexture.Bind();
			}
			else
			{
				OpenGL.glDisable(OpenGL.GL_TEXTURE_2D);
			}
			OpenGL.glColor4f(1f, 1f, 1f, this.FAlpha);
			OpenGL.glBegin(OpenGL.GL_QUAD_STRIP);
			// For each column the top vertex is sent before the bottom one, so N+1 columns form a
			// strip of N quads.
			for (int i = 0; i < this.FVerts[0].Length; i++)
			{
				for (int j = 0; j <= 1; j++)
				{
					OpenGL.glTexCoord2f(this.FVerts[j][i].S, this.FVerts[j][i].T);
					OpenGL.glVertex3f(this.FVerts[j][i].X, this.FVerts[j][i].Y, this.FVerts[j][i].Z);
				}
			}
			OpenGL.glEnd();
			OpenGL.glPopMatrix();
			OpenGL.glPopAttrib();
		}

		[Browsable(false)]
		public float Rotation
		{
			get
			{
				return this.FRotation;
			}
			set
			{
				this.FRotation = value;
			}
		}

		[Browsable(false)]
		public float X
		{
			get
			{
				return this.FX;
			}
			set
			{
				this.FX = value;
			}
		}

		[Browsable(false)]
		public float Y
		{
			get
			{
				return this.FY;
			}
			set
			{
				this.FY = value;
			}
		}

		[Browsable(false)]
		public TTexture Texture
		{
			get
			{
				return this.FTexture;
			}
			set
			{
				this.FTexture = value;
			}
		}

		[Browsable(false)]
		public float Alpha
		{
			get
			{
				return this.FAlpha;
			}
			set
			{
				this.FAlpha = value;
			}
		}

		[Browsable(false)]
		public TBlendType BlendType
		{
			get
			{
				return this.FBlendType;
			}
			set
			{
				this.FBlendType = value;
			}
		}

		protected internal float FGetZ()
		{
			// The stacking depth is the Z given at construction; setting X and Y does not change
			// it.
			return this.FZ;
		}

		float ISylphStackableElement.FGetZ()
		{
			return FGetZ();
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethodAttribute(4u)]
		public static string ClassName(MetaClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4u)]
		public static bool ClassNameIs(MetaClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(MetaClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4u)]
		public static Type ClassInfo(MetaClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4u)]
		public static bool InheritsFrom(MetaClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(MetaClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4u)]
		public static string MethodName(MetaClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TClass
		{
			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TCylinder).TypeHandle;
			}

			public static MetaClass Instance;
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TCylinder).TypeHandle);
			}

			public virtual object Create(int Quality, float Radius, float Height, float Z, TTexture Texture)
			{
				return new TCylinder(Quality, Radius, Height, Z, Texture);
			}
		}
	}
}
