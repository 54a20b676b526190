/*
 * Shows a titled list of choices as a battle process, tracks the highlighted entry from mouse and
 * keyboard input, and hands the final index to a callback. Init fills the text queue and resets
 * the state. Activate adds the menu to a scene, and Input moves the highlight or finishes the
 * menu. Process, polled by its owner, calls the callback once the menu is done. Render places the
 * highlight over entries laid out in columns of six.
 */
using System;
using System.Collections.Generic;

using SylphTypes;
using SylphGLUtil;
using Borland.Delphi;
using SylphGLUtil.Units;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using SylphBattle.Units;

namespace SylphBattle
{
    [TUnitName("SylphBattle")]
    public class TBattleMenu : ISylphBattleProcess, ISylphStackableElement, ISylphInputHandler
    {
        protected internal TTextQueue FQueue;
        protected internal float FGetZ()
        {
            float Result = 0.8f;
            return Result;
        }

        float ISylphStackableElement.FGetZ()
        {
            return this.FGetZ();
        }
        protected internal SylphGLUtil.TShape FHighlight;
        protected internal int FIndex;
        protected internal int FCount;
        protected internal bool FDone;
        protected internal TChoiceCallback FCallback;
        public TBattleMenu(SylphGLUtil.TFont Font)
            : base ()
        {
            FQueue = new TTextQueue(Font);
            FHighlight = new SylphGLUtil.TShape();
            FHighlight.X = -450f;
            // The highlight sits just behind the menu text, at 0.75 against 0.8.
            FHighlight.Z = (float)(FGetZ() - 0.05);
            FHighlight.Width = 400f;
            FHighlight.Height = 25f;
            FHighlight.Colour = 0xFF606060u;
            FHighlight.Visible = false;
        }

        /// <summary>
        /// Must be called before activation. It sets the count used for wrap-around and hit
        /// testing, resets the selection to entry 0 and stores the callback. The title goes at a
        /// fixed spot and each entry at BM_X/BM_Y of its index.
        /// </summary>
        public void Init(String Title, TStrings Choices, TChoiceCallback Callback)
        {
            FQueue.Queue(Title, -400, 320, FGetZ(), 0xFF000000u,
                false);
            {
                int I = 0;
                int stop = Choices.Count - 1;
                if (stop >= I)
                {
                    int J = stop + 1;
                    do
                    {
                        FQueue.Queue(Choices.get_Strings(I), (float)SylphBattle.Units.SylphBattle.BM_X(I), (float)SylphBattle.Units.SylphBattle.BM_Y(I), FGetZ(), 0xFF000000u,
                          false);
                        I++;
                    } while (I != J);
                }
            }
            FCount = Choices.Count;
            FIndex = 0;
            FDone = false;
            FCallback = Callback;
        }

        /// <summary>
        /// Once done, every call returns false and calls the callback with the final index, which
        /// is -1 after a cancel.
        /// </summary>
        public bool Process()
        {
            bool Result = !FDone;
            if (!Result)
            {
                FCallback(FIndex);
            }
            return Result;
        }

        public void Activate(ISylphScene Scene)
        {
            Scene.Add(this);
            FHighlight.Visible = true;
        }

        public void Deactivate(ISylphScene Scene)
        {
            Scene.Remove(this);
        }

        /// <summary>
        /// Escape (key 27) cancels with index -1. Mouse events pack the pointer into Parameter,
        /// with x in the low 16 bits and y in the high 16, both read as signed shorts. The up and
        /// down arrows (38, 40) wrap around the list, and Enter (13) as a key press confirms.
        /// </summary>
        public void Input(TInputEvent Event, uint Parameter)
        {
            if (Event == TInputEvent.ieKeyUp && Parameter == 27)
            {
                FIndex = -1;
                FDone = true;
            }
            else
            {
                if (Event >= TInputEvent.ieMouseDown && Event < TInputEvent.ieMouseMove)
                {
                    short P_x = (short)(Parameter & 65535);
                    short P_y = (short)(Parameter >> 16);
                    TRect R = new TRect();
                    R.Left = (int)FHighlight.X;
                    R.Right = (int)(FHighlight.X + FHighlight.Width);
                    {
                        int I = 0;
                        int stop = FCount - 1;
                        if (stop >= I)
                        {
                            int J = stop + 1;
                            do
                            {
                                // Each entry's hit box starts at its text position and is as wide
                                // and as tall as the highlight. Hovering selects the entry, and a
                                // click also confirms it.
                                R = Borland.Vcl.Units.Types.Rect(SylphBattle.Units.SylphBattle.BM_X(I), SylphBattle.Units.SylphBattle.BM_Y(I), (int)(FHighlight.Width + SylphBattle.Units.SylphBattle.BM_X(I)), (int)(SylphBattle.Units.SylphBattle.BM_Y(I) + FHighlight.Height));
                                if (Borland.Vcl.Units.Types.PtInRect(R, Borland.Vcl.Units.Types.Point(P_x, P_y)))
                                {
                                    FIndex = I;
                                    if (Event == TInputEvent.ieMouseClick)
                                    {
                                        FDone = true;
                                    }
                                }
                                I++;
                            } while (I != J);
                        }
                    }
                }
                if (Event == TInputEvent.ieKeyUp && Parameter == 40)
                {
                    FIndex = (FIndex + 1) % FCount;
                }
                if (Event == TInputEvent.ieKeyUp && Parameter == 38)
                {
                    // Adding FCount keeps the result non-negative: with 5 entries, pressing up
                    // from 0 gives (0 - 1 + 5) % 5 = 4.
                    FIndex = (FIndex - 1 + FCount) % FCount;
                }
                if (Event == TInputEvent.ieKeypress && Parameter == 13)
                {
                    FDone = true;
                }
            }
        }

        public void Render()
        {
            // Entries fill columns of six. Index 7 is column 1, row 1, so X = -380 + 400 = 20 and
            // Y = 295 - 25 + 3 = 273.
            FHighlight.X = (float)(-380 + 400 * (FIndex / 6));
            FHighlight.Y = (float)(295 - 25 * (FIndex % 6) + 3);
            FHighlight.Render();
            FQueue.Render();
        }


    }
}
