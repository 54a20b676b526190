/*
 * Adds a timed fade to an image. Transition arms a fade-in or fade-out from command parameters and
 * can pause the interpreter. Each later Render works out progress from the elapsed time and writes
 * it into the top byte of every corner colour. On the first frame where progress reaches 1, it
 * resumes the interpreter, can remove itself from the scene, and goes back to plain drawing.
 */
using System;
using Borland.Delphi;
using Borland.Vcl;
using SylphTypes;
using SylphTexture;
using SysUtils = Borland.Vcl.Units.SysUtils;

namespace SylphGLUtil
{
	[TUnitName("SylphGLUtil")]
	public class TTransableImage:TImage
	{
		protected internal Int32 FDuration;
		protected internal UInt32 FStarted;
		protected internal Double FProgress;
		protected internal Boolean FAutoRemove;
		protected internal ISylphInterpreter FOwner;
		protected internal Boolean FProdScript;
		protected internal TImageTransition FTransition;
	
		public void Transition(ISylphInterpreter Owner, TStrings Parms, Boolean Remove)
		{
			// Any other value, including an empty one, skips the fade. With Remove set, the image
			// then leaves the scene at once. Matching is ordinal and case-sensitive.
			if (((System.String.CompareOrdinal(Parms.get_Values("transition"), "fadein") != 0) && (System.String.CompareOrdinal(Parms.get_Values("transition"), "fadeout") != 0)))
			{
				if (Remove)
				{
					Owner.Scene.Remove(this);
				}
			}
			else
			{
				FOwner = Owner;
				// A missing, non-numeric or non-positive Duration falls back to the
				// CharTransitionSpeed setting, then to 2000.
				FDuration = SysUtils.StrToIntDef(Parms.get_Values("Duration"), 0);
				if ((FDuration <= 0))
					FDuration = SysUtils.StrToIntDef(Owner.FGetConfig("CharTransitionSpeed"), 2000);
				// The value -1 means not started, so the clock starts at the first drawn frame
				// rather than at this call.
				FProgress = -1;
				// IndexOf matches whole lines, so only a line reading exactly nowait skips the
				// pause.
				FProdScript = (Parms.IndexOf("nowait") < 0);
				if (FProdScript)
				{
					FOwner.Pause();
				}
				;
				if (System.String.CompareOrdinal(Parms.get_Values("transition"), "fadein") == 0)
					FTransition = TImageTransition.itFadeIn;
				else if (System.String.CompareOrdinal(Parms.get_Values("transition"), "fadeout") == 0)
					FTransition = TImageTransition.itFadeOut;
				FAutoRemove = Remove;
			}
	
		}
		
		public override void Render()
		{
			double k;
			double old_progress;
			if (FTransition==TImageTransition.itNone)
			{
				base.Render();
			}
			else
			{
				old_progress = FProgress;
				if ((FProgress== -1))
				{
					FProgress = 0;
					FStarted = SylphSys.Units.SylphSys.SSys.CurrentTime();
				}
				else
				{
					// For example, a Duration of 2000 with 500 elapsed gives 0.25. A zero duration
					// gives infinity or NaN, which is raised as OverflowException.
					k = ((double)SylphSys.Units.SylphSys.SSys.TimeSince(FStarted)/(double)FDuration);
					FProgress = ((Double.IsInfinity(k) || Double.IsNaN(k))? throw new OverflowException() : k);
				}
				FProgress = System.Math.Min(1, FProgress);
				switch (FTransition)
				{
					case TImageTransition.itFadeIn:
						// At progress 0.25, Round(63.75)=64 goes into bits 24-31. The low 24 bits
						// of the colour are kept.
						Colour = (UInt32)(((byte)(Math.Round(FProgress*255)))<<24)|((UInt32)(Colour & 16777215));
						break;
					case TImageTransition.itFadeOut:
						Colour = (UInt32)(((byte)(Math.Round(((1-FProgress))*255)))<<24)|((UInt32)(Colour & 16777215));
						break;
				}
				base.Render();
				// The test against old_progress makes the completion steps run once. The first
				// frame starts from -1.
				if (((old_progress<1) && (FProgress>=1)))
				{
					if (FProdScript)
					{
						FOwner.Proceed();
					}
					if (FAutoRemove)
					{
						FOwner.Scene.Remove(this);
					}
					;
					// Later frames draw through base.Render and keep the final colour.
					FTransition =TImageTransition.itNone;
				}
				;
			}
		}
		
		public TTransableImage (TTexture Texture):base(Texture)
		{
		}
	}
}
