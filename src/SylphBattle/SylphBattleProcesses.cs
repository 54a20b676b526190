/*
 * Battle steps driven through ISylphBattleProcess, whose Process tells the caller whether the step
 * is still running. Timed elements (text and animations) stamp the current time on their first
 * Process and report true until more than Duration ms have passed. They add themselves to the
 * scene on Activate and remove themselves on Deactivate. Sounds and callbacks act on their first
 * Process and return false at once. The fader changes an image's alpha over time without entering
 * the scene. Animations pick each frame from the elapsed time, wrapping into a looping tail.
 */
using Borland.Delphi;
using Borland.Vcl;
using SylphBattle.Units; using SylphBattleType;
using SylphGLUtil;
using TFont = SylphGLUtil.TFont;
using SylphSys.Units;
using SylphTypes;

namespace SylphBattle {
    /// <summary>
    /// A battle element shown in the scene for Duration ms from its first Process.
    /// </summary>
    public abstract class TBattleTimedElement : ISylphBattleProcess, ISylphStackableElement, ISylphElement {
        protected internal int FDuration;
        /// <summary>
        /// Start time from SSys.CurrentTime. A value of 0 means not started, which both Process and
        /// TBattleAnimation.Render check.
        /// </summary>
        protected internal int FStarted;

        protected internal abstract float FGetZ ();

        float ISylphStackableElement.FGetZ () {
            return this.FGetZ();
        }

        public bool Process () {
            // The first call stamps the start, so the clock runs from the first Process, not from
            // construction.
            if (FStarted == 0) {FStarted = (int)SylphSys.Units.SylphSys.SSys.CurrentTime();}
            // The step stays active while elapsed is at most Duration. With Duration 1000, the
            // call at exactly 1000 ms still returns true and the next later one returns false.
            return SylphSys.Units.SylphSys.SSys.TimeSince((uint)FStarted) <= FDuration;
        }

        /// <summary>
        /// Only timed elements join the scene. Deactivate takes them out again.
        /// </summary>
        public void Activate (ISylphScene Scene) {
            Scene.Add(this);
        }

        public void Deactivate (ISylphScene Scene) {
            Scene.Remove(this);
        }

        public abstract void Render ();
    }

    /// <summary>
    /// A line of text shown for Duration ms.
    /// </summary>
    public class TBattleText : TBattleTimedElement {
        protected internal TFont FFont;
        protected internal string FText;
        protected internal float FX;
        protected internal float FY;
        protected internal float FZ;
        protected internal uint FColour;
        protected internal bool FShadow;

        public TBattleText(TFont Font, string Text, float X, float Y, float Z, int Duration, uint Colour, bool Shadow) {
            FFont = Font;
            FText = Text;
            FX = X;
            FY = Y;
            FZ = Z;
            FDuration = Duration;
            FStarted = 0;
            FColour = Colour;
            FShadow = Shadow;
        }

        protected internal override float FGetZ () {
            return FZ;
        }

        public override void Render () {
            FFont.Draw(FX, FY, FZ, FText, false, FColour, FShadow);
        }
    }

    /// <summary>
    /// Plays a sound once.
    /// </summary>
    public class TBattleSound : ISylphBattleProcess {
        protected internal string FFileName;
        protected internal TSylphBattle FBattle;

        public TBattleSound(string FileName, TSylphBattle Battle) {
            FFileName = FileName;
            FBattle = Battle;
        }

        public bool Process () {
            FBattle.FAudio.PlaySound(FFileName, new TStringList());
            // The sound starts once, on the first Process, and the step ends straight away.
            return false;
        }

        public void Activate (ISylphScene Scene) {
        }

        public void Deactivate (ISylphScene Scene) {
        }
    }

    /// <summary>
    /// Calls back once.
    /// </summary>
    public class TBattleCallback : ISylphBattleProcess {
        protected internal TCallback FCallback;

        public TBattleCallback(TCallback Callback) {
            FCallback = Callback;
        }

        public bool Process () {
            FCallback();
            // Same pattern as the sound: the callback runs once and the step ends.
            return false;
        }

        public void Activate (ISylphScene Scene) {
        }

        public void Deactivate (ISylphScene Scene) {
        }
    }

    /// <summary>
    /// Takes an image's alpha from From to To (0..1) over Duration ms.
    /// </summary>
    public class TImageFader : ISylphBattleProcess {
        protected internal TImage FImage;
        protected internal float FFrom;
        protected internal float FTo;
        protected internal int FDuration;
        protected internal int FStarted;

        public TImageFader(TImage Image, float From, float To, int Duration) {
            FImage = Image;
            FFrom = From;
            FTo = To;
            FDuration = Duration;
            FStarted = 0;
        }

        public bool Process () {
            // Stamps the start on the first call, as the timed elements do.
            if (FStarted == 0) {FStarted = (int)SylphSys.Units.SylphSys.SSys.CurrentTime();}
            uint T = SylphSys.Units.SylphSys.SSys.TimeSince((uint)FStarted);
            // Linear blend clamped at To. From 0 to 1 over 500 ms gives A 0.5 at T=250 and stays
            // at 1 from T=500 on.
            double A = FFrom + (FTo - FFrom) * System.Math.Min(1d, (double)T / FDuration);
            // The alpha is the top byte. A*255 is rounded into it and the low 24 colour bits are
            // kept, so A 0.5 gives 0x80.
            FImage.Colour = ((uint)System.Math.Round(A * 255) << 24) | (FImage.Colour & 0xFFFFFF);
            // Strict < means the call where T reaches Duration still writes the final alpha, then
            // ends the fade.
            return T < FDuration;
        }

        public void Activate (ISylphScene Scene) {
        }

        public void Deactivate (ISylphScene Scene) {
        }
    }

    /// <summary>
    /// An XML animation (battle\*.xml) played in a rectangle for Duration ms: each frame shows for its own
    /// Duration, and after the last one play goes on from the frame marked LoopStart.
    /// </summary>
    public class TBattleAnimation : TBattleTimedElement {
        protected internal TSylphAnimation FAnim;
        protected internal TImage FImage;

        public TBattleAnimation(string XmlName, int Duration) {
            TStream S = SylphData.Units.SylphData.Manager.Get(XmlName);
            // A missing XML file raises ESylphBattle naming the file.
            if (S == null) {throw ESylphBattle.CreateFmt(ESylphBattle.ESylphBattleClass.Instance, "Animation %s not found", new object[] { XmlName });}
            FAnim = SylphBattleType.Units.SylphBattleType.GetAnim(S);
            S.Free();
            // Starts without a texture; each Render sets the current frame's texture.
            FImage = new TImage(null);
            FDuration = Duration;
            FStarted = 0;
        }

        /// <summary>
        /// Rect in scene coordinates, y up: Left/Bottom is the image's corner; Right &lt; Left mirrors it.
        /// </summary>
        public void SetRect(TRect R, float Z) {
            FImage.X = R.Left;
            // The bottom-left corner is the origin. Width is negative when Right < Left, which
            // mirrors the image, and height is positive when Top lies above Bottom.
            FImage.Y = R.Bottom;
            FImage.Width = R.Right - R.Left;
            FImage.Height = R.Top - R.Bottom;
            FImage.Z = Z;
        }

        protected internal override float FGetZ () {
            return FImage.Z;
        }

        /// <summary>
        /// The frame shown T ms after the start.
        /// </summary>
        protected internal TSylphAnimFrame FFrameAt (long T) {
            TSylphAnimFrame[] F = FAnim.Frames;
            // Loop is the first frame flagged LoopStart, and LoopLength sums the durations from
            // that frame to the end.
            int Loop = -1;
            long Total = 0, LoopLength = 0;
            for (int I = 0; I < F.Length; I++) {
                if (F[I].LoopStart && Loop < 0) {Loop = I;}
                Total = Total + F[I].Duration;
                if (Loop >= 0) {LoopLength = LoopLength + F[I].Duration;}
            }
            int Start = 0;
            // Past the whole run, time wraps into the loop. With frames of 100, 200 and 300 ms and
            // LoopStart on the second, Total is 600 and LoopLength is 500. T=750 becomes 150 from
            // frame 1, and since 150 < 200, frame 1 is shown.
            if (T >= Total) {
                // With no LoopStart frame, or a loop of zero total length, the last frame is held.
                if (LoopLength <= 0) {return F[F.Length - 1];}
                T = (T - Total) % LoopLength;
                Start = Loop;
            }
            for (int I = Start; I < F.Length; I++) {
                if (T < F[I].Duration) {return F[I];}
                T = T - F[I].Duration;
            }
            // Reached when the durations run out before T does, and falls back to the last frame.
            return F[F.Length - 1];
        }

        public override void Render () {
            // Nothing is drawn until the first Process has stamped the start time.
            if (FStarted == 0) {return;}
            TSylphAnimFrame Frame = FFrameAt(SylphSys.Units.SylphSys.SSys.TimeSince((uint)FStarted));
            FImage.Texture = SylphTexture.Units.SylphTexture.Get(Frame.ImageFile);
            FImage.Rotate = Frame.ImageRotate;
            FImage.Render();
        }
    }
}
