using System;
using System.IO;
using System.Threading;
using SylphNet;
using SylphScene;
using Xunit;

namespace SylphNet.Tests
{
	/// <summary>The main form: window messages reach the interpreter running start.txt (uses the display).</summary>
	[Collection("VclDisplay")]
	public class MainFormTests
	{
		private const uint WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_CHAR = 0x102, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;

		private static void Idle(TfrmSylphMain F)
		{
			bool Done = true;
			// The sleep lets real time pass between idles, as between frames.
			Thread.Sleep(2);
			F.ApplicationIdle(F, ref Done);
		}

		[Fact]
		public void WindowInputDrivesTheStartScript()
		{
			TfrmSylphMain F = (TfrmSylphMain)TfrmSylphMain.TfrmSylphMainClass.Instance.CreateInstance(null);
			string Save = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "save.sav");
			File.Delete(Save);
			try
			{
				F.FInterpreter.Config.set_Values("TextSpeed", "1");
				TChoiceWaiter W = null;
				// The frame cap stops the loop if the choice never appears. W would then be null
				// and the lines below would fail.
				for (int N = 0; N < 3000 && (W == null || !W.FChoiceWaiting); N++)
				{
					foreach (object O in F.FInterpreter.FScene.FElements)
						if (O is TChoiceWaiter) W = (TChoiceWaiter)O;
					F.Perform(WM_CHAR, 13, 0);  // Enter: skip the typing, then go on
					Idle(F);
				}
				F.Perform(WM_KEYUP, 40, 0);  // Down
				Assert.Equal(1, W.FChoiceSelected);
				F.Perform(WM_KEYDOWN, 113, 0);  // F2 saves the game beside the program
				Assert.True(File.Exists(Save));
				// a click on the first answer (scene y 315..340), in window pixels: scene (X, Y) at ((X + 512) w / 1024, (384 - Y) h / 768)
				int MX = (-360 + 512) * F.ClientWidth / 1024, MY = (384 - 327) * F.ClientHeight / 768;
				F.Perform(WM_LBUTTONDOWN, 1, (MY << 16) | MX);
				F.Perform(WM_LBUTTONUP, 0, (MY << 16) | MX);
				Assert.Equal("0", F.FInterpreter.Variables.get_Values("Choice"));
				F.Perform(WM_KEYDOWN, 114, 0);  // F3 loads it again
				// The game saved before the click has no Choice yet.
				Assert.Equal("", F.FInterpreter.Variables.get_Values("Choice"));
				Assert.Equal("start.txt", F.FInterpreter.FScriptName);
			}
			finally
			{
				// Closing frees the interpreter and writes "persist", which is checked and removed
				// below.
				F.Close();
				File.Delete(Save);
			}
			Assert.Null(F.FInterpreter);
			Assert.True(File.Exists("persist"));
			File.Delete("persist");
			File.Delete("config");
		}
	}
}
