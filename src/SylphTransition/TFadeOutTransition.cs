/*
 * Fade whose overlay starts transparent and ends fully opaque, covering the scene in the chosen
 * colour. Everything else comes from TFadeTransition and TSylphTransition.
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
    /// TFadeOutTransition
    /// </summary>
    [TUnitName("SylphTransition")]
    public class TFadeOutTransition : TFadeTransition
    {
        public TFadeOutTransition(ISylphInterpreter Owner, TStringList Parms) : base(Owner, Parms)
        {
            FAlphaFrom = 0;
            FAlphaTo = 255;
        }
    }
}
