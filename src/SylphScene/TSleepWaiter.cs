/*
 * Holds script flow for a set time. It notes the start on creation, and on the first Render after
 * more than Timeout units have passed, it resumes the owner and removes itself from the scene.
 */
using System.Windows.Forms;
using Borland.Vcl;
using Borland.Delphi.Units;
using Borland.Delphi;
using SylphTypes;
using SylphTypes.Units;
using SylphScene;
using SylphScene.Units;
using SylphScript;
using SylphScript.Units;
using SylphSys;
using SylphSys.Units;
using SylphBattle;
using SylphBattle.Units;

namespace SylphScene 
{
    /// <summary>
    /// TSleepWaiter
    /// </summary>
    [TUnitName("SylphScene")]
    public class TSleepWaiter : ISylphElement
    {
        protected internal ISylphInterpreter FOwner;
        protected internal uint FStarted;
        protected internal uint FTimeout;

        public TSleepWaiter(ISylphInterpreter Owner, int Timeout)
        {
            FOwner = Owner;
            unchecked
            {
                // Unchecked cast: a negative timeout becomes a very large unsigned value.
                FTimeout = ((uint)(Timeout));
            }
            FStarted = SylphSys.Units.SylphSys.SSys.CurrentTime();
        }

        public void Render()
        {
            if (SylphSys.Units.SylphSys.SSys.TimeSince(FStarted) > FTimeout)
            {
                FOwner.Proceed();
                FOwner.Scene.Remove(this);
            }
        }
    }
}
