/*
 * Drives the script interpreter end to end with the scripts named in each test. Start builds an
 * interpreter around one shared font, loads a script and renders one frame so the script runs to
 * its first wait. RunUntil then renders frames and feeds input until a condition holds. The tests
 * read the results back through the interpreter's variables, scene elements and layer save data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Borland.Vcl;
using SylphBattle;
using SylphScene;
using SylphScript;
using SylphTypes;
using Xunit;
using TFont = SylphGLUtil.TFont;

namespace SylphNet.Tests
{
	/// <summary>The script interpreter created as the program creates it, running the scripts in data/script, fed input.</summary>
	[Collection("Clock")]
	public class InterpreterTests
	{
		/// <summary>
		/// Created on first use and shared by every test in the class, including the one that
		/// builds its interpreter without Start.
		/// </summary>
		private static TFont FFont;

		private static TInterpreter Start(string Script)
		{
			if (FFont == null) FFont = new TFont("Verdana", 18, 20, 25, true, 32);
			// The config value below is set after construction and before Load, so the script runs
			// with it from its first frame.
			TInterpreter Result = new TInterpreter(FFont);
			Result.Config.set_Values("TextSpeed", "1");
			Result.Load(Script);
			// Start returns after this one frame, so a script that stops for input is already
			// waiting when the test first looks at it.
			Result.Render();
			return Result;
		}

		/// <summary>Renders frames until Done holds or the time is up; input comes from Feed each frame.</summary>
		private static void RunUntil(TInterpreter I, Func<bool> Done, Action Feed = null, int Seconds = 20)
		{
			// Missing the deadline is not silent: the assertion after the loop fails when Done is
			// still false.
			DateTime Stop = DateTime.Now.AddSeconds(Seconds);
			while (!Done() && DateTime.Now < Stop)
			{
				// Feed runs before each frame, so input sent here is handled by the Render that
				// follows.
				if (Feed != null) Feed();
				Thread.Sleep(2);
				I.Render();
			}
			Assert.True(Done());
		}

		private static bool Waiting(TInterpreter I)
		{
			// Checks for the input waiter's metaclass, so any instance of that class in the scene
			// counts.
			return I.FScene.Contains(TInputWaiter.TInputWaiterClass.Instance);
		}

		private static string Var(TInterpreter I, string Name)
		{
			// A variable the script never set reads as "", which several tests compare against.
			return I.Variables.get_Values(Name);
		}

		[Fact]
		public void SpeechPausesInAnInputWaiterUntilEnter()
		{
			TInterpreter I = Start("t_speech");
			Assert.True(Waiting(I));
			Assert.False(I.FScriptActive);
			Assert.Equal("", Var(I, "after"));
			// Enter is sent every frame until the waiter leaves the scene. The script only sets
			// "after" on the next frame, which is why Render is called once more before the check.
			RunUntil(I, () => !Waiting(I), () => I.Input(TInputEvent.ieKeypress, 13));
			I.Render();
			Assert.Equal("1", Var(I, "after"));
		}

		[Fact]
		public void ChoiceSetsChoiceToThePickedAnswer()
		{
			TInterpreter I = Start("t_choice");
			TChoiceWaiter W = null;
			// The waiter is taken from the scene once, before the run, and is then polled for
			// FChoiceWaiting.
			foreach (object O in I.FScene.FElements)
				if (O is TChoiceWaiter) W = (TChoiceWaiter)O;
			RunUntil(I, () => W.FChoiceWaiting, () => I.Input(TInputEvent.ieKeypress, 13));
			// Moves the selection down one answer, so Enter picks the second answer and Choice
			// becomes "1".
			I.Input(TInputEvent.ieKeyUp, 40);
			I.Input(TInputEvent.ieKeypress, 13);
			I.Render();
			Assert.Equal("1", Var(I, "Choice"));
			Assert.Equal("11", Var(I, "picked"));
		}

		[Fact]
		public void FlowCommandsFollowTheScript()
		{
			TInterpreter I = Start("t_flow");
			for (int N = 0; N < 4; N++) I.Render();  // a return from CALL goes on in the next frame
			Assert.Equal("2", Var(I, "b"));
			Assert.Equal("", Var(I, "c"));
			Assert.Equal("", Var(I, "d"));
			Assert.Equal("5", Var(I, "ret"));  // #ONCE_ONLY: the second CALL returns at once
			Assert.Equal("", Var(I, "never"));
			Assert.Equal("6", Var(I, "e"));  // back in t_flow after each CALL
			Assert.Equal("", Var(I, "f"));  // IF … RETURN
			// A fresh interpreter: one frame of t_scene is enough for it to switch to t_end, and
			// the stored script name carries the .txt extension.
			I = Start("t_scene");
			I.Render();
			Assert.Equal("1", Var(I, "ended"));
			Assert.Equal("t_end.txt", I.FScriptName);
		}

		[Fact]
		public void SceneCommandsReachTheirElements()
		{
			TInterpreter I = Start("t_elements");
			HashSet<Type> Seen = new HashSet<Type>();
			// Elements such as transitions and sleep waiters come and go, so the types in the
			// scene are collected on every frame rather than only at the end.
			RunUntil(I, () => Var(I, "done") == "1", () => { foreach (object O in I.FScene.FElements) Seen.Add(O.GetType()); });
			Assert.Equal("back\\school", I.FBack.Texture.Name);
			Assert.Contains("Hikari", I.FChars.SaveData());
			Assert.DoesNotContain("Sachiko", I.FChars.SaveData());
			Assert.Contains("sprite\\star", I.FSprites.SaveData());
			Assert.Equal("music\\theme.wav", I.FAudio.SaveData());
			Assert.Equal("The end", I.FScroll.FText[0]);
			Assert.Contains(typeof(SylphTransition.TFadeInTransition), Seen);
			Assert.Contains(typeof(TSleepWaiter), Seen);
		}

		[Fact]
		public void LoadGameRestoresWhatSaveGameWrote()
		{
			// The game is saved while the script waits for input, so the saved position is the
			// line it stopped on.
			TInterpreter I = Start("t_save");
			Assert.True(Waiting(I));
			string File = Path.Combine(Path.GetTempPath(), "sylph-test.sav");
			I.SaveGame(File);
			TInterpreter J = new TInterpreter(FFont);
			// J was never given a script; everything asserted below comes from the file. The file
			// is deleted before the checks because its contents are already loaded.
			J.LoadGame(File);
			System.IO.File.Delete(File);
			Assert.Equal("5", Var(J, "x"));
			Assert.Equal("back\\school", J.FBack.Texture.Name);
			Assert.Contains("Hikari", J.FChars.SaveData());
			Assert.Equal("t_save.txt", J.FScriptName);
			Assert.Equal(":here", J.FScript[J.FScriptPos]);
		}

		[Fact]
		public void PersistentVariablesSurviveANewInterpreter()
		{
			TInterpreter I = Start("t_export");
			// The data is written to "persist" and "config" in the working directory. The new
			// interpreter reads it back when it starts, and both files are removed afterwards.
			I.SavePersistant();
			try
			{
				TInterpreter J = Start("t_import");
				Assert.Equal("7", Var(J, "p1"));
				Assert.Equal("8", Var(J, "p2"));
			}
			finally
			{
				File.Delete("persist");
				File.Delete("config");
			}
		}

		[Fact]
		public void BattleLineRunsABattleAndTheScriptGoesOnWithItsResult()
		{
			TInterpreter I = Start("t_battle");
			TSylphBattle B = (TSylphBattle)I.FBattle;
			object Shown = null;
			RunUntil(I, () => Var(I, "after") != "", () =>
			{
				// The battle's current step is the last entry in FProcess.
				object Top = B.FProcess.Count > 0 ? B.FProcess[B.FProcess.Count - 1] : null;
				// Input is sent only when the same step is on top for a second frame, so a menu or
				// cursor is drawn before it is answered. In the packed value the low 16 bits hold
				// -300 in two's complement and the high 16 bits hold 180.
				if (Top != Shown)
					Shown = Top;  // input once the menu or cursor has been drawn
				else if (Top is TBattleMenu)
					I.Input(TInputEvent.ieMouseClick, (180u << 16) | (unchecked((uint)-300) & 0xFFFF));  // the Attack row
				else if (Top is TTargetSelector)
					I.Input(TInputEvent.ieKeypress, 13);
			}, 60);
			// When the battle ends, FBattle is cleared and the script resumes with its result
			// variables set.
			Assert.Null(I.FBattle);
			Assert.Equal("1", Var(I, "after"));
			Assert.Equal("0", Var(I, "Miyako_CurrentHP"));
			Assert.Equal("100", Var(I, "Percentage"));
		}

		[Fact]
		public void ScriptErrorRaisesESylphScriptAndWritesDump()
		{
			// An old dump is removed first, so the file read below must have been written by this
			// failure.
			File.Delete("dump.txt");
			// Start is not used here because its Render would raise the error outside
			// Assert.Throws.
			TInterpreter I = new TInterpreter(FFont ?? (FFont = new TFont("Verdana", 18, 20, 25, true, 32)));
			I.Load("t_error");
			ESylphScript E = Assert.Throws<ESylphScript>(() => I.Render());
			Assert.Contains("badly formed", E.Message);
			Assert.Contains("//EXCEPTION", File.ReadAllText("dump.txt"));
			File.Delete("dump.txt");
		}
	}
}
