/*
 * Tracks named sprites created by script commands and adds them to the owner's scene. Command
 * dispatches on its first line. "show" builds a fading image from a texture. "hide" removes one
 * sprite or all of them. "move" places a sprite at once or hands it to a TBackgroundScroller.
 * FActive pairs each name with its image. SaveData writes FActive out as numbered key/value pairs,
 * and LoadData clears with "hide all" before rebuilding from them.
 */
namespace SylphScene {
	using Borland.Vcl;
	using SylphTypes;
	using SylphGLUtil;
	using SysUtils = Borland.Vcl.Units.SysUtils;
	[Borland.Delphi.TUnitName(@"SylphScene")]
	public class TSprites:ISylphPersistant {
		protected internal ISylphInterpreter FOwner;
		/// <summary>
		/// A name may appear more than once. Named hide and move act on every entry whose name
		/// matches, ignoring case.
		/// </summary>
		protected internal TStringList FActive;
		public TSprites(ISylphInterpreter Owner) {
			FOwner=Owner;
			FActive=new TStringList();
		}
		
		/// <summary>
		/// Narrows to float and throws OverflowException on an infinite or NaN result. For example,
		/// 1e39 overflows float to infinity.
		/// </summary>
		private static float CheckedSingle(double Value) {
			float result = (float)Value;
			if (System.Single.IsInfinity(result) || System.Single.IsNaN(result))
				throw new System.OverflowException();
			return result;
		}
		
		public void Command(TStrings Parms) {
			TTransableImage Sprite;
			System.Int32 I = default(System.Int32);
			float SpriteRes = default(System.Single);
			if ((SysUtils.CompareText(Parms.get_Strings(0), "show") == 0)) {
				if (((System.String.CompareOrdinal(Parms.get_Values("transition"), "") == 0))) {
					Parms.set_Values("transition", FOwner["Sprite-transition-in"]);
				}
				;
				Sprite=new TTransableImage(SylphTexture.Units.SylphTexture.Get(Parms.get_Strings(1)));
				// Script X and Y are shifted by -512 and -384. For example, X=612 becomes 100. Z
				// defaults to 0.2.
				Sprite.X=CheckedSingle(SylphTypes.Units.SylphTypes.SToFDef(Parms.get_Values("X"), 0) - 512);
				Sprite.Y=CheckedSingle(SylphTypes.Units.SylphTypes.SToFDef(Parms.get_Values("Y"), 0) - 384);
				Sprite.Z=CheckedSingle(SylphTypes.Units.SylphTypes.SToFDef(Parms.get_Values("Z"), 0.2));
				if (((System.String.CompareOrdinal(Parms.get_Values("res"), "") == 0))) {
					Parms.set_Values("res", FOwner["Sprite-res"]);
				}
				;
				SpriteRes=CheckedSingle(SylphTypes.Units.SylphTypes.SToFDef(Parms.get_Values("res"), 1024));
				// Size is the texture's pixel size times its used fraction times 1024/res. For
				// example, width 256, MaxS 1 and res 512 give 512. A res of 0 gives infinity,
				// which CheckedSingle rejects.
				Sprite.Width=CheckedSingle((double)Sprite.Texture.Width*Sprite.Texture.MaxS*1024/SpriteRes);
				Sprite.Height=CheckedSingle((double)Sprite.Texture.Height*Sprite.Texture.MaxT*1024/SpriteRes);
				// Remove is false, so the sprite stays in the scene after a fade-in.
				Sprite.Transition(FOwner, Parms, false);
				FActive.AddObject(Parms.get_Values("Name"), Sprite);
				FOwner.Scene.Add(Sprite);
			}
			else if ((SysUtils.CompareText(Parms.get_Strings(0), "hide") == 0)) {
				if (((System.String.CompareOrdinal(Parms.get_Values("transition"), "") == 0))) {
					Parms.set_Values("transition", FOwner["Sprite-transition-out"]);
				}
				;
				if ((SysUtils.CompareText(Parms.get_Strings(1), "all") == 0)) {
					{
						System.Int32 Stop = (FActive.Count - 1);
						if ((Stop>=0)) {
							Stop=Stop + 1;
							do {
								FOwner.Scene.Remove((FActive.get_Objects(I) as TTransableImage));
								I=I + 1;
							}
							while (!(I == Stop));
						}
					}
					;
					FActive.Clear();
				}
				else {
					{
						// Scanning downward lets Delete(I) run without shifting entries not yet
						// visited.
						I = (FActive.Count - 1);
						if ((I>=0)) {
							do {
								if ((SysUtils.CompareText(FActive.get_Strings(I), Parms.get_Strings(1)) == 0)) {
									(FActive.get_Objects(I) as TTransableImage).Transition(FOwner, Parms, true);
									FActive.Delete(I);
								}
								I=I - 1;
							}
							while (!(I == -1));
						}
					}
				}
			}
			else if ((SysUtils.CompareText(Parms.get_Strings(0), "move") == 0)) {
				double SpriteX = (double)SylphTypes.Units.SylphTypes.SToFDef(Parms.get_Values("X"), 0);
				double SpriteY = (double)SylphTypes.Units.SylphTypes.SToFDef(Parms.get_Values("Y"), 0);
				double Speed = (double)SylphTypes.Units.SylphTypes.SToFDef(Parms.get_Values("Speed"), 0);
				{
					I = (FActive.Count - 1);
					if ((I>=0)) {
						do {
							if ((SysUtils.CompareText(FActive.get_Strings(I), Parms.get_Strings(1)) == 0)) {
								// A zero or missing Speed moves the sprite at once and keeps its Z
								// unless Z is given. Otherwise a scroller is added with the
								// unshifted SpriteX and SpriteY, and waiting is on unless "nowait"
								// is present.
								if ((Speed==0)) {
									TImage tempimage;
									tempimage=(FActive.get_Objects(I) as TImage);
									tempimage.X=CheckedSingle(SpriteX - 512);
									tempimage.Y=CheckedSingle(SpriteY - 384);
									tempimage.Z=CheckedSingle(SylphTypes.Units.SylphTypes.SToFDef(Parms.get_Values("Z"), tempimage.Z));
								}
								else {
									FOwner.Scene.Add(new TBackgroundScroller(FOwner, (FActive.get_Objects(I) as TImage), SpriteX, SpriteY, SylphTypes.Units.SylphTypes.SToFDef(Parms.get_Values("Z"), (FActive.get_Objects(I) as TImage).Z), Speed, (Parms.IndexOf("nowait") < 0)));
								}
							}
							I=I - 1;
						}
						while (!(I == -1));
					}
				}
			}
		}
		
		/// <summary>
		/// Writes keys such as Sprite0=name and Sprite0X, Y, Z, W, H and Image for each entry,
		/// joined as CommaText. Colour, rotation, visibility and transition state are not saved.
		/// </summary>
		public string SaveData() {
			System.Int32 I = default(System.Int32);
			TStringList Sprites = new TStringList();
			{
				System.Int32 Stop = (FActive.Count - 1);
				if ((Stop >= 0)) {
					Stop=Stop + 1;
					do {
						Sprites.set_Values((("Sprite"+System.Convert.ToString(I))), FActive.get_Strings(I));
						TImage tempimage = (FActive.get_Objects(I) as TImage);
						Sprites.set_Values(SysUtils.Format("Sprite%dX", new object[]{I}), SylphTypes.Units.SylphTypes.FToS(tempimage.X));
						Sprites.set_Values(SysUtils.Format("Sprite%dY", new object[]{I}), SylphTypes.Units.SylphTypes.FToS(tempimage.Y));
						Sprites.set_Values(SysUtils.Format("Sprite%dZ", new object[]{I}), SylphTypes.Units.SylphTypes.FToS(tempimage.Z));
						Sprites.set_Values(SysUtils.Format("Sprite%dW", new object[]{I}), SylphTypes.Units.SylphTypes.FToS(tempimage.Width));
						Sprites.set_Values(SysUtils.Format("Sprite%dH", new object[]{I}), SylphTypes.Units.SylphTypes.FToS(tempimage.Height));
						Sprites.set_Values(SysUtils.Format("Sprite%dImage", new object[]{I}), tempimage.Texture.Name);
						I=I + 1;
					}
					while (!(I == Stop));
				}
			}
			return Sprites.CommaText;
		}
		
		/// <summary>
		/// Loaded sprites get no transition. They also keep the size that was saved, rather than
		/// one worked out again from res.
		/// </summary>
		public void LoadData(string Data) {
			TStringList Sprites;
			System.Int32 I = default(System.Int32);
			Sprites=new TStringList();
			Sprites.Add("hide");
			Sprites.Add("all");
			this.Command(Sprites);
			Sprites.CommaText=Data;
			I=0;
			{
				// Reads consecutive indexes and stops at the first missing SpriteN key.
				while ((Sprites.IndexOfName((("Sprite"+System.Convert.ToString(I)))) >= 0)) {
					TImage Sprite;
					Sprite=new TTransableImage(SylphTexture.Units.SylphTexture.Get(Sprites.get_Values(SysUtils.Format("Sprite%dImage", new object[]{I}))));
					Sprite.X=CheckedSingle(SylphTypes.Units.SylphTypes.SToF(Sprites.get_Values(SysUtils.Format("Sprite%dX", new object[]{I}))));
					Sprite.Y=CheckedSingle(SylphTypes.Units.SylphTypes.SToF(Sprites.get_Values(SysUtils.Format("Sprite%dY", new object[]{I}))));
					Sprite.Z=CheckedSingle(SylphTypes.Units.SylphTypes.SToF(Sprites.get_Values(SysUtils.Format("Sprite%dZ", new object[]{I}))));
					Sprite.Width=CheckedSingle(SylphTypes.Units.SylphTypes.SToF(Sprites.get_Values(SysUtils.Format("Sprite%dW", new object[]{I}))));
					Sprite.Height=CheckedSingle(SylphTypes.Units.SylphTypes.SToF(Sprites.get_Values(SysUtils.Format("Sprite%dH", new object[]{I}))));
					FOwner.Scene.Add(Sprite);
					FActive.AddObject(Sprites.get_Values((("Sprite"+System.Convert.ToString(I)))), Sprite);
					I=I + 1;
				}
			}
		}
	}
}
