/*
 * Draws a filled disc in OpenGL as a triangle fan: one centre vertex in CenterColour and Quality+1
 * rim vertices in Colour, so the colour blends outward. Position, tilt, scale, blend mode and
 * colours are plain properties read at Render time. Radius, segment count, depth and texture are
 * fixed by the constructor.
 */
namespace SylphGLUtil {
	using System;
	using CsGL.OpenGL;
	using SylphTexture;
	using SylphTypes;
	/// <summary>
	/// A disc of Quality segments around (X, Y) at Z: CenterColour in the middle fading to Colour at the rim,
	/// textured when it has a texture, tilted by Rotation degrees about the X axis and scaled by Scale.
	/// </summary>
	[Borland.Delphi.TUnitName(@"SylphGLUtil")]
	public class TDisc:ISylphStackableElement, ISylphElement {
		protected internal int FQuality;
		protected internal float FRadius;
		protected internal float FZ;
		protected internal TTexture FTexture;
		protected internal float FX;
		protected internal float FY;
		protected internal float FRotation;
		protected internal float FScale;
		protected internal TBlendType FBlendType;
		protected internal uint FColour;
		protected internal uint FCenterColour;
		
		public float X {
			get {
				return FX;
			}
			set {
				FX = value;
			}
		}
		
		public float Y {
			get {
				return FY;
			}
			set {
				FY = value;
			}
		}
		
		public float Rotation {
			get {
				return FRotation;
			}
			set {
				FRotation = value;
			}
		}
		
		public float Scale {
			get {
				return FScale;
			}
			set {
				FScale = value;
			}
		}
		
		public TBlendType BlendType {
			get {
				return FBlendType;
			}
			set {
				FBlendType = value;
			}
		}
		
		public uint Colour {
			get {
				return FColour;
			}
			set {
				FColour = value;
			}
		}
		
		public uint CenterColour {
			get {
				return FCenterColour;
			}
			set {
				FCenterColour = value;
			}
		}
		
		public TDisc(int Quality, float Radius, float Z, TTexture Texture) {
			FQuality=Quality;
			FRadius=Radius;
			FZ=Z;
			FTexture=Texture;
			// By default the scale is 1 and both colours have every bit set, so an untouched disc
			// is fully opaque white.
			FScale=1;
			FColour=System.UInt32.MaxValue;
			FCenterColour=System.UInt32.MaxValue;
		}
		
		float ISylphStackableElement.FGetZ() {
			return FZ;
		}
		
		public void Render() {
			// Saves colour and enable state and the matrix, which the pops at the end restore, so
			// the blend and texture changes do not reach later drawing.
			OpenGL.glPushAttrib(OpenGL.GL_COLOR_BUFFER_BIT | OpenGL.GL_ENABLE_BIT);
			OpenGL.glPushMatrix();
			OpenGL.glTranslatef(FX, FY, FZ);
			// The tilt about the X axis comes after the translation, so the disc turns around its
			// own centre.
			OpenGL.glRotatef(FRotation, 1, 0, 0);
			SylphGLUtil.Units.SylphGLUtil.SetBlend(FBlendType);
			if (FTexture != null) {
				OpenGL.glEnable(OpenGL.GL_TEXTURE_2D);
				FTexture.Bind();
			}
			else
				OpenGL.glDisable(OpenGL.GL_TEXTURE_2D);
			// With a texture, MS and MT are half its used S and T range, so the centre samples the
			// texture's middle. Without a texture both are 1.
			float MS = FTexture == null ? 1 : FTexture.MaxS / 2;
			float MT = FTexture == null ? 1 : FTexture.MaxT / 2;
			OpenGL.glBegin(OpenGL.GL_TRIANGLE_FAN);
			SylphGLUtil.Units.SylphGLUtil.SetColour(FCenterColour);
			OpenGL.glTexCoord2f(MS, MT);
			OpenGL.glVertex3f(0, 0, 0);
			SylphGLUtil.Units.SylphGLUtil.SetColour(FColour);
			for (int I = 0; I <= FQuality; I++) {
				double A = 2 * Math.PI * I / FQuality;
				// T uses 1 - sin while the vertex Y uses +sin, so the texture's T direction runs
				// opposite to the disc's Y.
				OpenGL.glTexCoord2f((float)(MS * (1 + Math.Cos(A))), (float)(MT * (1 - Math.Sin(A))));
				OpenGL.glVertex3f((float)(FRadius * FScale * Math.Cos(A)), (float)(FRadius * FScale * Math.Sin(A)), 0);
			}
			OpenGL.glEnd();
			OpenGL.glPopMatrix();
			OpenGL.glPopAttrib();
		}
	}
}
