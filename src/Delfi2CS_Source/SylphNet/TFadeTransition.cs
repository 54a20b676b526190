using System.Drawing;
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
using SylphTransition;
using SylphTransition.Units;
using SylphSys;
using SylphSys.Units;
using SylphBattle;
using SylphBattle.Units;

namespace SylphTransition 
{
    /// <summary>
    /// TFadeTransition
    /// </summary>
    [TUnitName("SylphTransition")]
    public class TFadeTransition : TSylphTransition
    {
        protected internal uint FColour;
        protected internal int FAlphaFrom;
        protected internal int FAlphaTo;

        public TFadeTransition(ISylphInterpreter Owner, TStringList Parms) : base(Owner, Parms)
        {
            if (!string.IsNullOrEmpty(Parms.get_Values("Colour")))
            {
                FColour = ((uint)(int)(Borland.Vcl.Units.Graphics.StringToColor(Parms.get_Values("Colour"))));
            }
            else
            {
                FColour = 0x0;
            }
        }
    }
}
