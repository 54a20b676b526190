using System;
using System.IO;
using Borland.Vcl;
using SylphAudio;
using SylphBattle;
using SylphGLUtil;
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
		private static TFont FFont;

		/// <summary>A combatant as TInterpreter.LoadBattleCharacter makes one from the script's variables.</summary>
		private static TBattleCharacter Character(string Name, int HP, int Level, string Template = "")
		{
			TBattleCharacter Result = new TBattleCharacter();
			Result.MaxSP = 30;
			Result.MaxHP = HP;
			Result.CurrentHP = Result.MaxHP;
			Result.LevelForce = Level;
			Result.LevelElec = Level;
			Result.LevelGrav = Level;
			Result.StdAttack = 5;
			Result.StdDefence = 2;
			Result.AttackSound = "battle\\attack";
			Result.AttackGraphic = "force-light";
			Result.Name = Name;
			Result.LoadAI(Name + Template);
			Result.Image = new TImage(SylphTexture.Units.SylphTexture.Get("battle\\" + Name + "-default"));
			return Result;
		}

		private static TSylphBattle Battle(int EnemyHP, int EnemyLevel, string Template = "")
		{
			TBattleSide Side1 = new TBattleSide();
			TBattleSide Side2 = new TBattleSide();
			Side1.Add(Character("Hikari", 100, 10));
			Side1.Add(Character("Sachiko", 100, 10));
			Side2.Add(Character("Miyako", EnemyHP, EnemyLevel, Template));
			Side2.Add(Character("Chikako", EnemyHP, EnemyLevel, Template));
			TestOwner Owner = new TestOwner();
			if (FFont == null) FFont = new TFont("Verdana", 24, 30, 30, false, 32);
			TSylphBattle Result = new TSylphBattle(Owner, new TSylphAudio(Owner), FFont);
			Result.Mode = 0;
			Sys.SSys.Tick();
			Result.Init("battle-sports-field", Side1, Side2);
			return Result;
		}

		/// <summary>One frame, 50 ms after the last.</summary>
		private static void Frame(TSylphBattle B)
		{
			Sys.SSys.FPeriod = 50;
			Sys.SSys.FLast += 50;
			B.Render();
		}

		private static object Top(TSylphBattle B)
		{
			return B.FProcess[B.FProcess.Count - 1];
		}

		private static uint Mouse(int X, int Y)
		{
			return ((uint)(ushort)Y << 16) | ((uint)X & 0xFFFF);
		}

		[Fact]
		public void BattleRunsOnMenuAndTargetInputUntilASideIsDown()
		{
			TSylphBattle B = Battle(40, 1);
			int Frames = 0;
			object Shown = null;
			while (B.Result == 0 && Frames++ < 3000)
			{
				Frame(B);
				TBattleActionSelector S = B.FProcess.Count > 1 ? B.FProcess[1] as TBattleActionSelector : null;
				if (Top(B) != Shown)  // input once the menu or cursor has been drawn
					Shown = Top(B);
				else if (Top(B) is TBattleMenu && S.FAction == TBattleAction.baP1Type)
					B.Input(TInputEvent.ieMouseClick, Mouse(-300, 180));  // the Attack row
				else if (Top(B) is TBattleMenu && S.FAction == TBattleAction.baP2Action)
				{
					B.Input(TInputEvent.ieKeyUp, 40);  // Lance
					B.Input(TInputEvent.ieKeypress, 13);
				}
				else if (Top(B) is TBattleMenu || Top(B) is TTargetSelector)
					B.Input(TInputEvent.ieKeypress, 13);  // Electromagnetism; the first living enemy
			}
			Assert.Equal(1, B.Result);
			TStringList Vars = new TStringList();
			B.SetVariables(Vars);
			Assert.Equal("1", Vars.get_Values("Result"));
			Assert.Equal("0", Vars.get_Values("Miyako_CurrentHP"));
			Assert.Equal("0", Vars.get_Values("Chikako_CurrentHP"));
			int Left = int.Parse(Vars.get_Values("Hikari_CurrentHP")) + int.Parse(Vars.get_Values("Sachiko_CurrentHP"));
			Assert.InRange(Left, 1, 200);
			Assert.Equal(Left / 2d, double.Parse(Vars.get_Values("Percentage"), System.Globalization.CultureInfo.InvariantCulture), 3);
			Assert.Equal(0u, B.FSides[1].FChars[0].Image.Colour >> 24);
		}

		[Fact]
		public void BattleIsLostWhenThePlayersAreDown()
		{
			TSylphBattle B = Battle(40, 1);
			Frame(B);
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
			Assert.Equal(6, Side.FSP);  // a tenth of each MaxSP
			Side.FChars[0].LevelElec = 1;
			Assert.Equal(5, B.SpellCost(Side.FChars[0], 0, 1));  // Lance: 5 YP at level 1, 2 at level 10
			TBattleCharacter Foe = B.FSides[1].FChars[0];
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
				Assert.Equal(1, Side.FSP);
				// power 15 x (1 + (1 - 10) / 10 +- 10 %) = 1 or 2, all absorbed by defence 2
				Assert.Equal(100, Foe.CurrentHP);
				Side.FChars[0].LevelElec = 10;
				Foe.FShieldPower = Shield;
				Side.FSP = 6;
				A = new TActionProcess(B, null);
				A.FSourceSide = 0; A.FSource = 0; A.FActionType = 0; A.FAction = 1; A.FTargetSide = 1; A.FTarget = 0;
				A.Process();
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
			Assert.Equal(20, C.FDefence);
			B.FSides[0].Reset();
			Assert.Equal(2, C.FDefence);
			Assert.Equal(12, B.FSides[0].FSP);
		}

		[Fact]
		public void ActionsRunHighestInitiativeFirstAndTheAIFollowsItsWeights()
		{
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
			Assert.Equal(5, B.FProcess.Count);
			for (int I = 2; I < B.FProcess.Count; I++)
				Assert.True(((TActionProcess)B.FProcess[I]).FInitiative >= ((TActionProcess)B.FProcess[I - 1]).FInitiative);
			Assert.Equal(8, ((TActionProcess)Top(B)).FAction);
			foreach (object O in B.FProcess)
			{
				TActionProcess A = O as TActionProcess;
				if (A == null || A.FSourceSide != 1) continue;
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
		public void AFailingBattleProcessRaisesESylphBattle()
		{
			TSylphBattle B = Battle(100, 10);
			Frame(B);
			B.FSides[0].FChars[0].AttackGraphic = "no-such-animation";
			TActionProcess A = new TActionProcess(B, null);
			A.FSourceSide = 0; A.FSource = 0; A.FActionType = 5; A.FTargetSide = 1; A.FTarget = 0;
			B.Process(A);
			ESylphBattle E = Assert.Throws<ESylphBattle>(() => Frame(B));
			Assert.Contains("TActionProcess", E.Message);
			Assert.Contains("no-such-animation", E.Message);
		}

		[Fact]
		public void AnimationLoopsFromItsLoopStartFrame()
		{
			TBattleAnimation A = new TBattleAnimation("battle\\em.xml", 2000);
			Assert.Equal(0, A.FFrameAt(50).ImageRotate);
			Assert.Equal("battle\\em-2", A.FFrameAt(150).ImageFile);
			Assert.Equal(180, A.FFrameAt(250).ImageRotate);
			Assert.Equal("battle\\em-2", A.FFrameAt(350).ImageFile);
			Assert.Equal(180, A.FFrameAt(1050).ImageRotate);
		}
	}
}
