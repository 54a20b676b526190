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
		public float X { get; set; }
		public float Y { get; set; }
		public float Rotation { get; set; }
		public float Scale { get; set; }
		public TBlendType BlendType { get; set; }
		public uint Colour { get; set; }
		public uint CenterColour { get; set; }
		
		public TDisc(int Quality, float Radius, float Z, TTexture Texture) {
			FQuality=Quality;
			FRadius=Radius;
			FZ=Z;
			FTexture=Texture;
			Scale=1;
			Colour=System.UInt32.MaxValue;
			CenterColour=System.UInt32.MaxValue;
		}
		
		float ISylphStackableElement.FGetZ() {
			return FZ;
		}
		
		public void Render() {
			OpenGL.glPushAttrib(OpenGL.GL_COLOR_BUFFER_BIT | OpenGL.GL_ENABLE_BIT);
			OpenGL.glPushMatrix();
			OpenGL.glTranslatef(X, Y, FZ);
			OpenGL.glRotatef(Rotation, 1, 0, 0);
			SylphGLUtil.Units.SylphGLUtil.SetBlend(BlendType);
			if (FTexture != null) {
				OpenGL.glEnable(OpenGL.GL_TEXTURE_2D);
				FTexture.Bind();
			}
			else
				OpenGL.glDisable(OpenGL.GL_TEXTURE_2D);
			float MS = FTexture == null ? 1 : FTexture.MaxS / 2, MT = FTexture == null ? 1 : FTexture.MaxT / 2;
			OpenGL.glBegin(OpenGL.GL_TRIANGLE_FAN);
			SylphGLUtil.Units.SylphGLUtil.SetColour(CenterColour);
			OpenGL.glTexCoord2f(MS, MT);
			OpenGL.glVertex3f(0, 0, 0);
			SylphGLUtil.Units.SylphGLUtil.SetColour(Colour);
			for (int I = 0; I <= FQuality; I++) {
				double A = 2 * Math.PI * I / FQuality;
				OpenGL.glTexCoord2f((float)(MS * (1 + Math.Cos(A))), (float)(MT * (1 - Math.Sin(A))));
				OpenGL.glVertex3f((float)(FRadius * Scale * Math.Cos(A)), (float)(FRadius * Scale * Math.Sin(A)), 0);
			}
			OpenGL.glEnd();
			OpenGL.glPopMatrix();
			OpenGL.glPopAttrib();
		}
	}
}
