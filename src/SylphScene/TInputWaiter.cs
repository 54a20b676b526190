/*
 * Shows a block of dialogue lines one character at a time, scrolls it inside a clipped box, and
 * waits for confirm input before handing control back to the interpreter. The constructor copies
 * the lines, adjusts name suffixes by affection tier, strips speaker prefixes, optionally attaches
 * head images, and word-wraps. Render advances a small state machine on a timer and rebuilds a
 * TTextQueue, which holds positioned strings and draws them in one font pass. Input moves between
 * the waiting states, sets a skip flag that the next timed Render step consumes, and adjusts how
 * many whole lines the view is scrolled back.
 */
using System;
namespace SylphScene
{
    using Borland.Delphi;
    using Borland.Vcl;
    using CsGL.OpenGL;
    using SylphTypes;

    /// <summary>
    /// Lookup tables indexed by character row; column 0 is the bare name and columns 1 to 4 match
    /// the affection tiers 1 to 4 computed in Honourise.
    /// </summary>
    internal struct HonorificTable
    {
        /// <summary>
        /// Suffix appended to the fixed name in lines spoken by the character in column 0.
        /// </summary>
        internal static readonly string[,] HONORIFICS;
        /// <summary>
        /// Full replacement text for each bare name, used when the fixed name speaks or when
        /// AllPlayer is set.
        /// </summary>
        internal static readonly string[,] HONORIFICS_R;
        static HonorificTable()
        {
            HONORIFICS = new string[,]
            {
                { "Sachiko", "-san", "-chan", "-chan", "" },
                { "Kasumi", "-san", "-san", "-san", "-chan" },
                { "Akemi", "-san", "-san", "-chan", "" },
                { "Chikako", "-san", "-san", "-san", "-chan" },
                { "Sakura", "-san", "-san", "-chan", "-chan" },
                { "Miyako", "-san", "-san", "-san", "-chan" },
                { "Natsuki", "-san", "-kun", "-kun", "-chan" }
            };
            HONORIFICS_R = new string[,]
            {
                { "Sachiko", "Sachiko-san", "Sachiko-chan", "Sachiko-chan", "Sa-chan" },
                { "Kasumi", "Kasumi-san", "Kasumi-san", "Kasumi-chan", "Kasumi-chan" },
                { "Akemi", "Akemi-san", "Akemi-san", "Akemi-chan", "Akemi-chan" },
                { "Chikako", "Chikako-san", "Chikako-san", "Chikako-chan", "Chikako-chan" },
                { "Sakura", "Sakura-san", "Sakura-san", "Sakura-chan", "Sakura-chan" },
                { "Miyako", "Miyako-san", "Miyako-san", "Miyako-san", "Miyako-chan" },
                { "Natsuki", "Natsuki-sensei", "Natsuki-sensei", "Natsuki-san", "Natsuki-chan" }
            };
        }
    }

    [TUnitName("SylphScene")]
    public class TInputWaiter : ISylphStackableElement, ISylphInputHandler, ISylphElement
    {
        /// <summary>
        /// OpenGL enum value passed to glEnable/glDisable in Render so drawing outside the text box
        /// is clipped.
        /// </summary>
        private const uint GL_SCISSOR_TEST = 3089u;
        protected internal TStrings FTexts;
        /// <summary>
        /// Number of characters revealed so far, counted across all lines in order.
        /// </summary>
        protected internal int FProgress;
        /// <summary>
        /// CurrentTime value after which Render performs its next drawing or scrolling step.
        /// </summary>
        protected internal uint FNextTrigger;
        protected internal SylphGLUtil.TTextQueue FQueue;
        protected internal TInterpreter FOwner;
        /// <summary>
        /// Pixels the text has scrolled upward; each visible line is 25 pixels tall.
        /// </summary>
        protected internal int FScroll;
        /// <summary>
        /// Whole lines the user has scrolled back, kept between 0 and FScroll / 25 by ScrollBack.
        /// </summary>
        protected internal int FScrollBack;
        protected internal TInputWaitState FWaitState;
        /// <summary>
        /// Index of the line where the most recently shown head starts; lines from here on get the
        /// first colour in Render.
        /// </summary>
        protected internal int FStartWhite;
        /// <summary>
        /// Set by Input to jump ahead; Render uses it for one step and then clears it.
        /// </summary>
        protected internal bool FSkip;
        /// <summary>
        /// Interval added to CurrentTime between reveal steps; scroll steps use half of it.
        /// </summary>
        protected internal int FSpeed;
        /// <summary>
        /// When false, finishing the wait does not call Proceed on the owner.
        /// </summary>
        protected internal bool FProd;
        protected internal int FOffset;
        protected internal ISylphScene FScene;
        /// <summary>
        /// Shared depth for queued text and head images.
        /// </summary>
        protected internal float FGetZ()
        {
            return 0.7f;
        }
        float ISylphStackableElement.FGetZ()
        {
            return FGetZ();
        }
        /// <summary>
        /// One-based substring that clamps its range, e.g. Copy("abc", 2, 10) gives "bc", and an
        /// Index past the end or a Count of 0 or less gives "".
        /// </summary>
        private static string Copy(string S, int Index, int Count)
        {
            if (Index < 1)
            {
                Index = 1;
            }
            if (S == null || Count <= 0 || Index > S.Length)
            {
                return "";
            }
            return S.Substring(Index - 1, Math.Min(Count, S.Length - Index + 1));
        }
        /// <summary>
        /// Affection for each row is its "&lt;name&gt;_Plus" variable minus its
        /// "&lt;name&gt;_Minus" variable (missing values count as 0), mapped to a tier: below 0 is
        /// 1, below 10 is 2, below 30 is 3, else 4; for example 25 minus 5 gives 20 and tier 3.
        /// </summary>
        protected internal void Honourise(TStrings Texts, bool AllPlayer)
        {
            float[] Affection = new float[7];
            int[] Tier = new int[7];
            for (int i = 0; i < Affection.Length; i++)
            {
                Affection[i] = (float) (SylphTypes.Units.SylphTypes.SToFDef(FOwner.FVariables.get_Values(HonorificTable.HONORIFICS[i, 0] + "_Plus"), 0d)
                    - SylphTypes.Units.SylphTypes.SToFDef(FOwner.FVariables.get_Values(HonorificTable.HONORIFICS[i, 0] + "_Minus"), 0d));
            }
            for (int i = 0; i < Tier.Length; i++)
            {
                if (Affection[i] < 0f)
                {
                    Tier[i] = 1;
                }
                else if (Affection[i] < 10f)
                {
                    Tier[i] = 2;
                }
                else if (Affection[i] < 30f)
                {
                    Tier[i] = 3;
                }
                else
                {
                    Tier[i] = 4;
                }
            }
            for (int i = 0; i < Texts.Count; i++)
            {
                // Pos is one-based and gives 0 when absent, so a line qualifies only if a colon
                // appears before its first space, unless AllPlayer forces every line through.
                int Colon = Borland.Delphi.Units.System.Pos(":", Texts[i]);
                if (Colon >= 1 && Colon <= Borland.Delphi.Units.System.Pos(" ", Texts[i]) || AllPlayer)
                {
                    // With no colon, Colon - 1 is -1 and Copy returns "", so N is empty.
                    string N = Copy(Texts[i], 1, Colon - 1);
                    if (string.Equals(N, "Hikari") || AllPlayer)
                    {
                        // Rewrites every bare character name in the line to that character's
                        // tiered form.
                        for (int j = 0; j < Affection.Length; j++)
                        {
                            Texts[i] = Borland.Vcl.Units.SysUtils.StringReplace(Texts[i], HonorificTable.HONORIFICS_R[j, 0], HonorificTable.HONORIFICS_R[j, Tier[j]], TReplaceFlags.rfReplaceAll);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < Affection.Length; j++)
                        {
                            // Case-insensitive match of the speaker against a table row; on a
                            // match the fixed name gains that row's tier suffix.
                            if (Borland.Vcl.Units.SysUtils.CompareText(N, HonorificTable.HONORIFICS[j, 0]) == 0)
                            {
                                Texts[i] = Borland.Vcl.Units.SysUtils.StringReplace(Texts[i], "Hikari", "Hikari"
                                + HonorificTable.HONORIFICS[j, Tier[j]], TReplaceFlags.rfReplaceAll);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Scene defaults to the owner's scene and receives any head images created here; Honourise
        /// runs before prefixes are stripped because it reads the "Name:" prefix.
        /// </summary>
        public TInputWaiter(TInterpreter Owner, TStrings Texts, ISylphScene Scene = null)
        {
            string N;
            SylphGLUtil.TImage P;
            uint[] s = new uint[4];
            if (Scene == null)
            {
                Scene = Owner.FScene;
            }
            FScene = Scene;
            FOffset = 0;
            FProd = true;
            FScroll = 0;
            FScrollBack = 0;
            FSkip = false;
            FStartWhite = 0;
            FOwner = Owner;
            FQueue = new SylphGLUtil.TTextQueue(FOwner.FFont);
            FProgress = 0;
            FWaitState = TInputWaitState.iwDrawing;
            FTexts = new TStringList();
            FTexts.Assign(Texts);
            Honourise(FTexts, false);
            // TextSpeed comes from config; a missing or non-numeric value gives 60.
            FSpeed = Borland.Vcl.Units.SysUtils.StrToIntDef(((ISylphInterpreter) Owner).FGetConfig("TextSpeed"), 60);
            FNextTrigger = (uint) ((long) SylphSys.Units.SylphSys.SSys.CurrentTime() + FSpeed);
            for (int i = 0; i < FTexts.Count; i++)
            {
                // A case-insensitive "none:" prefix is dropped: "  None: hi" trims to "None: hi"
                // and Copy from 6 gives " hi".
                if (Borland.Vcl.Units.SysUtils.CompareText(Copy(Borland.Vcl.Units.SysUtils.Trim(FTexts[i]), 1, 5), "none:") == 0)
                {
                    string Line = FTexts[i];
                    FTexts[i] = Copy(Borland.Vcl.Units.SysUtils.Trim(Line), 6, Line == null ? 0 : Line.Length);
                }
            }
            // In "heads" mode a speaker prefix is replaced by a head image stored in the line's
            // Objects slot.
            if (string.Equals(((ISylphInterpreter) Owner)["Dialogue-speaker"], "heads"))
            {
                N = "";
                P = null;
                for (int i = 0; i < FTexts.Count; i++)
                {
                    int O = Borland.Delphi.Units.System.Pos(":", FTexts[i]);
                    int R = Borland.Delphi.Units.System.Pos(" ", FTexts[i]);
                    // R is 0 when the line has no space, so such lines are skipped.
                    if (O > 0 && O < R)
                    {
                        string L = Copy(FTexts[i], 1, O - 1);
                        string M = Owner.FChars.Emotion(L);
                        // The fixed name always gets a head; other speakers without an emotion get
                        // one only if a default head asset exists.
                        if (Borland.Vcl.Units.SysUtils.CompareText(L, "Hikari") == 0 && string.IsNullOrEmpty(M))
                        {
                            M = "default";
                        }
                        if (string.IsNullOrEmpty(M) && SylphData.Units.SylphData.Manager.Get("char\\" + L + "-default-head", SylphTypes.Units.SylphTypes.GRAPHICS_EXTS) != null)
                        {
                            M = "default";
                        }
                        if (!string.IsNullOrEmpty(M))
                        {
                            // N is the last speaker a head was made for, so consecutive lines by
                            // the same speaker share one image and only the first adds it to the
                            // scene.
                            if (!string.Equals(L, N))
                            {
                                P = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("char\\" + L + "-" + M + "-head"));
                                // Created off-screen; Render moves it into view when its line is
                                // reached.
                                P.X = -9999f;
                                P.Z = FGetZ();
                                // Size is texture size scaled by MaxS/MaxT, the used fraction of
                                // the texture.
                                P.Width = (float) ((double) P.Texture.Width * (double) P.Texture.MaxS);
                                P.Height = (float) ((double) P.Texture.Height * (double) P.Texture.MaxT);
                                s[0] = uint.MaxValue;
                                s[1] = uint.MaxValue;
                                s[2] = uint.MaxValue;
                                s[3] = uint.MaxValue;
                                P.Colours = s;
                                FTexts.set_Objects(i, P);
                                Scene.Add(P);
                                N = L;
                            }
                            else
                            {
                                FTexts.set_Objects(i, P);
                            }
                            string Line = FTexts[i];
                            // Drops "Name:" and trims, e.g. "Abc: hi there" copies from index 5 to
                            // give "hi there".
                            FTexts[i] = Borland.Vcl.Units.SysUtils.Trim(Copy(Line, L.Length + 2, Line == null ? 0 : Line.Length));
                        }
                    }
                }
            }
            // Wrapping runs last so it measures lines without the stripped prefixes.
            SylphGLUtil.Units.SylphGLUtil.WordWrap(FOwner.FFont, FTexts, 775);
        }
        /// <summary>
        /// Timed steps run only after FNextTrigger passes, but the queue is drawn on every call.
        /// </summary>
        public virtual void Render()
        {
            if (SylphSys.Units.SylphSys.SSys.CurrentTime() > FNextTrigger)
            {
                if (FWaitState == TInputWaitState.iwDrawing)
                {
                    // Each step reveals one more character; the queue is rebuilt from scratch with
                    // K as the character budget.
                    FProgress = FProgress + 1;
                    FQueue.Clear();
                    int K = FProgress;
                    for (int i = 0; i < FTexts.Count; i++)
                    {
                        // Heads of earlier lines are hidden, so only the head of the latest
                        // speaker line reached stays visible.
                        for (int j = 0; j < i; j++)
                        {
                            if (FTexts.get_Objects(j) != null)
                            {
                                (FTexts.get_Objects(j) as SylphGLUtil.TImage).X = -9999f;
                            }
                        }
                        if (FTexts.get_Objects(i) != null)
                        {
                            SylphGLUtil.TImage t = FTexts.get_Objects(i) as SylphGLUtil.TImage;
                            t.X = -512f;
                            t.Y = (float) (360d - t.Height);
                            FStartWhite = i;
                        }
                        uint R;
                        if (i >= FStartWhite)
                        {
                            R = 4278190080u;
                        }
                        else
                        {
                            R = 4282400832u;
                        }
                        string Line = FTexts[i];
                        int LineLength = Line == null ? 0 : Line.Length;
                        if (LineLength <= K)
                        {
                            // Line i is drawn at Offset + 340 - 25 * i, one 25-pixel row per line.
                            FQueue.Queue(Line, -375f, (float) (Offset + 340 - 25 * i), FGetZ(), R, false);
                            K = K - LineLength;
                            // An exact fit at a line end with ContinueClick set to "1" pauses for
                            // a click before the next line.
                            if (K == 0 && i < FTexts.Count - 1 && string.Equals(FOwner.Config.get_Values("ContinueClick"), "1"))
                            {
                                FWaitState = TInputWaitState.iwWaitDraw;
                                break;
                            }
                            if (340 - 25 * i + FScroll < 195)
                            {
                                FWaitState = TInputWaitState.iwScroll;
                                break;
                            }
                        }
                        else
                        {
                            // Skipping completes the current line by advancing FProgress by the
                            // characters it still lacks.
                            if (FSkip)
                            {
                                FProgress = FProgress + (LineLength - K);
                                K = LineLength;
                            }
                            FQueue.Queue(Copy(Line, 1, K), -375f, (float) (Offset + 340 - 25 * i), FGetZ(), R, false);
                            K = 0;
                            break;
                        }
                    }
                    // Budget left over after every line means all text is shown, so the waiter now
                    // waits for a confirm.
                    if (K > 0 && FWaitState == TInputWaitState.iwDrawing)
                    {
                        FWaitState = TInputWaitState.iwWaitDone;
                    }
                    FNextTrigger = (uint) ((long) SylphSys.Units.SylphSys.SSys.CurrentTime() + FSpeed);
                }
                else if (FWaitState == TInputWaitState.iwScroll)
                {
                    if (FSkip)
                    {
                        // Skipping rounds FScroll up to the next multiple of 25, e.g. 7 becomes
                        // 25; a value already on a multiple stays put.
                        int s = Convert.ToInt32(Math.Ceiling(FScroll / 25d));
                        FScroll = s * 25;
                    }
                    else
                    {
                        FScroll = FScroll + 1;
                    }
                    // A full 25-pixel row has scrolled, so revealing resumes.
                    if (FScroll % 25 == 0)
                    {
                        FWaitState = TInputWaitState.iwDrawing;
                    }
                    FNextTrigger = (uint) ((long) SylphSys.Units.SylphSys.SSys.CurrentTime() + FSpeed / 2);
                }
                FSkip = false;
            }
            // The clip box is given in 1024x768 design units and scaled to the physical screen;
            // OpenGL counts the box's bottom edge from the window bottom.
            int Left = (int) Math.Truncate(12 * SylphSys.Units.SylphSys.SSys.PhysicalScreen.X / 1024d);
            int Bottom = (int) Math.Truncate((569 + Offset) * SylphSys.Units.SylphSys.SSys.PhysicalScreen.Y / 768d);
            int Width = (int) Math.Truncate(1000 * SylphSys.Units.SylphSys.SSys.PhysicalScreen.X / 1024d);
            int Height = (int) Math.Truncate(185 * SylphSys.Units.SylphSys.SSys.PhysicalScreen.Y / 768d);
            OpenGL.glScissor(Left, Bottom, Width, Height);
            OpenGL.glEnable(GL_SCISSOR_TEST);
            OpenGL.glPushMatrix();
            // Text moves up by FScroll and back down by 25 pixels per scrolled-back line.
            OpenGL.glTranslatef(0f, (float) (FScroll - FScrollBack * 25), 0f);
            FQueue.Render();
            OpenGL.glPopMatrix();
            OpenGL.glDisable(GL_SCISSOR_TEST);
        }
        public virtual void Input(TInputEvent Event, uint Parameter)
        {
            // Confirm input is key code 13 on keypress or any mouse click.
            if (Event == TInputEvent.ieKeypress && Parameter == 13u || Event == TInputEvent.ieMouseClick)
            {
                if (FWaitState == TInputWaitState.iwWaitDone)
                {
                    // Removes this waiter and every head image, then resumes the interpreter only
                    // if Prod is set.
                    FWaitState = TInputWaitState.iwDone;
                    FOwner.FScene.Remove(this);
                    for (int i = 0; i < FTexts.Count; i++)
                    {
                        if (FTexts.get_Objects(i) != null)
                        {
                            FScene.Remove(FTexts.get_Objects(i) as ISylphElement);
                        }
                    }
                    if (FProd)
                    {
                        FOwner.Proceed();
                    }
                }
                else if (FWaitState == TInputWaitState.iwWaitScroll)
                {
                    FWaitState = TInputWaitState.iwScroll;
                }
                else if (FWaitState == TInputWaitState.iwWaitDraw)
                {
                    FWaitState = TInputWaitState.iwDrawing;
                }
                else
                {
                    // In any other state a confirm requests a skip, applied on the next timed
                    // step.
                    FSkip = true;
                }
            }
            if (Event == TInputEvent.ieMouseWheel)
            {
                // The parameter is reinterpreted as a signed count of lines.
                TInputWaiter.ScrollBack(this, (int) Parameter);
            }
            if (Event == TInputEvent.ieKeyDown)
            {
                // Key code 33 scrolls back one line and 34 scrolls forward one line.
                if (Parameter == 33u)
                {
                    TInputWaiter.ScrollBack(this, 1);
                }
                if (Parameter == 34u)
                {
                    TInputWaiter.ScrollBack(this, -1);
                }
            }
        }
        /// <summary>
        /// Clamps the result to between 0 and the number of whole lines scrolled, e.g. with FScroll
        /// 60 the limit is 2, so 1 + 5 becomes 2.
        /// </summary>
        private static void ScrollBack(TInputWaiter Self, int Offset)
        {
            int Wanted = Self.FScrollBack + Offset;
            int Limit = Self.FScroll / 25;
            int Clamped = Math.Min(Wanted, Limit);
            Self.FScrollBack = Math.Max(Clamped, 0);
        }
        [System.ComponentModel.Browsable(false)]
        public bool Prod
        {
            get
            {
                return FProd;
            }
            set
            {
                FProd = value;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public TInputWaitState WaitState
        {
            get
            {
                return FWaitState;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public int Offset
        {
            get
            {
                return FOffset;
            }
            set
            {
                FOffset = value;
            }
        }
        [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CLSCompliantAttribute(false)]
        public class TInputWaiterClass : Borland.Delphi.TClass
        {
            public static TInputWaiterClass Instance = new TInputWaiterClass();
            public TInputWaiterClass()
            {
                FInstanceTypeHandle = typeof(TInputWaiter).TypeHandle;
            }
        }
    }
}
namespace SylphGLUtil
{
    using Borland.Delphi;
    using Borland.Vcl;
    using SylphTypes;

    [TUnitName("SylphGLUtil")]
    public class TTextQueue : ISylphElement
    {
        protected internal TFont FFont;
        protected internal TList FQueue;
        public TTextQueue(TFont Font)
        {
            FFont = Font;
            FQueue = new TList();
        }
        /// <summary>
        /// Entries accumulate until Clear; Render draws them in the order queued.
        /// </summary>
        public void Queue(string S, float X, float Y, float Z = 0f, uint Colour = 0xFFFFFFFF, bool Shadow = false)
        {
            TQueuedText Text;
            Text.X = X;
            Text.Y = Y;
            Text.Z = Z;
            Text.S = S;
            Text.Colour = Colour;
            Text.Shadow = Shadow;
            FQueue.Add(Text);
        }
        public void Clear()
        {
            FQueue.Clear();
        }
        public void Render()
        {
            // Every queued entry is drawn between one FBeginDraw/FEndDraw pair.
            FFont.FBeginDraw();
            for (int n = 0; n < FQueue.Count; n++)
            {
                TQueuedText i = (TQueuedText) FQueue[n];
                FFont.Draw(i.X, i.Y, i.Z, i.S, true, i.Colour, i.Shadow);
            }
            FFont.FEndDraw();
        }
    }

    internal struct TQueuedText
    {
        public float X;
        public float Y;
        public float Z;
        public string S;
        public uint Colour;
        public bool Shadow;
    }
}
