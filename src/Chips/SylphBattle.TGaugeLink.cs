using Borland.Delphi;
using SylphTypes;
using System;

namespace SylphBattle
{
    [TUnitName("SylphBattle")]
    public class TGaugeLink : ISylphElement
    {
        protected internal TBattleCharacter FChar;

        protected internal TGauge FGauge;

        public TGaugeLink(TBattleCharacter Char, TGauge Gauge)
        {
            this.FChar = Char;
            this.FGauge = Gauge;
        }

        public void Render()
        {
            float num;
            if ((double.IsNaN(this.FChar.CurrentHP) || double.IsInfinity(this.FChar.CurrentHP)) || (((num = (float)this.FChar.CurrentHP) > 3.4028234663852886E+38) || (num < -3.4028234663852886E+38)))
            {
                throw new OverflowException();
            }
            this.FGauge.Current = num;
        }
    }
}
