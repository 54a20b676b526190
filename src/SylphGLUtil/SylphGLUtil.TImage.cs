/*
 * Draws a textured quad with OpenGL, placed by X, Y and Z, sized by Width and Height and turned by
 * Rotate, with one colour per corner. Callers set the public properties and then call Render each
 * frame. Render reads those fields and the texture's MaxS and MaxT. Z is also exposed through the
 * stackable-element interface. Setting Colour writes all four corners, but reading it returns only
 * the first corner.
 */
namespace SylphGLUtil {
	using SylphTexture;
	using SylphTypes;
	using CsGL.OpenGL;
	[Borland.Delphi.TUnitName(@"SylphGLUtil")]
	public partial class TImage:ISylphStackableElement, ISylphElement {
		protected internal TTexture FTexture;
		protected internal System.Single FX;
		protected internal System.Single FY;
		protected internal System.Single FZ;
		protected internal System.Single FWidth;
		protected internal System.Single FHeight;
		protected internal System.Boolean FVisible;
		protected internal System.Int32 FRotate;
		
		protected internal float FGetZ() {
			return FZ;
		}
		
		/// <summary>
		/// Explicit interface implementation that forwards to the class's own FGetZ.
		/// </summary>
		float SylphTypes.ISylphStackableElement.FGetZ() {
			return this.FGetZ();
		}
		
		/// <summary>
		/// Only corner 0 is read, so after Colours is given differing entries this reports just the
		/// first.
		/// </summary>
		protected internal uint FGetColour() {
			return FColours[0];
		}
		
		protected internal void FSetColour(uint C) {
			System.Int32 I = default(System.Int32);
			I=0;
			do {
				FColours[I]=C;
				I=I + 1;
			}
			while (!(I == 4));
		}
		
		/// <summary>
		/// Corner colours in the order Render visits them: 0 lower left, 1 lower right, 2 upper
		/// right, 3 upper left, before rotation.
		/// </summary>
		protected internal System.UInt32[] FColours = new uint[4];
		
		/// <summary>
		/// Draw the picture from (X, Y) to (X+Width, Y+Height) at Z, its top row at Y+Height, turned by Rotate
		/// degrees about its centre; corner colours from the lower left corner, counter-clockwise.
		/// </summary>
		public virtual void Render() {
			// Returning early also keeps Bind from being called on a null texture.
			if (!FVisible || FTexture == null) return;
			OpenGL.glEnable(OpenGL.GL_TEXTURE_2D);
			FTexture.Bind();
			OpenGL.glPushMatrix();
			// Translating to the centre makes the rotation turn about the middle. For example,
			// X=10 and Width=100 give a centre of 60, and the vertices span ±50 around it.
			OpenGL.glTranslatef(FX + FWidth / 2, FY + FHeight / 2, FZ);
			OpenGL.glRotatef(FRotate, 0, 0, 1);
			OpenGL.glBegin(OpenGL.GL_QUADS);
			for (int I = 0; I < 4; I++) {
				float SX = (I == 1 || I == 2) ? 1 : 0;
				float SY = (I >= 2) ? 1 : 0;
				SylphGLUtil.Units.SylphGLUtil.SetColour(FColours[I]);
				// T is taken as 1-SY, so the upper edge gets T=0. MaxS and MaxT limit sampling to
				// that fraction of the texture. For example, I=2 gives vertex (+W/2,+H/2) and
				// texture coordinate (MaxS,0).
				OpenGL.glTexCoord2f(SX * FTexture.MaxS, (1 - SY) * FTexture.MaxT);
				OpenGL.glVertex3f((SX - 0.5f) * FWidth, (SY - 0.5f) * FHeight, 0);
			}
			OpenGL.glEnd();
			OpenGL.glPopMatrix();
		}
		public TImage(TTexture Texture) {
			FTexture=Texture;
			FRotate=0;
			FVisible=true;
			FX=0;
			FY=0;
			FZ=0;
			// Width and Height stay 0, so the quad has no area until the caller sets them.
			Colour = System.UInt32.MaxValue;
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.Single X {
			get
				{
				return FX;
			}
			set
				{
				FX = value;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.Single Y {
			get
				{
				return FY;
			}
			set
				{
				FY = value;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.Single Z {
			get
				{
				return FZ;
			}
			set
				{
				FZ = value;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.Single Width {
			get
				{
				return FWidth;
			}
			set
				{
				FWidth = value;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.Single Height {
			get
				{
				return FHeight;
			}
			set
				{
				FHeight = value;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public TTexture Texture {
			get
				{
				return FTexture;
			}
			set
				{
				FTexture = value;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.UInt32 Colour {
			get
				{
				return FGetColour();
			}
			set
				{
				FSetColour(value);
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.UInt32[] Colours {
			// Returns a copy, so changing the returned array does not change the image.
			get
				{
				uint[] result = new uint[4];
				System.Array.Copy(FColours, result, 4);
				return result;
			}
			set
				{
				// Only the first four entries are copied. A shorter or null array makes Array.Copy
				// throw.
				System.Array.Copy(value, FColours, 4);
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.Boolean Visible {
			get
				{
				return FVisible;
			}
			set
				{
				FVisible = value;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.Int32 Rotate {
			get
				{
				return FRotate;
			}
			set
				{
				FRotate = value;
			}
		}
	}
}
