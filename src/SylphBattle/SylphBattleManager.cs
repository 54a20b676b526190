using System;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using SylphAI;
using SylphBattle.Units;
using SylphBattleType;
using SylphGLUtil;
using SylphTypes;

namespace SylphBattle
{
    /// <summary>
    /// Bottom of the battle's process stack: runs the turns (the players' choices through a
    /// TBattleActionSelector, the computer's through its AI, all carried out in order of initiative), keeps
    /// the HP gauges and the status text, and ends the battle when a side is down: Result 1 when side 2 is,
    /// 2 when side 1 is, and Percentage the HP side 1 has left, in percent.
    /// </summary>
    [TUnitName("SylphBattle")]
    public class TBattleManager : ISylphBattleProcess, ISylphElement
    {
        protected internal TSylphBattle FBattle;
        protected internal TBattleActionSelector FSelector;
        protected internal TTextQueue FStatus;
        protected internal bool FShown;

        public TBattleManager(TSylphBattle B)
            : base ()
        {
            FBattle = B;
            FStatus = new TTextQueue(B.Font);
        }

        public bool Process()
        {
            if (FSelector != null && FSelector.FAction == TBattleAction.baDone)
            {
                FQueueActions();
                FSelector = null;
            }
            else if (FBattle.Result == 0)
            {
                FCheckEnd();
                if (FBattle.Result == 0)
                {
                    FStartTurn();
                }
            }
            return true;
        }

        public void Activate(ISylphScene Scene)
        {
            if (!FShown)
            {
                FShown = true;
                for (int J = 0; J <= 1; J++)
                {
                    for (int I = 0; I <= FBattle.FSides[J].FChars.Length - 1; I++)
                    {
                        TBattleCharacter C = FBattle.FSides[J].FChars[I];
                        TVertex P = C.CalcMid();
                        P.X = P.X - 50;
                        P.Y = C.FImage.Y + C.FImage.Height + 8;
                        P.Z = 0.55f;
                        TGauge G = new TGauge(P, 100);
                        G.Max = C.MaxHP;
                        Scene.Add(G);
                        Scene.Add(new TGaugeLink(C, G));
                    }
                }
                Scene.Add(this);
            }
        }

        public void Deactivate(ISylphScene Scene)
        {
        }

        public void Render()
        {
            UpdateStatus();
            FStatus.Render();
        }

        /// <summary>
        /// Names, HP and the side's YP in the stats box.
        /// </summary>
        public void UpdateStatus()
        {
            TBattleSide S = FBattle.FSides[0];
            FStatus.Clear();
            for (int I = 0; I <= S.FChars.Length - 1; I++)
            {
                FStatus.Queue(SysUtils.Format("%s  %d/%d HP", new object[] { S.FChars[I].Name, S.FChars[I].CurrentHP, S.FChars[I].MaxHP }), -220, -245 - 30 * I, 0.65f, 0xFF000000u, false);
            }
            FStatus.Queue(SysUtils.Format("YP  %d/%d", new object[] { S.FSP, S.FMaxSP }), -220, -365, 0.65f, 0xFF000000u, false);
        }

        protected internal static bool FIsDown(TBattleSide S)
        {
            for (int I = 0; I <= S.FChars.Length - 1; I++)
            {
                if (S.FChars[I].CurrentHP > 0)
                {
                    return false;
                }
            }
            return true;
        }

        protected internal void FCheckEnd()
        {
            int HP = 0, MaxHP = 0;
            TBattleCharacter[] Chars = FBattle.FSides[0].FChars;
            for (int I = 0; I <= Chars.Length - 1; I++)
            {
                HP = HP + Chars[I].CurrentHP;
                MaxHP = MaxHP + Chars[I].MaxHP;
            }
            FBattle.Percentage = (float)(100d * HP / MaxHP);
            if (FIsDown(FBattle.FSides[0]))
            {
                FBattle.Result = 2;
            }
            else if (FIsDown(FBattle.FSides[1]))
            {
                FBattle.Result = 1;
            }
        }

        protected internal void FStartTurn()
        {
            FBattle.FSides[0].Reset();
            FBattle.FSides[1].Reset();
            UpdateStatus();
            FSelector = new TBattleActionSelector(FBattle);
            FBattle.Process(FSelector);
        }

        protected internal TActionProcess FNewAction(int Side, int Source)
        {
            TActionProcess Result = new TActionProcess(FBattle, new TCallback(UpdateStatus));
            Result.FSourceSide = Side;
            Result.FSource = Source;
            return Result;
        }

        /// <summary>
        /// The players' selections and the AI's choices become actions, run highest initiative first.
        /// </summary>
        protected internal void FQueueActions()
        {
            TList L = new TList();
            TBattleCharacter[] P = FBattle.FSides[0].FChars;
            for (int I = 0; I <= System.Math.Min(P.Length, 2) - 1; I++)
            {
                if (P[I].CurrentHP > 0)
                {
                    TActionProcess A = FNewAction(0, I);
                    A.FActionType = FSelector.FSelections[3 * I];
                    A.FAction = FSelector.FSelections[3 * I + 1];
                    A.FTargetSide = FSelector.FTargets[I, 0];
                    A.FTarget = FSelector.FTargets[I, 1];
                    L.Add(A);
                }
            }
            TBattleCharacter[] E = FBattle.FSides[1].FChars;
            int SP = FBattle.FSides[1].FSP;
            for (int I = 0; I <= E.Length - 1; I++)
            {
                if (E[I].CurrentHP > 0)
                {
                    TActionProcess A = FNewAction(1, I);
                    FChooseAction(A, E[I].FAI, ref SP);
                    L.Add(A);
                }
            }
            for (int I = 0; I <= L.Count - 1; I++)
            {
                ((TActionProcess)L[I]).CalcInitiative();
            }
            L.Sort(new TListSortCompare(SylphBattle.Units.SylphBattle.SortByInitiative));
            for (int I = L.Count - 1; I >= 0; I--)
            {
                FBattle.Process((ISylphBattleProcess)L[I]);
            }
        }

        /// <summary>
        /// The AI's action: a type drawn by the AI's weights among those it can do (a spell type only when
        /// the side can pay for one of its spells, then one of those at random), and the target with the
        /// most weight: the most hurt opponent for an attack, a random ally (the less shielded the likelier)
        /// for a shield, itself for Focus and Defend. SP is what the side has left to spend this turn. Without
        /// AI data (a character made without LoadAI) every action weighs 1, as with an AI that has no file.
        /// </summary>
        protected internal void FChooseAction(TActionProcess A, TSylphAI AI, ref int SP)
        {
            TBattleCharacter C = FBattle.FSides[A.FSourceSide].FChars[A.FSource];
            double[] W = new double[6];
            int[] Spells = new int[6];
            double Total = 0;
            for (int T = 0; T <= 5; T++)
            {
                W[T] = AI == null ? 1 : System.Math.Max(0, AI.Weight(SylphBattle.Units.SylphBattle.ACTIONS[T]));
                if (T <= 2)
                {
                    TList Affordable = new TList();
                    TSylphSpells Set = FBattle.FSpellList.GetElement((TSylphSpellElement)T);
                    for (int I = 0; I <= Set.Spells.Length - 1; I++)
                    {
                        if (FBattle.SpellCost(C, T, I) <= SP)
                        {
                            Affordable.Add(I);
                        }
                    }
                    if (Affordable.Count == 0)
                    {
                        W[T] = 0;
                    }
                    else
                    {
                        Spells[T] = (int)Affordable[(int)(Borland.Delphi.Units.System.Random() * Affordable.Count)];
                    }
                }
                Total = Total + W[T];
            }
            int Chosen = 5;
            double R = Borland.Delphi.Units.System.Random() * Total;
            for (int T = 0; T <= 5; T++)
            {
                if (W[T] > 0)
                {
                    Chosen = T;
                    if (R < W[T])
                    {
                        break;
                    }
                    R = R - W[T];
                }
            }
            A.FActionType = Chosen;
            A.FAction = Spells[Chosen];
            if (Chosen <= 2)
            {
                SP = SP - FBattle.SpellCost(C, Chosen, A.FAction);
            }
            A.FTargetSide = A.FSourceSide;
            A.FTarget = A.FSource;
            if (Chosen == 3 || Chosen == 4)
            {
                return;
            }
            bool Offensive = Chosen == 5 || FBattle.GetSpell(Chosen, A.FAction).Offensive;
            if (Offensive)
            {
                A.FTargetSide = 1 - A.FSourceSide;
            }
            TPotentialTarget Best = new TPotentialTarget();
            Best.Weight = float.MinValue;
            TBattleCharacter[] Chars = FBattle.FSides[A.FTargetSide].FChars;
            for (int I = 0; I <= Chars.Length - 1; I++)
            {
                if (Chars[I].CurrentHP > 0)
                {
                    TPotentialTarget P = new TPotentialTarget();
                    P.Index = I;
                    if (Offensive)
                    {
                        P.Weight = (float)(1 - (double)Chars[I].CurrentHP / Chars[I].MaxHP + Borland.Delphi.Units.System.Random() / 4);
                    }
                    else
                    {
                        P.Weight = (float)(Borland.Delphi.Units.System.Random() - Chars[I].FShieldPower / 100);
                    }
                    if (P.Weight > Best.Weight)
                    {
                        Best = P;
                    }
                }
            }
            A.FTarget = Best.Index;
        }
    }
}
