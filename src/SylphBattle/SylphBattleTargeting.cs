/*
 * Lets the player point at one character on either battle side and reports the choice through a
 * callback. The owner sets FSide and FIsMulti before handing the selector to the battle. Input
 * moves the selection by mouse or arrow keys, and Render draws the battle's shared cursor beside
 * the chosen character's head. Process calls the callback once the choice is confirmed or
 * cancelled.
 */
using System;
using System.Collections.Generic;
using SylphTypes;
using Borland.Delphi;
using SylphBattle.Units;
using SylphGLUtil;
using Borland.Delphi.Units;

namespace SylphBattle
{
    [TUnitName("SylphBattle")]
    public class TTargetSelector : ISylphBattleProcess, ISylphInputHandler, ISylphStackableElement
    {
        /// <summary>
        /// Side index, 0 or 1, or -1 after a cancel. FTarget is the character index on that side
        /// and starts at 0.
        /// </summary>
        protected internal int FSide;
        protected internal int FTarget;
        protected internal TSylphBattle FBattle;
        protected internal bool FDone;
        protected internal TTargetCallback FCallback;
        protected internal bool FIsMulti;
        public TTargetSelector(TSylphBattle B, TTargetCallback Cbk)
            : base ()
        {
            FBattle = B;
            FDone = false;
            FCallback = Cbk;
        }

        protected internal float FGetZ()
        {
            float Result = 0.9f;
            return Result;
        }

        float ISylphStackableElement.FGetZ()
        {
            return this.FGetZ();
        }

        /// <summary>
        /// Once done, each call returns false and hands the side and target to the callback; a side
        /// of -1 signals a cancel.
        /// </summary>
        public bool Process()
        {
            bool Result = !FDone;
            if (!Result)
            {
                FCallback(FSide, FTarget);
            }
            return Result;
        }

        public void Activate(ISylphScene Scene)
        {
            Scene.Add(this);
        }

        public void Deactivate(ISylphScene Scene)
        {
            Scene.Remove(this);
        }

        /// <summary>
        /// Nothing is drawn after a cancel. A target with no HP is stepped past one index per
        /// frame, so within a few frames the cursor settles on a living character if there is one.
        /// </summary>
        public void Render()
        {
            if (FSide >= 0)
            {
                TBattleCharacter Char;
                if (FBattle.FSides[FSide].FChars[FTarget].CurrentHP <= 0)
                {
                    FTarget = (FTarget + 1) % FBattle.FSides[FSide].FChars.Length;
                }
                Char = FBattle.FSides[FSide].FChars[FTarget];
                // The cursor goes to the left of the head, with its right edge 20 units short of
                // it.
                FBattle.FCursor.X = (float)(Char.CalcHead().X - FBattle.FCursor.Width - 20);
                FBattle.FCursor.Y = Char.CalcHead().Y;
                FBattle.FCursor.Render();
                // For multi-target choices, a synthetic up-arrow sent every frame moves the cursor
                // to another character each frame, cycling over the whole side.
                if (FIsMulti)
                {
                    Input(TInputEvent.ieKeyUp, 38);
                }
            }
        }

        /// <summary>
        /// Escape (27) cancels. For mouse events, Parameter holds x in the low 16 bits and y in the
        /// high 16. Any character on either side whose head lies within 50 units is taken, the last
        /// match wins, and a click also confirms.
        /// </summary>
        public void Input(TInputEvent Event, uint Parameter)
        {
            if (Event == TInputEvent.ieKeyUp && Parameter == 27)
            {
                FDone = true;
                FSide = -1;
            }
            else
            {
                if (Event >= TInputEvent.ieMouseDown && Event < TInputEvent.ieMouseMove)
                {
                    short P_x = (short)(Parameter & 65535);
                    short P_y = (short)(Parameter >> 16);
                    int J = 0;
                    do
                    {
                        int stop1;
                        {
                            int I = 0;
                            stop1 = FBattle.FSides[J].FChars.Length - 1;
                            if (stop1 >= I)
                            {
                                int K = stop1 + 1;
                                do
                                {
                                    TVertex head = FBattle.FSides[J].FChars[I].CalcHead();
                                    if (SylphBattle.Units.SylphBattle.Dist2D(head.X, head.Y, P_x, P_y) < 50)
                                    {
                                        FSide = J;
                                        FTarget = I;
                                        if (Event == TInputEvent.ieMouseClick)
                                        {
                                            FDone = true;
                                        }
                                    }
                                    I++;
                                } while (I != K);
                            }
                        }
                        J++;
                    } while (J != 2);
                }
                if (Event == TInputEvent.ieKeyUp)
                {
                    if (Parameter == 37 || Parameter == 39)
                    {
                        // Left or right (37, 39) flips between sides 0 and 1. The index is clamped
                        // because the other side may have fewer characters; for example, index 3
                        // becomes 1 on a side of two.
                        FSide = 1 - FSide;
                        FTarget = Math.Min(FTarget, FBattle.FSides[FSide].FChars.Length - 1);
                    }
                }
                // Up and down (38, 40) wrap within the current side, and Enter as a key press
                // confirms.
                if (Event == TInputEvent.ieKeyUp && Parameter == 40)
                {
                    FTarget = (FTarget + 1) % FBattle.FSides[FSide].FChars.Length;
                }
                if (Event == TInputEvent.ieKeyUp && Parameter == 38)
                {
                    FTarget = (FTarget - 1 + FBattle.FSides[FSide].FChars.Length) % FBattle.FSides[FSide].FChars.Length;
                }
                if (Event == TInputEvent.ieKeypress && Parameter == 13)
                {
                    FDone = true;
                }
            }
        }


    }
}
