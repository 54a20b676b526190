/*
 * A texture that can be drawn as a silhouette. FInit generates an extra texture name and records
 * whether the combine extension is supported, and that flag chooses between two paths. With
 * combiners, Bind sets up combiner state with a zero environment colour over the normal texture.
 * Without them, FUpload builds a second mipmapped texture from the same pixels under changed
 * pixel-transfer settings, and Bind binds that texture instead.
 */
namespace SylphTexture {
	using System;
	using Borland.Vcl;
	using CsGL.OpenGL;
	[Borland.Delphi.TUnitName(@"SylphTexture")]
	public class TSilhouettableTexture:TTextureInt {
		protected internal System.Boolean FDoSilhouette;
		protected internal System.UInt32 FSilTex;
		protected internal System.Boolean FCombiners;
		protected internal override void FInit() {
			base.FInit();
			OpenGL.glGenTextures(1, out FSilTex);
			FCombiners = SylphGLUtil.Units.SylphGLUtil.Extensions().Supported("GL_ARB_texture_env_combine");
		}
		
		protected internal override unsafe void FUpload(byte[] Data, System.UInt32 SrcFmt, System.UInt32 DestFmt) {
			// Both uploads read this copy, so neither can alter the caller's array.
			Data=(byte[])(Data.Clone());
			base.FUpload(Data, SrcFmt, DestFmt);
			if (!FCombiners) {
				// The attribute state is restored in finally, so the pixel-transfer changes do not
				// reach later uploads, even if the build throws.
				OpenGL.glPushAttrib(32);
				try { {
						OpenGL.glPixelTransferf(3348, 0);
						OpenGL.glPixelTransferf(3352, 0);
						OpenGL.glPixelTransferf(3354, 0);
						OpenGL.glPixelTransferf(3356, 1);
						OpenGL.glBindTexture(OpenGL.GL_TEXTURE_2D, FSilTex);
						fixed (byte* pData = Data) {
							// FWidth and FHeight are the base class's texture size.
							GLU.gluBuild2DMipmaps(OpenGL.GL_TEXTURE_2D, 6410, FWidth, FHeight, SrcFmt, OpenGL.GL_UNSIGNED_BYTE, pData);
						}
					}}
				finally {OpenGL.glPopAttrib();}
			}
		}
		
		public override unsafe void Bind() {
			int I;
			float[] silhouetteColour = new float[4];
			if (FDoSilhouette) {
				if (FCombiners) {
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, OpenGL.GL_TEXTURE_ENV_MODE, 34160);
					// Records the mode just set in the shared static, so it reflects the current
					// environment.
					TTextureInt.CurrentEnvironment= 34160;
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, 34161, (int)OpenGL.GL_MODULATE);
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, 34162, (int)OpenGL.GL_MODULATE);
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, 34176, 34166);
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, 34192, 768);
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, 34177, 5890);
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, 34193, 768);
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, 34184, 5890);
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, 34185, 34167);
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, 34200, (int)OpenGL.GL_SRC_ALPHA);
					OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, 34201, (int)OpenGL.GL_SRC_ALPHA);
					// Sets the first three components to 0. The fourth is already 0 in the new
					// array.
					I=0;
					do {
						silhouetteColour[I]=0;
						I=I + 1;
					}
					while (!(I == 3));
					GL.glTexEnvfv(OpenGL.GL_TEXTURE_ENV, 8705, silhouetteColour);
					// The normal texture is bound, and the silhouette comes entirely from the
					// environment state set above.
					OpenGL.glBindTexture(OpenGL.GL_TEXTURE_2D, FTexture);
				}
				else {
					OpenGL.glBindTexture(OpenGL.GL_TEXTURE_2D, FSilTex);
				}
			}
			else {
				FEnvironment=OpenGL.GL_MODULATE;
				base.Bind();
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.Boolean DoSilhouette {
			get
				{
				return FDoSilhouette;
			}
			set
				{
				FDoSilhouette = value;
			}
		}
		
		public TSilhouettableTexture() {}
		[Borland.Delphi.TIdentifier(@"CreateFromFile")]
		public TSilhouettableTexture(String FN, TTextureInt.CreateFromFile_In Format = 0):base(FN, Format) {}
		[Borland.Delphi.TIdentifier(@"CreateFromStream")]
		public TSilhouettableTexture(String Name, Borland.Vcl.TStream S, TTextureInt.CreateFromStream_In Format = 0):base(Name, S, Format) {}
		[Borland.Delphi.TIdentifier(@"CreateFromBitmap")]
		public TSilhouettableTexture(String Name, Borland.Vcl.TBitmap BMP, TTextureInt.CreateFromBitmap_In Format = 0):base(Name, BMP, Format) {}
	}
}
