/*
 * Holds one battle side's characters and their shared SP pool. Add grows the array by one slot,
 * and Reset rebuilds the SP maximum from living members only.
 */
using System;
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

namespace SylphBattle 
{
    /// <summary>
    /// TBattleSide
    /// </summary>
    [TUnitName("SylphBattle")]
    public class TBattleSide
    {
        protected internal int FMaxSP;
        protected internal int FSP;
        protected internal TBattleCharacter[] FChars;

        public void Reset()
        {
            FMaxSP = 0;

            for (int i = 0; i <= (FChars != null ? FChars.Length : 0) - 1; i++)
            {
                // Characters with zero or negative HP are neither reset nor counted toward the SP
                // maximum.
                if (FChars[i].FCurrentHP > 0)
                {
                    FChars[i].Reset();

                    FMaxSP = FMaxSP + FChars[i].FMaxSP;

                    // Integer division, so a character with max SP 45 adds 4. FSP is not cleared
                    // first, so leftover SP carries into the new total.
                    FSP = FSP + FChars[i].FMaxSP / 10;
                }	
            }

            // Caps carried-over SP, e.g. 30 plus 8 against a maximum of 35 gives 35.
            FSP = Math.Min(FSP, FMaxSP);
        }

        public void Add(TBattleCharacter C)
        {
            var NewLength = (FChars != null ? FChars.Length : 0) + 1;
            System.Array.Resize(ref FChars, NewLength < 0 ? 0 : NewLength);
            FChars[FChars.Length - 1] = C;
        }
    }
}
