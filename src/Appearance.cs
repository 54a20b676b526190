/*
 * Moves a background image toward a target position over time, and saves or restores a
 * background's texture and geometry as comma-separated name=value text. Each Render of the
 * scroller advances X, Y and Z from their starting values. Once all three reach the target, it
 * removes the scroller from the owner's scene. For a script built to wait, the constructor pauses
 * the owner and that final step resumes it.
 */
using System;
using Borland.Vcl;

namespace SylphScene
{
	[Borland.Delphi.TUnitName("SylphScene")]
	public class TBackgroundScroller : SylphTypes.ISylphElement
	{
		protected internal SylphTypes.ISylphInterpreter FOwner;
		protected internal SylphGLUtil.TImage FBack;
		protected internal double FSpeed;
		protected internal uint FStarted;
		protected internal double FTargetZ;
		protected internal double FTargetX;
		protected internal double FTargetY;
		protected internal double FStartZ;
		protected internal double FStartX;
		protected internal double FStartY;
		protected internal bool FProd;

		public TBackgroundScroller(SylphTypes.ISylphInterpreter Owner, SylphGLUtil.TImage Back, double tX, double tY, double tZ, double Speed, bool ProdScript)
		{
			FOwner = Owner;
			FBack = Back;
			// The X and Y targets are stored offset by 512 and 384, while Z is kept as given. For
			// example, tX = 600 gives FTargetX = 88.
			FTargetX = tX - 512;
			FTargetY = tY - 384;
			FTargetZ = tZ;
			FStartX = FBack.X;
			FStartY = FBack.Y;
			FStartZ = FBack.Z;
			FStarted = 0;
			FSpeed = Speed;
			FProd = ProdScript;
			if (FProd)
			{
				FOwner.Pause();
			}
		}

		public void Render()
		{
			// The first frame only records the clock, so elapsed time counts from the first render
			// rather than from construction.
			if (FStarted == 0)
			{
				FStarted = SylphSys.Units.SylphSys.SSys.CurrentTime();
			}
			else
			{
				// Position is start plus direction times Speed per second: with start 0, target
				// 88, Speed 100 and 500 ms elapsed, X becomes 50. The sign test below snaps the
				// value to the target once it passes it. When start already equals target, both
				// signs are 0, so that axis snaps at once.
				FBack.X = (float) (FStartX + Math.Sign(FTargetX - FStartX) * FSpeed * SylphSys.Units.SylphSys.SSys.TimeSince(FStarted) / 1000);
				if (Math.Sign(FBack.X - FTargetX) == Math.Sign(FTargetX - FStartX))
				{
					FBack.X = (float) FTargetX;
				}
				FBack.Y = (float) (FStartY + Math.Sign(FTargetY - FStartY) * FSpeed * SylphSys.Units.SylphSys.SSys.TimeSince(FStarted) / 1000);
				if (Math.Sign(FBack.Y - FTargetY) == Math.Sign(FTargetY - FStartY))
				{
					FBack.Y = (float) FTargetY;
				}
				// Z moves at a hundredth of Speed.
				FBack.Z = (float) (FStartZ + Math.Sign(FTargetZ - FStartZ) * FSpeed / 100 * SylphSys.Units.SylphSys.SSys.TimeSince(FStarted) / 1000);
				if (Math.Sign(FBack.Z - FTargetZ) == Math.Sign(FTargetZ - FStartZ))
				{
					FBack.Z = (float) FTargetZ;
				}
				if ( (FBack.X == (float) FTargetX) && (FBack.Y == (float) FTargetY) && (FBack.Z == (float) FTargetZ) )
				{
					FOwner.Scene.Remove(this);
					if (FProd)
					{
						FOwner.Proceed();
					}
				}
			}
		}
	};  // TBackgroundScroller
} // SylphScene

namespace SylphGLUtil
{
	[Borland.Delphi.TUnitName("SylphGLUtil")]
	public class TBackground 
		: TImage, SylphTypes.ISylphPersistant
	{
		public String SaveData()
		{
			string Result;
			Borland.Vcl.TStringList tmp;
			tmp = new Borland.Vcl.TStringList();
			// Without a texture only Image=none is written, so position and size are not saved.
			if (FTexture == null)
			{
				tmp.set_Values("Image", "none");
			}
			else
			{
				tmp.set_Values("Image", FTexture.Name);
				tmp.set_Values("X", SylphTypes.Units.SylphTypes.FToS(FX));
				tmp.set_Values("Y", SylphTypes.Units.SylphTypes.FToS(FY));
				tmp.set_Values("Z", SylphTypes.Units.SylphTypes.FToS(FZ));
				tmp.set_Values("Width", SylphTypes.Units.SylphTypes.FToS(FWidth));
				tmp.set_Values("Height", SylphTypes.Units.SylphTypes.FToS(FHeight));
			}
			Result = tmp.CommaText;
			return Result;
		}

		public void LoadData(String Data)
		{
			TStringList SL = new TStringList();
			SL.CommaText = Data;
			if (SL.get_Values("Image") == "none")
			{
				// Position and size fields are left unchanged when the image is none.
				FTexture = null;
			}
			else
			{
				FTexture = SylphTexture.Units.SylphTexture.Get(SL.get_Values("Image"));
				FX = (float) SylphTypes.Units.SylphTypes.SToF(SL.get_Values("X"));
				FY = (float) SylphTypes.Units.SylphTypes.SToF(SL.get_Values("Y"));
				FZ = (float) SylphTypes.Units.SylphTypes.SToF(SL.get_Values("Z"));
				FWidth = (float) SylphTypes.Units.SylphTypes.SToF(SL.get_Values("Width"));
				FHeight = (float) SylphTypes.Units.SylphTypes.SToF(SL.get_Values("Height"));
			}
		}

		public TBackground(SylphTexture.TTexture Texture) : base(Texture) {}
	};  // TBackground
} // SylphGLUtil
