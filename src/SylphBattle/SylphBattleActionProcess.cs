/*
 * Carries out one battle action chosen for one character (a spell from category 0–2, focusing,
 * defending or a basic attack) and queues the visuals that go with it. CalcInitiative gives the
 * action a randomised priority. Process runs only once. It first calls ApplyNow, which changes the
 * shared side SP, character HP, shields and defence straight away through FApplyAction and
 * ApplyToTarget. It then builds three composites of text, sound, animation and shield toggles
 * through AddHitEffects and hands them to the battle. Every helper reads the same index fields,
 * which point into FBattle.FSides[side].FChars.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using SylphBattle.Units; using SylphBattleType;
using SylphGLUtil;
using SylphSys.Units;
using SylphTexture.Units;
using SylphTypes;
using System;

namespace SylphBattle {
    public class TActionProcess : ISylphBattleProcess {
        /// <summary>
        /// Passed by ref so the static helpers add floating text, status callbacks and fades to one
        /// shared composite while the state changes are applied.
        /// </summary>
        private struct ApplyFrame {
            public TCompositeProcess Composite;
            public TBattleCharacter SourceChar;
        }

        /// <summary>
        /// Pre holds shield-on toggles, Comp holds the main text, sound and animations, and Post
        /// holds shield-off toggles; AddHitEffects and AddShieldEffects fill all three through this
        /// shared frame.
        /// </summary>
        private struct ProcessFrame {
            public TBattleCharacter SourceChar;
            public TCompositeProcess Pre;
            public TCompositeProcess Post;
            public TCompositeProcess Comp;
        }

        /// <summary>
        /// Side and character indices into FBattle.FSides[...].FChars; this class reads them but
        /// never assigns them, so they must be valid before Process runs.
        /// </summary>
        protected internal int FSourceSide;
        protected internal int FSource;
        /// <summary>
        /// 0–2 select a spell category passed with FAction to GetSpell and SpellCost, 3 is focus, 4
        /// is defend and 5 is a basic attack; Process sets 6 for a dead actor, and no switch has a
        /// case for 6.
        /// </summary>
        protected internal int FActionType;
        protected internal int FAction;

        protected internal int FTargetSide;
        protected internal int FTarget;

        protected internal TSylphBattle FBattle;

        /// <summary>
        /// Makes the body of Process run once even if Process is called again.
        /// </summary>
        protected internal bool FDone;
        protected internal int FInitiative;

        /// <summary>
        /// Queued as a TBattleCallback after every HP loss so the status display can refresh.
        /// </summary>
        protected internal TCallback FUpdateStatus;

        protected internal void FApplyAction (TCompositeProcess Composite) {
            ApplyFrame StackFrame = default(ApplyFrame);
            StackFrame.Composite = Composite;
            StackFrame.SourceChar = FBattle.FSides[FSourceSide].FChars[FSource];

            switch (FActionType) {
                case 0:
                case 1:
                case 2:
                    TSylphSpell Spell;
                    long Cost = FBattle.SpellCost(StackFrame.SourceChar, FActionType, FAction);
                    Spell = FBattle.GetSpell(FActionType,FAction);

                    // The cost is checked again here because Process shows its own message but
                    // still reaches this path; when SP is short nothing is applied and the
                    // composite stays empty. The SP pool belongs to the side, not to the caster.
                    if (Cost <= FBattle.FSides[FSourceSide].FSP) {
                        FBattle.FSides[FSourceSide].FSP = (int)(FBattle.FSides[FSourceSide].FSP - Cost);

                        // Multi-target spells hit every character on the target side whose HP is
                        // still above zero.
                        if (Spell.MultiTarget) {
                            TBattleCharacter[] Chars = FBattle.FSides[FTargetSide].FChars;
                            int S = (Chars != null ? Chars.Length : 0) - 1;
                            int I = 0;
                            if (S >= I) {
                                S++;
                                do {
                                    if (FBattle.FSides[FTargetSide].FChars[I].CurrentHP > 0) {ApplyToTarget(ref StackFrame,this,I,Spell.Power,Spell.Offensive);}
                                    I++;
                                } while (I != S);
                            }
                        }
                        else {ApplyToTarget(ref StackFrame,this,FTarget,Spell.Power,Spell.Offensive);}

                    }
                    break;
                case 3:
                    // Focus restores a tenth of the actor's own FMaxSP to the side pool, capped at
                    // the side's FMaxSP. Example: FMaxSP 45 gives 4, and side SP 98 of 100 becomes
                    // min(102, 100) = 100, while the text still shows "+4".
                    long Amt = (long)System.Math.Truncate(StackFrame.SourceChar.FMaxSP / 10d);
                    string AmtStr = System.Convert.ToString(Amt);
                    AddFloatingText(ref StackFrame,this,FTargetSide,FTarget,"+" + AmtStr, 0xFF00FF00);
                    long Sum = FBattle.FSides[FSourceSide].FSP + (long)System.Math.Truncate(StackFrame.SourceChar.FMaxSP / 10d);
                    long Max = FBattle.FSides[FSourceSide].FMaxSP;
                    long Min_Sum_ = System.Math.Min(Sum, Max);

                    FBattle.FSides[FSourceSide].FSP = (int)Min_Sum_;
                    break;
                case 4:
                    // Defend replaces FDefence rather than adding to it: element 5 at 7 sets
                    // defence to 14.
                    int M = (SylphBattle.Units.SylphBattle.GetElement(StackFrame.SourceChar,5) * 2);
                    string MStr = System.Convert.ToString(M);
                    AddFloatingText(ref StackFrame,this,FTargetSide,FTarget,"+" + MStr, 4294901760);
                    StackFrame.SourceChar.FDefence = (SylphBattle.Units.SylphBattle.GetElement(StackFrame.SourceChar,5) * 2);
                    break;
                case 5:
                    // The attack power is twice the actor's element value for action type 5, and
                    // ApplyToTarget compares the same element on both characters.
                    ApplyToTarget(ref StackFrame,this,FTarget,(SylphBattle.Units.SylphBattle.GetElement(StackFrame.SourceChar,FActionType) * 2),true);
                    break;
            }
        }
        public TActionProcess(TSylphBattle B, TCallback UpdateStatus) {
            FBattle = B;
            FDone = false;
            FUpdateStatus = UpdateStatus;
        }

        public void CalcInitiative () {
            TSylphSpell Spell;
            switch (FActionType) {
                case 0:
                case 1:
                case 2:
                    Spell = FBattle.GetSpell(FActionType,FAction);
                    FInitiative = Spell.Initiative;
                    break;
                case 3:
                case 4:
                case 5:
                    // Spells take their own Initiative value; focus, defend and attack all start
                    // at 3.
                    FInitiative = 3;
                    break;
            }

            // Random() gives a value in [0,1), so TempInt is 0–9: 30% lowers initiative by 1, 30%
            // raises it, and 40% leaves it unchanged.
            int TempInt = (int)System.Math.Truncate(Borland.Delphi.Units.System.Random() * 10d);
            switch (TempInt) {
                case 0:
                case 1:
                case 2:
                    FInitiative--;
                    break;
                case 7:
                case 8:
                case 9:
                    FInitiative++;
                    break;
            }
        }

        public bool Process () {
            ProcessFrame StackFrame = default(ProcessFrame);
            if (!FDone) {
                FDone = true;
                StackFrame.SourceChar = FBattle.FSides[FSourceSide].FChars[FSource];

                // A dead actor's action becomes type 6, which matches no case, so only the empty
                // Pre and Post composites are created.
                if (StackFrame.SourceChar.CurrentHP <= 0) {FActionType = 6;}

                StackFrame.Pre = new TCompositeProcess();
                StackFrame.Post = new TCompositeProcess();

                switch (FActionType) {
                    case 0:
                    case 1:
                    case 2:
                        TSylphSpell Spell;

                        Spell = FBattle.GetSpell(FActionType,FAction);
                        StackFrame.Comp = new TCompositeProcess();
                        StackFrame.Comp.Add(new TBattleText(FBattle.Font,StackFrame.SourceChar.FName + " casts " + Spell.Name, -400, 320, 0.8F, 2000, uint.MaxValue << 24, false));
                        long Cost = FBattle.SpellCost(StackFrame.SourceChar,FActionType,FAction);

                        // The cast text is queued even without enough SP; the warning is just
                        // added below it.
                        if (Cost > FBattle.FSides[FSourceSide].FSP) {
                            StackFrame.Comp.Add(new TBattleText(FBattle.Font, "Not enough YP!", -400, 290, 0.8F, 2000, uint.MaxValue << 24, false));
                        }
                        else {
                            if (Spell.Audio != "") {
                                StackFrame.Comp.Add(new TBattleSound(Spell.Audio,FBattle));
                            }

                            // Effects are applied before AddHitEffects runs, so shield effects see
                            // the shield as it is after the hit; a shield that breaks fully
                            // produces no shield toggles.
                            ApplyNow(this);

                            if (Spell.MultiTarget) {
                                TBattleCharacter[] Chars = FBattle.FSides[FTargetSide].FChars;
                                int S = (Chars != null ? Chars.Length : 0) - 1;
                                int I = 0;
                                if (S >= I) {
                                    S++;
                                    do {
                                        if (Spell.Offensive) {AddHitEffects(this,ref StackFrame,FTargetSide,I);}
                                        I++;
                                    } while (I != S);
                                }
                            }
                            else if (Spell.Offensive) {AddHitEffects(this,ref StackFrame,FTargetSide,FTarget);}
                        }

                        // Post and Pre are submitted only when they are non-empty, and Comp always
                        // is; the submission order is Post, then Comp, then Pre.
                        if (StackFrame.Post.IsValid()) {FBattle.Process(StackFrame.Post);}
                        FBattle.Process(StackFrame.Comp);
                        if (StackFrame.Pre.IsValid()) {FBattle.Process(StackFrame.Pre);}
                        break;
                    case 3:
                        ApplyNow(this);
                        FBattle.Process(new TBattleText(FBattle.Font,StackFrame.SourceChar.FName + " is focussing", -400, 320, 0.8F, 2000, uint.MaxValue << 24, false));
                        break;
                    case 4:
                        ApplyNow(this);
                        FBattle.Process(new TBattleText(FBattle.Font,StackFrame.SourceChar.FName + " is defending", -400, 320, 0.8F, 2000, uint.MaxValue << 24, false));
                        break;
                    case 5:
                        ApplyNow(this);
                        StackFrame.Comp = new TCompositeProcess();
                        StackFrame.Comp.Add(new TBattleText(FBattle.Font,StackFrame.SourceChar.FName + " is attacking", -400, 320, 0.8F, 2000, uint.MaxValue << 24, false));
                        StackFrame.Comp.Add(new TBattleSound(StackFrame.SourceChar.AttackSound + ".mp3",FBattle));
                        AddHitEffects(this,ref StackFrame,FTargetSide,FTarget);

                        if (StackFrame.Post.IsValid()) {FBattle.Process(StackFrame.Post);}
                        FBattle.Process(StackFrame.Comp);
                        if (StackFrame.Pre.IsValid()) {FBattle.Process(StackFrame.Pre);}
                        break;
                }
            }
            // Always false: all visible work has been handed to FBattle as separate processes, so
            // the action finishes after one call.
            return false;
        }

        public void Activate (ISylphScene Scene) {
        }

        public void Deactivate (ISylphScene Scene) {
        }

        /// <summary>
        /// Places the text at the head position of the given character and adds it to the apply
        /// composite.
        /// </summary>
        private static void AddFloatingText(ref ApplyFrame StackFrame, TActionProcess Self, int Side, int Target, string S, uint Colour) {TBattleCharacter _Char = Self.FBattle.FSides[Side].FChars[Target]; StackFrame.Composite.Add(new TBattleFloatingText(Self.FBattle.Font,S,_Char.CalcHead().X,_Char.CalcHead().Y,(float).9,2000,Colour, false));}

        /// <summary>
        /// A spell or attack on a living target scales Power by M = max((MyVal - OppVal)/10 + 1, 0)
        /// plus a random value in [-0.1, 0.1). The shield absorbs first, scaled ×1.5 or ×0.75 by
        /// RPS, then defence is subtracted and HP is floored at 0. Example: 30 vs 20 with +0.05
        /// gives M = 2.05, so Power 40 becomes 82. A shield of 50 with RPS 1 absorbs 75, leaving 7,
        /// and defence 4 leaves 3 damage. A non-offensive spell overwrites the target's shield.
        /// </summary>
        private static void ApplyToTarget(ref ApplyFrame StackFrame, TActionProcess Self, int Target, int Power, bool Offensive) {TBattleCharacter Opp = Self.FBattle.FSides[Self.FTargetSide].FChars[Target]; float MyVal = SylphBattle.Units.SylphBattle.GetElement(StackFrame.SourceChar,Self.FActionType); float OppVal = SylphBattle.Units.SylphBattle.GetElement(Opp,Self.FActionType); if (Offensive) {if (Opp.CurrentHP <= 0) {return;} float M = (float)((MyVal - OppVal) / 10d); M = (float)System.Math.Max(M + 1d,0d); M = (float)(M + (Borland.Delphi.Units.System.Random()/5d - 0.1)); Power = (int)System.Math.Truncate((double)Power * M); float d1 = (float)Power; float V = (float)Opp.FShieldPower; if (V > 0) {float S = V; switch (SylphBattle.Units.SylphBattle.RPS(Self.FActionType,Opp.FShieldElement)) {case 1: S = (float)(S * 1.5); break; case -1: S = (float)(S * 0.75); break;} if (S < d1) {Opp.FShieldPower = 0; d1 = (float)(d1 - S);} else {Opp.FShieldPower = Opp.FShieldPower - Opp.FShieldPower * (d1 / S); d1 = 0;}} d1 = (float)((double)d1 - Opp.FDefence); if (d1 > 0) {long Power_ = (long)System.Math.Truncate(d1); string PowerStr = System.Convert.ToString(Power_); AddFloatingText(ref StackFrame,Self,Self.FTargetSide,Target,"-" + PowerStr, 0xFF0000FF); long HP = Opp.FCurrentHP - (long)System.Math.Truncate(d1); long MaxHP = System.Math.Max(HP, 0L); Opp.FCurrentHP = (int)MaxHP; StackFrame.Composite.Add(new TBattleCallback(Self.FUpdateStatus));}} else {Opp.FShieldElement = Self.FActionType; Opp.FShieldPower = Power; long Power_ = Power; string PowerStr = System.Convert.ToString(Power_); AddFloatingText(ref StackFrame,Self,Self.FTargetSide,Target,PowerStr, uint.MaxValue << 24);} if (Opp.CurrentHP <= 0) { StackFrame.Composite.Add(new TImageFader(Opp.Image,1,0,1000)); } }

        /// <summary>
        /// A character with an active shield gets a shield-on toggle in Pre, a defend sound chosen
        /// by the shield element in Comp, and a shield-off toggle in Post.
        /// </summary>
        private static void AddShieldEffects(ref ProcessFrame StackFrame, TActionProcess Self, int Side, int Target) {TBattleCharacter _Char = Self.FBattle.FSides[Side].FChars[Target]; if (_Char.FShieldPower > 0) { StackFrame.Pre.Add(new TShieldToggle(_Char,true)); StackFrame.Comp.Add(new TBattleSound(SylphBattle.Units.SylphBattle.SPELL_CAT[_Char.FShieldElement] + "_defend.mp3",Self.FBattle)); StackFrame.Post.Add(new TShieldToggle(_Char,false));} }

        /// <summary>
        /// Adds shield effects and the animation for the action type at the target's middle point;
        /// focus and defend add nothing.
        /// </summary>
        private static void AddHitEffects(TActionProcess Self, ref ProcessFrame StackFrame, int Side, int Target) {AddShieldEffects(ref StackFrame,Self,Side,Target); TBattleCharacter _Char = Self.FBattle.FSides[Side].FChars[Target];
            TVertex CenterX = _Char.CalcMid();

            // Gives 1 for side 0 and -1 for side 1, which mirrors the animation rectangles
            // horizontally.
            int SideTimesTwo_Add1 = Side * -2 + 1;

            string AnimName;
            TBattleAnimation AnimSprite;

            switch (Self.FActionType) {
                case 0:
                case 1:
                    if (Self.FActionType == 0) {
                        // Category 0 animations scale with the spell index: 8 and up is strong,
                        // 4–7 is normal and 0–3 is weak.
                        if (Self.FAction >= 8) {AnimName = "em-strong";}
                        else if (Self.FAction > 3) {AnimName = "em";}
                        else {AnimName = "em-weak";}
                    }
                    else {
                        if (Self.FAction > 3) {AnimName = "force-heavy";}
                        else {AnimName = "force-light";}

                        // From index 6 one gravity disc is added, and from index 8 a second,
                        // shorter one.
                        if (Self.FAction >= 6) {StackFrame.Comp.Add(new TGravDisc(2000, true,_Char));}
                        if (Self.FAction >= 8) {StackFrame.Comp.Add(new TGravDisc(1000, true,_Char));}
                    }

                    AnimSprite = new TBattleAnimation(SysUtils.Format("battle\\%s.xml",new object[] { AnimName }),2000);
                    // The rectangle starts 50 behind the target's centre and reaches 600 past it
                    // in the facing direction, spans from Y+200 to Y-100, and is drawn slightly in
                    // front at Z+0.03.
                    AnimSprite.SetRect(Types.Rect((int)System.Math.Truncate((double)CenterX.X - (50 * SideTimesTwo_Add1)), (int)System.Math.Truncate(CenterX.Y + 200d), (int)System.Math.Truncate((double)CenterX.X + (600 * SideTimesTwo_Add1)), (int)System.Math.Truncate(CenterX.Y - 100d)), (float)(CenterX.Z + 0.03));
                    StackFrame.Comp.Add(AnimSprite);
                    break;
                case 2:
                    // A multiplicative cylinder centred on the target, just in front of it at
                    // Z+0.01.
                    TCylinder BoomDisc = new TCylinder(20, 100, 100, (float)(CenterX.Z + 0.01), SylphTexture.Units.SylphTexture.Get("battle\\gravity-attack-inner"));
                    BoomDisc.BlendType = TBlendType.btMultiplicative;
                    BoomDisc.X = CenterX.X;
                    BoomDisc.Y = CenterX.Y;
                    StackFrame.Comp.Add(new TBattleRenderer(BoomDisc,2000));
                    if (Self.FAction >= 6) {StackFrame.Comp.Add(new TGravDisc(2000, false,_Char));}
                    break;
                case 5:
                    // An empty AttackGraphic skips the animation, but the attack sound and shield
                    // effects are still queued.
                    if (StackFrame.SourceChar.AttackGraphic != "") {
                        AnimSprite = new TBattleAnimation(SysUtils.Format("battle\\%s.xml",new object[] { StackFrame.SourceChar.AttackGraphic }),1500);
                        AnimSprite.SetRect(Types.Rect((int)System.Math.Truncate((double)CenterX.X - (100 * SideTimesTwo_Add1)), (int)System.Math.Truncate(CenterX.Y + 200d), (int)System.Math.Truncate((double)CenterX.X + (100 * SideTimesTwo_Add1)), (int)System.Math.Truncate(CenterX.Y - 200d)), (float)(CenterX.Z + 0.03));
                        StackFrame.Comp.Add(AnimSprite);
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies the action into a new composite and submits it to the battle at once, before any
        /// of the visuals built by Process.
        /// </summary>
        private static void ApplyNow(TActionProcess Self) {TCompositeProcess Composite = new TCompositeProcess(); Self.FApplyAction(Composite); Self.FBattle.Process(Composite); }
    }
}
