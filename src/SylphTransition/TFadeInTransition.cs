/*
 * Fade whose overlay starts fully opaque (alpha 255) and clears to transparent, revealing the
 * scene. Colour, duration and waiting are handled by TFadeTransition and TSylphTransition.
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
using SylphTransition;
using SylphTransition.Units;
using SylphSys;
using SylphSys.Units;
using SylphBattle;
using SylphBattle.Units;

namespace SylphTransition 
{
    /// <summary>
    /// TFadeInTransition
    /// </summary>
    [TUnitName("SylphTransition")]
    public class TFadeInTransition : TFadeTransition
    {
        public TFadeInTransition(ISylphInterpreter Owner, TStringList Parms) : base(Owner, Parms)
        {
            FAlphaFrom = 255;
            FAlphaTo = 0;
        }
    }
}
