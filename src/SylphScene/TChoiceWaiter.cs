/*
 * Shows text through the TInputWaiter base, then lets the player pick one of several options. The
 * constructor turns each choice line into a TChoiceChoice with wrapped lines and a rectangle.
 * Render queues the option text once the base wait finishes, and Input forwards events to the base
 * until then. After that, Input moves FChoiceSelected or commits. Committing stores the option's
 * Index in the owner's Choice variable, resumes the script, and removes the highlight, this
 * element and the text objects from the scene.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Borland.Vcl;
using Borland.Vcl.Units;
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
using SylphTransition;
using SylphTransition.Units;
using SylphBattle;
using SylphBattle.Units;

namespace SylphScene 
{
    /// <summary>
    /// TChoiceWaiter
    /// </summary>
    [TUnitName("SylphScene")]
    public class TChoiceWaiter : TInputWaiter, ISylphStackableElement, ISylphInputHandler, ISylphElement
    {
        protected internal TList FChoices;
        protected internal int FChoiceSelected;
        protected internal bool FChoiceWaiting;
        /// <summary>
        /// Grey bar behind the selected option, spanning the same x range as every option, at depth
        /// 0.65, just off the text's 0.7.
        /// </summary>
        protected internal SylphGLUtil.TShape FHighlight;

        public TChoiceWaiter(TInterpreter Owner, TStrings Texts, TStrings Choices) : base(Owner, Texts, null)
        {
            FChoices = new TList();
            FChoiceSelected = 0;
            FChoiceWaiting = false;
            FHighlight = new SylphGLUtil.TShape();
            FHighlight.X = -380;
            FHighlight.Width = 765;
            FHighlight.Z = (float)(FGetZ() - 0.05);
            FHighlight.Colour = 0xFF606060u;
            AddChoices(Choices as TStringList, Owner);
        }
        
        protected internal float FGetZ()
        {
            return 0.7f;
        }
        float ISylphStackableElement.FGetZ()
        {
            return this.FGetZ();
        }

        protected internal void FChosen()
        {
  int Index;

            // Choice is set before Proceed resumes the owner. The cleanup removes the highlight,
            // this waiter and each non-null object attached to a text line.
            Index = (FChoices[FChoiceSelected] as TChoiceChoice).Index;
            FOwner.FVariables.set_Values("Choice", Convert.ToString(Index));
            FOwner.Proceed();

            FOwner.FScene.Remove(FHighlight);
            FOwner.FScene.Remove(this);

            for (int i = 0; i <= FTexts.Count - 1; i++)
            {
                if (FTexts.get_Objects(i) != null)
                {
                    FOwner.FScene.Remove(FTexts.get_Objects(i) as ISylphElement);
                }
            }
        }

        protected internal void FDrawHighlight()
        {
            TChoiceChoice Choice;

            Choice = FChoices[FChoiceSelected] as TChoiceChoice;

            unchecked
            {
                // Sizes the bar to the selected option, e.g. three wrapped lines give height 75,
                // placed 2 units above the option's Y.
                FHighlight.Height = (float)(25 * Choice.Choices.Count);
            }
            unchecked
            {
                FHighlight.Y = (float)(Choice.Y + 2);
            }
        }

        public override void Render()
        {
            TChoiceChoice Choice;
  TInputWaitState OldWaitState;

            // Comparing with the state from before base.Render means the option text is queued
            // only on the frame where the wait first becomes done.
            OldWaitState = FWaitState;
            base.Render();

            if (FWaitState == TInputWaitState.iwWaitDone && OldWaitState != TInputWaitState.iwWaitDone)
            {
                for (int i = 0; i <= FChoices.Count - 1; i++)
                {
                    Choice = FChoices[i] as TChoiceChoice;

                    for (int j = 0; j <= Choice.Choices.Count - 1; j++)
                    {
                        unchecked { FQueue.Queue(Choice.Choices.get_Strings(j), Choice.X, (float)(Choice.Y + 25 * Choice.Choices.Count - 25 - 25 * j), FGetZ(), 0xFF000000, false); }
                    }
                        
                }

                FChoiceWaiting = true;
                FOwner.FScene.Add(FHighlight);
            }

            FDrawHighlight();
        }

        public override void Input(TInputEvent Event, uint Parameter)
        {
            TChoiceChoice Choice;
            short MouseX, MouseY;
            TRect Rect = default(TRect);

            if (FWaitState != TInputWaitState.iwWaitDone)
            {
                base.Input(Event, Parameter);
            }
            else if (FChoiceWaiting == true)
            {
                // Covers events from ieMouseDown up to, but not including, ieMouseMove in enum
                // order. The parameter packs signed X in the low 16 bits and signed Y in the high
                // 16.
                if (Event >= TInputEvent.ieMouseDown && Event < TInputEvent.ieMouseMove)
                {
                    MouseX = ((short)((ushort)(Parameter & 0x0000FFFF)));
                    MouseY = ((short)((ushort)(Parameter >> 16)));

                    Rect.Left = (int) (System.Math.Floor(FHighlight.X));
                    Rect.Right = (int) (System.Math.Floor(FHighlight.X + FHighlight.Width));

                    for (int i = 0; i <= FChoices.Count - 1; i++)
                    {
                        Choice = FChoices[i] as TChoiceChoice;

                        Rect = Types.Rect((int) (System.Math.Floor(Choice.X)), (int) (System.Math.Floor(Choice.Y)), (int) (System.Math.Floor(Choice.X + Choice.Width)), (int) (System.Math.Floor(Choice.Y + Choice.Height)));
                        
                        // Pointing at an option selects it; only ieMouseClick commits it.
                        if ((int)Windows.PtInRect(ref Rect, Types.Point(MouseX, MouseY)) != 0)
                        {
                            FChoiceSelected = i;

                            if (Event == TInputEvent.ieMouseClick)
                            {
                                FChosen();
                            }
                        }
                    }

                }

                // Arrow keys (virtual-key codes 40 down, 38 up) wrap around. Adding Count keeps
                // the up step non-negative, e.g. from 0 with 3 options it gives 2.
                if (Event == TInputEvent.ieKeyUp && Parameter == 40)
                {
                    FChoiceSelected = (FChoiceSelected + 1) % FChoices.Count;
                }

                if (Event == TInputEvent.ieKeyUp && Parameter == 38)
                {
                    FChoiceSelected = (FChoiceSelected - 1 + FChoices.Count) % FChoices.Count;
                }

                // Enter (character 13) commits the current selection.
                if (Event == TInputEvent.ieKeypress && Parameter == 13)
                {
                    FChosen();
                }
            }
        }
        
        private void AddChoices(TStringList SL, TInterpreter Owner)
        {
            TChoiceChoice Choice;
            float OnScreenTop;

            // Options stack below the text, 25 units per row. With two text lines, OnScreenTop is
            // 290, a one-line option covers 290 to 315, and the next one ends at 290.
            OnScreenTop = (float)(340 - 25 * FTexts.Count);

            for (int i = 0; i <= SL.Count - 1; i++)
            {
                int Index = i;
                string Line = SL.get_Strings(i);

                // '[3]Go' gives Index 3 with text 'Go'. '[v]Go' reads variable v, rounded, or 0 if
                // it does not parse. A missing ']', or an empty name, throws. Unbracketed lines
                // use their position.
                if (Line != null && Line.StartsWith("[", StringComparison.Ordinal))
                {
                    SL.set_Strings(i, Line.Substring(1));
                    int S = Borland.Delphi.Units.System.Pos("]", SL.get_Strings(i));
                    if (S < 2)
                        throw SylphScript.ESylphScript.CreateFmt(SylphScript.ESylphScript.ESylphScriptClass.Instance, "Bad choice line \"[%s\"", new object[]{SL.get_Strings(i)});
                    string Variable = SL.get_Strings(i).Substring(0, S - 1);
                    SL.set_Strings(i, SL.get_Strings(i).Substring(S));

                    if (!int.TryParse(Variable, out Index))
                    {
                        Index = (int) (System.Math.Round(SylphTypes.Units.SylphTypes.SToFDef(Owner.Variables.get_Values(Variable), 0)));
                    }
                }

                Choice = new TChoiceChoice();
                Choice.Choices = new TStringList();
                Choice.Choices.Add(SL.get_Strings(i));
                // Wraps to 765 units, the option width, so one source line can become several
                // rows.
                SylphGLUtil.Units.SylphGLUtil.WordWrap(Owner.Font, Choice.Choices, 765);

                unchecked
                {
                    Choice.X = -380;
                    Choice.Y = (float)(OnScreenTop + 25 - 25 * Choice.Choices.Count);
                    Choice.Width = 765;
                    Choice.Height = (float)(25 * Choice.Choices.Count);
                    Choice.Index = Index;
                    FChoices.Add(Choice);
                    OnScreenTop -= 25 * Choice.Choices.Count;
                }
            }
        }
    }
}
