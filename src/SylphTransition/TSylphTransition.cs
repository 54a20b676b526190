/*
 * Base for timed scene transitions. It copies its parameters, picks a duration and, unless
 * "nowait" is given, pauses the owning script. Render advances FProgress from 0 to 1, then resumes
 * the script and removes itself. Subclasses draw after calling it.
 */
using System;
using System.Windows.Forms;
using Borland.Vcl;
using Borland.Vcl.Units;
using Borland.Delphi.Units;
using Borland.Delphi;
using SylphTypes;
using SylphTypes.Units;
using SylphScene;
using SylphScene.Units;
using SylphScript;
using SylphScript.Units;
using SylphTransition;
using SylphTransition.Units;
using SylphSys;
using SylphSys.Units;
using SylphBattle;
using SylphBattle.Units;

namespace SylphTransition 
{
    /// <summary>
    /// TSylphTransition
    /// </summary>
    [TUnitName("SylphTransition")]
    public class TSylphTransition : ISylphStackableElement, ISylphElement
    {
        protected internal TStrings FParams;
        protected internal ISylphInterpreter FOwner;
        protected internal int FDuration;
        protected internal uint FStarted;
        /// <summary>
        /// -1 means not started, so timing begins at the first Render rather than at construction.
        /// </summary>
        protected internal double FProgress;
        protected internal bool FAutoRemove;
        protected internal bool FProdScript;

        protected internal virtual float FGetZ()
        {
            return 0.9f;
        }
        float ISylphStackableElement.FGetZ()
        {
            return this.FGetZ();
        }

        public TSylphTransition(ISylphInterpreter Owner, TStringList Parms)
        {
            FParams = new TStringList();
            FParams.Assign(Parms);

            FOwner = Owner;

            // A missing, non-numeric or non-positive Duration falls back to the TransitionSpeed
            // config, or to 1000 if that is not an integer.
            FDuration = SysUtils.StrToIntDef(Parms.get_Values("Duration"), 0);
            if (FDuration <= 0)
                FDuration = SysUtils.StrToIntDef(Owner.FGetConfig("TransitionSpeed"), 1000);

            FProgress = -1;

            // "nowait" must be a whole line of the parameter list.
            FProdScript = Parms.IndexOf("nowait") < 0;

            FAutoRemove = true;

            if (FProdScript == true)
                FOwner.Pause();
        }

        public virtual void Render()
        {
            double Old;
            Old = FProgress;
            if  (FProgress == -1)
            {
                FProgress = 0;
                FStarted = SylphSys.Units.SylphSys.SSys.CurrentTime();
            }
            else
            {
                // E.g. 250 units into a 1000 duration gives 0.25.
                unchecked { FProgress = (double)SylphSys.Units.SylphSys.SSys.TimeSince(FStarted) / FDuration; }
            }

            FProgress = System.Math.Min(1, FProgress);

            // Runs once: only the frame that crosses 1 resumes the script and removes the
            // transition.
            if (Old < 1 && FProgress >= 1)
            {
                if (FProdScript == true)
                    FOwner.Proceed();
                if (FAutoRemove == true)
                    FOwner.Scene.Remove(this);
            }
        }
    }
}
