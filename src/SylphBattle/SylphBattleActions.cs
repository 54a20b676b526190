/*
 * Runs the turn's command sequence for the two characters of side 0 as a small state machine held
 * in FAction. Each step opens a child process on the battle: a TBattleMenu for the action type or
 * the spell, or a TTargetSelector for the target. That child's callback, Input or Target, stores
 * the answer and moves FAction forward or back, then calls FStep to open the next child. Choices
 * go into FSelections at the index of the step that made them, and targets go into FTargets with
 * one row per character. Process keeps returning true until the sequence reaches baDone.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using SylphBattle.Units;
using SylphBattleType;
using SylphSys.Units;
using SylphTypes;

namespace SylphBattle
{
    [TUnitName("SylphBattle")]
    public class TBattleActionSelector : ISylphBattleProcess
    {
        /// <summary>
        /// One slot per step, indexed by the step's numeric value. Slots 0 and 1 hold the first
        /// character's type and spell choices and slots 3 and 4 hold the second's, which is what
        /// FStep reads back.
        /// </summary>
        protected internal int[] FSelections = new int[7];
        protected internal TBattleAction FAction;
        /// <summary>
        /// Row 0 belongs to the first character and row 1 to the second. Column 0 is the chosen
        /// side and column 1 is the character index on that side.
        /// </summary>
        protected internal int[,] FTargets = new int[2,2];
        protected internal TSylphBattle FBattle;
        public TBattleActionSelector(TSylphBattle B)
            : base ()
        {
            FBattle = B;
            FAction = TBattleAction.baP1Type;
        }

        /// <summary>
        /// Returns false once both characters are finished, which tells the owner this selector is
        /// complete.
        /// </summary>
        public bool Process()
        {
            bool Result = !(FAction == TBattleAction.baDone);
            return Result;
        }

        /// <summary>
        /// Opens the child process for the current step. A character with no HP left is skipped
        /// first: a fallen first character moves the sequence straight to the second, and a fallen
        /// second one ends it. With both down, nothing is shown.
        /// </summary>
        protected internal void FStep()
        {
            if (FAction == TBattleAction.baP1Type) 
            {
                if (FBattle.FSides[0].FChars[0].CurrentHP <= 0)
                {
                    FAction = TBattleAction.baP2Type;
                }
            }
            if (FAction == TBattleAction.baP2Type)
            {
                if (FBattle.FSides[0].FChars[1].CurrentHP <= 0)
                {
                    FAction = TBattleAction.baDone;
                }
            }
            switch (FAction)
            {
                case TBattleAction.baP1Type:
                case TBattleAction.baP2Type:
                {
                    TBattleMenu M = new TBattleMenu(FBattle.Font);
                    // Both characters use the same menu; only the name in the title changes,
                    // picked by the current step.
                    M.Init("Action for " + SylphSys.Units.SylphSys.IfThen(FAction == TBattleAction.baP1Type, FBattle.FSides[0].FChars[0].FName, FBattle.FSides[0].FChars[1].FName) + ":",
                      SylphBattle.Units.SylphBattle.ArrToSL(SylphBattle.Units.SylphBattle.ACTIONS),
                      new TChoiceCallback(Input));
                    FBattle.Process(M);
                    break;
                }

                case TBattleAction.baP1Target:
                case TBattleAction.baP2Target:
                {
                    TTargetSelector Ts = new TTargetSelector(FBattle, new TTargetCallback(Target));
                    TSylphSpell Spell;
                    if (FAction == TBattleAction.baP1Target)
                    {
                        Spell = FBattle.GetSpell(FSelections[0], FSelections[1]);
                    }
                    else
                    {
                        Spell = FBattle.GetSpell(FSelections[3], FSelections[4]);
                    }
                    // With no spell for this selection, the selector starts on side 1 with a
                    // single target. Otherwise offensive spells start on side 1 and others on side
                    // 0, and the spell decides whether several targets are marked.
                    if (Spell == null)
                    {
                        Ts.FIsMulti = false;
                        Ts.FSide = 1;
                    }
                    else
                    {
                        Ts.FIsMulti = Spell.MultiTarget;
                        Ts.FSide = Borland.Vcl.Units.Math.IfThen(Spell.Offensive, 1, 0);
                    }
                    FBattle.Process(Ts);
                    break;
                }
                case TBattleAction.baP1Action:
                case TBattleAction.baP2Action:
                {
                    TBattleCharacter Ch;
                    int Bt;
                    if (FAction == TBattleAction.baP1Action)
                    {
                        Ch = FBattle.FSides[0].FChars[0];
                        Bt = FSelections[0];
                    }
                    else
                    {
                        Ch = FBattle.FSides[0].FChars[1];
                        Bt = FSelections[3];
                    }
                    // The type choice doubles as the spell element. The menu lists that element's
                    // spells, each with its cost for this character, shown as "Name [12 YP]".
                    TSylphSpells Set = FBattle.FSpellList.GetElement((TSylphSpellElement)Bt);
                    TBattleMenu M = new TBattleMenu(FBattle.Font);
                    TStringList SL = new TStringList();
                    int stop;
                    {
                        int I = 0;
                        stop = Set.Spells == null ? 0 : Set.Spells.Length - 1;
                        if (stop >= I)
                        {
                            int J = stop + 1;
                            do
                            {
                                SL.Add(Borland.Vcl.Units.SysUtils.Format("%s [%d YP]", new object[] { Set.Spells[I].Name, FBattle.SpellCost(Ch, Bt, I) }));
                                I++;
                            } while (I != J);
                        }
                    }
                    M.Init("Spell for " + Ch.Name + ":", SL, new TChoiceCallback(Input));
                    FBattle.Process(M);
                    break;
                }
            }
        }

        /// <summary>
        /// Only the first activation starts the sequence; later activations leave the current step
        /// as it is.
        /// </summary>
        public void Activate(ISylphScene Scene)
        {
            if (FAction == TBattleAction.baP1Type)
            {
                FStep();
            }
        }

        public void Deactivate(ISylphScene Scene)
        {
        }
        
        /// <summary>
        /// Callback for every menu. A choice of -1 means the menu was cancelled. At a type step the
        /// same menu is shown again; otherwise the sequence goes back one step, from the spell menu
        /// to the type menu.
        /// </summary>
        protected internal void Input(int Choice)
        {
            if (Choice == -1)
            {
                switch (FAction)
                {
                    case TBattleAction.baP1Type:
                    case TBattleAction.baP2Type:
                        break;

                    default:
                        FAction = (TBattleAction)((int)FAction - 1);
                        break;
                }
                FStep();
            }
            else
            {
                // The choice is stored in the slot of the step that asked for it before the step
                // changes.
                FSelections[(int)FAction] = Choice;
                switch (FAction)
                {
                    case TBattleAction.baP1Type:
                    case TBattleAction.baP2Type:
                        // At a type step, choices 3, 4 and 6 add two here and one below. That
                        // jumps three steps to the next character, or to baDone after the second,
                        // so no spell or target is asked. Choice 5 adds one plus one and goes
                        // straight to targeting. Choices 0 to 2 get only the single step below,
                        // which leads to the spell menu.
                        if (Choice >= 3)
                        {
                            if (Choice < 5 || Choice == 6)
                            {
                                FAction = (TBattleAction)((int)FAction + 2);
                            }
                        }
                        if (Choice == 5)
                        {
                            FAction = (TBattleAction)((int)FAction + 1);
                        }
                        break;
                }
                FAction = (TBattleAction)((int)FAction + 1);
                FStep();
            }
        }

        /// <summary>
        /// Callback for the target selector. Side -1 means cancelled and goes back two steps to
        /// this character's type menu, even when the spell menu was skipped. Otherwise the side and
        /// index go into this character's row of FTargets and the sequence moves on.
        /// </summary>
        protected internal void Target(int Side, int Target)
        {
            if (Side == -1)
            {
                FAction = (TBattleAction)((int)FAction - 2);
                FStep();
            }
            else
            {
                if (FAction == TBattleAction.baP1Target)
                {
                    FTargets[0, 0] = Side;
                    FTargets[0, 1] = Target;
                }
                else
                {
                    FTargets[1, 0] = Side;
                    FTargets[1, 1] = Target;
                }
                FAction = (TBattleAction)((int)FAction + 1);
                FStep();
            }
        }


    }
}
