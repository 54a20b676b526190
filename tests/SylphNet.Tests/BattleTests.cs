/*
 * Tests the battle engine, with each battle started through TInterpreter.FDoBattle from combatant
 * stats stored in the script variables. The engine clock SSys is shared and moved by hand, 50 ms a
 * frame, so the class sits in the "Clock" collection, which does not run in parallel. The tests
 * act on the battle's process stack FProcess, whose first entry is the battle manager and whose
 * last entry is the process on top. They feed it key events, or build TActionProcess objects by
 * hand, then check HP, SP, results and the order of actions.
 */
using System;
using System.IO;
using Borland.Vcl;
using SylphBattle;
using SylphGLUtil;
using SylphScene;
using SylphTypes;
using Xunit;
using Sys = SylphSys.Units.SylphSys;
using TFont = SylphGLUtil.TFont;

namespace SylphNet.Tests
{
	/// <summary>Battle tests move the engine's clock by hand, so they run alone.</summary>
	[CollectionDefinition("Clock", DisableParallelization = true)]
	public class ClockCollection
	{
	}

	/// <summary>Battles set up as TInterpreter.FDoBattle sets them up, fed input and rendered frame by frame.</summary>
	[Collection("Clock")]
	public class BattleTests
	{
		/// <summary>
		/// One font is created on first use and shared by every interpreter these tests make.
		/// </summary>
		private static TFont FFont;

		/// <summary>An interpreter to start battles in, all on one font.</summary>
		private static TInterpreter Interpreter()
		{
			if (FFont == null) FFont = new TFont("Verdana", 24, 30, 30, false, 32);
			return new TInterpreter(FFont);
		}

		/// <summary>A battle as the BATTLE line starts one: combatants from the script's variables, through FDoBattle.</summary>
		private static TSylphBattle Battle(int EnemyHP, int EnemyLevel, string Template = "", string Foes = "Miyako,Chikako")
		{
			TInterpreter I = Interpreter();
			foreach (string Name in new[] { "Hikari", "Sachiko", "Miyako", "Chikako" })
			{
				// Miyako and Chikako are the foes and take EnemyHP and EnemyLevel; the players
				// Hikari and Sachiko get HP 100 and level 10 in every power.
				bool Enemy = Name == "Miyako" || Name == "Chikako";
				I.Variables.set_Values(Name + "_SP", "30");
				I.Variables.set_Values(Name + "_HP", (Enemy ? EnemyHP : 100).ToString());
				foreach (string Power in new[] { "_Force", "_EM", "_Gravity" })
					I.Variables.set_Values(Name + Power, (Enemy ? EnemyLevel : 10).ToString());
				I.Variables.set_Values(Name + "_Attack", "5");
				I.Variables.set_Values(Name + "_Defence", "2");
				I.FVariablesS.set_Values(Name + "_Attacksound", "battle\\attack");
				I.FVariablesS.set_Values(Name + "_Attackgraphic", "force-light");
			}
			// The clock is ticked once before the battle starts; after that, only Frame moves it.
			Sys.SSys.Tick();
			I.FDoBattle("battle-sports-field", "Hikari,Sachiko", Foes, Template, 0);
			return (TSylphBattle)I.FBattle;
		}

		/// <summary>One frame, 50 ms after the last.</summary>
		private static void Frame(TSylphBattle B)
		{
			// Frame sets the period and the last time by hand, so each Render sees exactly 50 ms
			// pass whatever the real time.
			Sys.SSys.FPeriod = 50;
			Sys.SSys.FLast += 50;
			B.Render();
		}

		private static object Top(TSylphBattle B)
		{
			return B.FProcess[B.FProcess.Count - 1];
		}

		[Fact]
		public void BattleIsLostWhenThePlayersAreDown()
		{
			TSylphBattle B = Battle(40, 1);
			Frame(B);
			// With every player at 0 HP and all but the manager removed, the next frame has
			// nothing left to play out and decides the result: 2, a loss.
			foreach (TBattleCharacter C in B.FSides[0].FChars) C.CurrentHP = 0;
			while (B.FProcess.Count > 1) B.FProcess.Delete(B.FProcess.Count - 1);
			Frame(B);
			Assert.Equal(2, B.Result);
			Assert.Equal(0f, B.Percentage);
		}

		[Fact]
		public void SpellDamageScalesWithLevelsAndShieldsAndDefenceAbsorbIt()
		{
			TSylphBattle B = Battle(100, 10);
			Frame(B);
			TBattleSide Side = B.FSides[0];
			// Each player has SP 30, so a tenth of each is 3 + 3 = 6.
			Assert.Equal(6, Side.FSP);  // a tenth of each MaxSP
			Side.FChars[0].LevelElec = 1;
			Assert.Equal(5, B.SpellCost(Side.FChars[0], 0, 1));  // Lance: 5 YP at level 1, 2 at level 10
			TBattleCharacter Foe = B.FSides[1].FChars[0];
			// The loop runs twice, with no shield (0) and with a shield of 10.
			for (int Shield = 0; Shield <= 10; Shield += 10)
			{
				Foe.CurrentHP = 100;
				Foe.FShieldPower = Shield;
				Foe.FShieldElement = 0;
				Side.FSP = 6;
				TActionProcess A = new TActionProcess(B, null);
				A.FSourceSide = 0; A.FSource = 0; A.FActionType = 0; A.FAction = 1; A.FTargetSide = 1; A.FTarget = 0;
				Side.FChars[0].LevelElec = 1;
				Assert.False(A.Process());
				// 6 - 5 = 1: the level-1 cost was spent even though no damage got through.
				Assert.Equal(1, Side.FSP);
				// power 15 x (1 + (1 - 10) / 10 +- 10 %) = 1 or 2, all absorbed by defence 2
				Assert.Equal(100, Foe.CurrentHP);
				Side.FChars[0].LevelElec = 10;
				Foe.FShieldPower = Shield;
				Side.FSP = 6;
				A = new TActionProcess(B, null);
				A.FSourceSide = 0; A.FSource = 0; A.FActionType = 0; A.FAction = 1; A.FTargetSide = 1; A.FTarget = 0;
				A.Process();
				// At level 10 the Lance costs 2, so 6 - 2 = 4.
				Assert.Equal(4, Side.FSP);
				// 15 x (1 +- 10 %) = 13..16, less the shield, less defence 2
				Assert.InRange(100 - Foe.CurrentHP, 11 - Shield, 14 - Shield);
				Assert.Equal(0f, Foe.FShieldPower);
			}
		}

		[Fact]
		public void DefendLastsUntilTheNextTurn()
		{
			TSylphBattle B = Battle(100, 10);
			Frame(B);
			TBattleCharacter C = B.FSides[0].FChars[1];
			TActionProcess A = new TActionProcess(B, null);
			A.FSourceSide = 0; A.FSource = 1; A.FActionType = 4;
			A.Process();
			// While the character defends, defence is 20 rather than its base 2; Reset starts the
			// side's next turn and brings it back to 2.
			Assert.Equal(20, C.FDefence);
			B.FSides[0].Reset();
			Assert.Equal(2, C.FDefence);
			Assert.Equal(12, B.FSides[0].FSP);
		}

		[Fact]
		public void ActionsRunHighestInitiativeFirstAndTheAIFollowsItsWeights()
		{
			// The "-test" template makes FDoBattle read these AI files, which weight
			// Electromagnetism only; they are read as the battle starts, so they can be deleted
			// right after.
			Directory.CreateDirectory("ai");
			File.WriteAllText("ai/Miyako-test.txt", "Electromagnetism=1\nForce=0\nGravity=0\nFocus=0\nDefend=0\nAttack=0\n");
			File.WriteAllText("ai/Chikako-test.txt", "Electromagnetism=1\nForce=0\nGravity=0\nFocus=0\nDefend=0\nAttack=0\n");
			TSylphBattle B = Battle(100, 10, "-test");
			File.Delete("ai/Miyako-test.txt");
			File.Delete("ai/Chikako-test.txt");
			Frame(B);
			TBattleManager M = (TBattleManager)B.FProcess[0];
			TBattleActionSelector S = M.FSelector;
			S.FSelections[0] = 2; S.FSelections[1] = 8;  // Gravity Ultimate, initiative 9
			S.FSelections[3] = 3;  // Focus, initiative 3
			S.FAction = TBattleAction.baDone;
			B.FSides[1].FSP = 1;  // a Shield for Miyako, nothing left for Chikako
			while (B.FProcess.Count > 1) B.FProcess.Delete(B.FProcess.Count - 1);
			M.Process();
			// Five processes: the manager, then one action for each of the four combatants.
			Assert.Equal(5, B.FProcess.Count);
			// Initiative never falls from index 1 upward, so the top, which runs first, has the
			// highest: here the Gravity Ultimate, action 8.
			for (int I = 2; I < B.FProcess.Count; I++)
				Assert.True(((TActionProcess)B.FProcess[I]).FInitiative >= ((TActionProcess)B.FProcess[I - 1]).FInitiative);
			Assert.Equal(8, ((TActionProcess)Top(B)).FAction);
			foreach (object O in B.FProcess)
			{
				TActionProcess A = O as TActionProcess;
				if (A == null || A.FSourceSide != 1) continue;
				// Miyako (source 0) spends the side's single SP on Electromagnetism spell 0 aimed
				// at her own side 1. Chikako, with no SP left, falls back to action type 5, the
				// Attack, against the players.
				if (A.FSource == 0)
				{
					Assert.Equal(0, A.FActionType);
					Assert.Equal(0, A.FAction);
					Assert.Equal(1, A.FTargetSide);
				}
				else
				{
					Assert.Equal(5, A.FActionType);
					Assert.Equal(0, A.FTargetSide);
				}
			}
		}

		[Fact]
		public void TheCursorStaysOnASideWithFewerCombatants()
		{
			TSylphBattle B = Battle(100, 10, "", "Miyako");
			Frame(B);
			// Key 40 is the down arrow: five presses move the menu to its sixth entry, Attack,
			// which Enter (13) then picks.
			for (int K = 0; K < 5; K++) B.Input(TInputEvent.ieKeyUp, 40);
			B.Input(TInputEvent.ieKeypress, 13);  // Attack
			Frame(B);
			TTargetSelector T = (TTargetSelector)Top(B);
			// Left (37), down (40), right (39): the cursor goes to the other side and back; with a
			// single foe it must land on target 0 of side 1.
			foreach (uint Key in new uint[] { 37, 40, 39 }) B.Input(TInputEvent.ieKeyUp, Key);  // Sachiko, then back to the foes
			Frame(B);
			Assert.Equal(new[] { 1, 0 }, new[] { T.FSide, T.FTarget });
		}

		[Fact]
		public void AFailingBattleProcessRaisesESylphBattle()
		{
			TSylphBattle B = Battle(100, 10);
			Frame(B);
			B.FSides[0].FChars[0].AttackGraphic = "no-such-animation";
			TActionProcess A = new TActionProcess(B, null);
			// Action type 5 is the Attack, which plays the source's AttackGraphic, here a file
			// that does not exist.
			A.FSourceSide = 0; A.FSource = 0; A.FActionType = 5; A.FTargetSide = 1; A.FTarget = 0;
			B.Process(A);
			// The failure comes from the next Render, not from Process, and the message names both
			// the process class and the animation.
			ESylphBattle E = Assert.Throws<ESylphBattle>(() => Frame(B));
			Assert.Contains("TActionProcess", E.Message);
			Assert.Contains("no-such-animation", E.Message);
		}

		[Fact]
		public void PracticeBattleOfTestPlaysToItsEndAndTheScriptGoesOn()
		{
			TInterpreter I = Interpreter();
			Sys.SSys.Tick();
			TSylphBattle B = new TSylphBattle(I, I.FAudio, I.FWhiteFont);
			B.Test();
			I.FBattle = B;
			I.Pause();
			foreach (TBattleCharacter C in B.FSides[0].FChars) C.CurrentHP = 10;
			// the players attack round after round (Attack is the sixth entry), which Test's stats let defence
			// absorb, until the foes, choosing without AI data, bring them down
			for (int F = 0; F < 100000 && B.Result == 0; F++)
			{
				object P = Top(B);
				if (P is TBattleMenu)
					for (int K = 0; K < 5; K++) B.Input(TInputEvent.ieKeyUp, 40);
				if (P is TBattleMenu || P is TTargetSelector)
					B.Input(TInputEvent.ieKeypress, 13);
				Frame(B);
			}
			// One interpreter Render after the loss clears FBattle, stores Result "2" and starts
			// the paused script again.
			I.Render();
			Assert.Null(I.FBattle);
			Assert.Equal("2", I.Variables.get_Values("Result"));
			Assert.True(I.FScriptActive);
		}

		[Fact]
		public void AnimationLoopsFromItsLoopStartFrame()
		{
			TBattleAnimation A = new TBattleAnimation("battle\\em.xml", 2000);
			Assert.Equal(0, A.FFrameAt(50).ImageRotate);
			Assert.Equal("battle\\em-2", A.FFrameAt(150).ImageFile);
			Assert.Equal(180, A.FFrameAt(250).ImageRotate);
			Assert.Equal("battle\\em-2", A.FFrameAt(350).ImageFile);
			// 1050 ms is past the first run through the frames and gives the rotation seen at 250
			// ms, so the loop restarts at its loop-start frame, not at frame 0.
			Assert.Equal(180, A.FFrameAt(1050).ImageRotate);
		}
	}
}
