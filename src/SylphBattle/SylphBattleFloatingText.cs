/*
 * A text label that rises steadily over a disc in a battle scene for a fixed time. Process moves
 * the text and disc, Render draws the text, and Activate and Deactivate add both to a scene and
 * remove them.
 */
using Borland.Delphi;
using SylphBattle.Units; using SylphBattleType;
using SylphGLUtil;
using SylphSys.Units;
using SylphTypes;
using System.Runtime.InteropServices;

namespace SylphBattle {
    public class TBattleFloatingText : ISylphBattleProcess, ISylphStackableElement, ISylphElement {
        protected internal TFont FFont;
        protected internal string FText;
        protected internal TDisc FDisc;
        protected internal int FDuration;
        protected internal int FStarted;
        protected internal float FFloat;

        protected internal float FX;
        protected internal float FY;
        protected internal float FZ;

        protected internal uint FColour;
        protected internal bool FShadow;

        protected internal float FGetZ () {
            return FZ;
        }

        /// <summary>
        /// Gives the interface the text's depth; the disc sits 0.01 behind it.
        /// </summary>
        float ISylphStackableElement.FGetZ () {
            return this.FGetZ();
        }

        public TBattleFloatingText(TFont Font, string Text, float X, float Y, float Z, int Duration, [DefaultParameterValue(uint.MaxValue << 24)] uint Colour, [DefaultParameterValue(false)] bool Shadow) {
            FFont = Font;
            FText = Text;
            FDisc = new TDisc(16,(float)35,(float)(Z - 0.01),null);
            // The disc follows the end of the text: its X is shifted by the text width minus 15,
            // and its Y is 12.5 below the text baseline.
            FDisc.X = (float)((double)X + FFont.TextWidth(FText) - 15);
            FDisc.Y = (float)(Y + 12.5);
            FDisc.CenterColour = 0x80FFFFFF;
            FDisc.Colour = 16777215;
            FDuration = Duration;
            FStarted = 0;
            FColour = Colour;
            FShadow = Shadow;
            FFloat = 0;
            FX = X;
            FY = Y;
            FZ = Z;
        }

        public bool Process () {
            // The timer starts on the first Process call rather than at construction, with 0
            // meaning not started.
            if (FStarted == 0) { FStarted = (int)SylphSys.Units.SylphSys.SSys.CurrentTime();}

            bool Running = ((long)SylphSys.Units.SylphSys.SSys.TimeSince((uint)FStarted) <= FDuration);

            // The offset grows linearly to 20 across the duration: with a duration of 2000 and
            // 1000 elapsed it is 10. The disc moves with the text.
            FFloat = (float)((double)SylphSys.Units.SylphSys.SSys.TimeSince((uint)FStarted) / (double)FDuration * 20);
            FDisc.Y = (float)(FY + FFloat + 12.5);
            // Returns false once the elapsed time exceeds FDuration, which lets a
            // TCompositeProcess deactivate and drop the label.
            return Running;
        }

        public void Activate (ISylphScene Scene) {
            Scene.Add(this);
            Scene.Add(FDisc);
        }

        public void Deactivate (ISylphScene Scene) {
            Scene.Remove(this);
            Scene.Remove(FDisc);
        }

        public void Render () {
            FFont.Draw(FX,(float)(FY + FFloat),FZ,FText, false,FColour, FShadow);
        }
    }
}
