/*
 * Tests TCustomForm as a program meets it, on an Xvfb display with no window manager and a 1024 x
 * 768 screen. TLogForm records its events in Log, so a test can check their order. TLogFormClass
 * lets Application.CreateForm build a TLogForm from a class reference. Tests that install
 * Application handlers or set FTerminate undo these afterwards, because the application object is
 * shared.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Vcl;
using Xunit;
using Forms = Borland.Vcl.Units.Forms;
using Windows = Borland.Vcl.Units.Windows;

namespace SylphNet.Tests
{
	/// <summary>What TCustomForm offers a program, under Xvfb with no window manager (uses the display).</summary>
	[Collection("VclDisplay")]
	public class FormTests
	{
		/// <summary>A form that logs its events; Enter closes it with mrOk, 'Z' is kept from its controls.</summary>
		public class TLogForm : TForm
		{
			public readonly List<string> Log = new List<string>();

			public TLogForm(Component AOwner) : base(AOwner)
			{
				set_OnShow(S => Log.Add("Show"));
				set_OnHide(S => Log.Add("Hide"));
				set_OnActivate(S => Log.Add("Activate"));
				set_OnDeactivate(S => Log.Add("Deactivate"));
				set_OnClose((object S, ref TCloseAction A) => Log.Add("Close"));
				set_OnKeyDown((object S, ref ushort Key, TShiftState Shift) =>
				{
					Log.Add("Form " + Key);
					// Enter (13) sets ModalResult 1, mrOk, which ends ShowModal.
					if (Key == 13) ModalResult = (TModalResult)1;
					// Clearing Key keeps 'Z' from reaching the child: the KeyPreview test logs
					// "Form 90" but no "Child 90".
					if (Key == 'Z') Key = 0;
				});
			}

			public class TLogFormClass : TFormClass
			{
				public static new TLogFormClass Instance = new TLogFormClass();
				/// <summary>
				/// The class reference records the form's type and its parent class, then creates
				/// instances through CreateInstance.
				/// </summary>
				public TLogFormClass() { FInstanceTypeHandle = typeof(TLogForm).TypeHandle; FClassParent = TFormClass.Instance; }
				public override object CreateInstance(Component AOwner) { return new TLogForm(AOwner); }
			}
		}

		private static TLogForm NewForm() { return (TLogForm)TLogForm.TLogFormClass.Instance.CreateInstance(null); }

		[Fact]
		public void ClosingTheMainFormWithAChildEndsRun()
		{
			TApplication App = Forms.Application;
			object Ref = null;
			// FTerminate is cleared first so that Run does not end at once from an earlier test's
			// state.
			App.FTerminate = false;
			App.CreateForm(TLogForm.TLogFormClass.Instance, ref Ref);
			TLogForm F = (TLogForm)Ref;
			TWinControl Child = new TWinControl(F) { Parent = F };
			List<string> Errors = new List<string>();
			int Idles = 0;
			App.set_OnException((S, E) => Errors.Add(E.Message));
			// The first idle call closes the main form; a second would set FTerminate. Idles
			// ending at 1 shows that closing the main form alone ended Run.
			App.set_OnIdle((object S, ref bool Done) => { Done = false; if (Idles++ == 0) F.Close(); else App.FTerminate = true; });
			App.Run();
			App.set_OnException(null);
			App.FTerminate = false;
			Assert.Empty(Errors);
			Assert.Equal(1, Idles);
			Assert.False(F.HandleAllocated() || Child.HandleAllocated());
		}

		[Fact]
		public void AShownFormIsPlacedAndHearsShowActivationAndHide()
		{
			TLogForm F = NewForm(), G = NewForm();
			F.Position = TPosition.poScreenCenter;
			F.SetBounds(0, 0, 300, 200);
			F.Show();
			// Centred on the 1024 x 768 screen: (1024 - 300) / 2 = 362 and (768 - 200) / 2 = 284.
			Assert.Equal(new[] { 362, 284 }, new[] { F.Left, F.Top });
			G.Show();
			F.Hide();
			Assert.Equal(new[] { "Show", "Activate", "Deactivate", "Hide" }, F.Log);
			F.Free();
			G.Free();
		}

		[Fact]
		public void ShowModalRunsTheDialogUntilItsHandlerSetsModalResult()
		{
			TLogForm Main = NewForm(), Dlg = NewForm();
			List<bool> MainEnabled = new List<bool>();
			Main.Show();
			Forms.Application.FTerminate = false;
			Forms.Application.set_OnIdle((object S, ref bool Done) =>
			{
				Done = false;
				MainEnabled.Add(Windows.IsWindowEnabled(Main.Handle));
				// 0x100 is WM_KEYDOWN: each idle pass in the modal loop sends Enter to the dialog,
				// after noting whether Main is enabled.
				Dlg.Perform(0x100, 13, 0);
			});
			Assert.Equal(1, Dlg.ShowModal());
			// A single false shows that Main was disabled while the dialog ran, and that one Enter
			// was enough to close it.
			Assert.Equal(new[] { false }, MainEnabled);
			Assert.True(Windows.IsWindowEnabled(Main.Handle));
			Assert.Equal(new[] { "Show", "Activate", "Form 13", "Close", "Hide", "Deactivate" }, Dlg.Log);
			Main.Free();
			Dlg.Free();
		}

		[Fact]
		public void WithKeyPreviewTheFormHearsAChildsKeysFirst()
		{
			TLogForm F = NewForm();
			TWinControl Child = new TWinControl(F) { Parent = F };
			Child.set_OnKeyDown((object S, ref ushort Key, TShiftState Shift) => F.Log.Add("Child " + Key));
			F.KeyPreview = true;
			Child.Perform(0x100, 'A', 0);
			Child.Perform(0x100, 'Z', 0);
			// 'A' (65) reaches the form before the child; 'Z' (90) goes only to the form, because
			// the form's handler clears it.
			Assert.Equal(new[] { "Form 65", "Child 65", "Form 90" }, F.Log);
			F.Free();
		}

		[Fact]
		public void AMaximizedFormFillsTheScreenAndIsRestored()
		{
			TLogForm F = NewForm();
			F.Show();
			F.SetBounds(10, 10, 300, 200);
			F.WindowState = TWindowState.wsMaximized;
			Assert.Equal(TWindowState.wsMaximized, F.WindowState);
			// Maximized, the form takes the whole 1024 x 768 screen; setting wsNormal brings back
			// the bounds set before.
			Assert.Equal(new[] { 0, 0, 1024, 768 }, new[] { F.Left, F.Top, F.Width, F.Height });
			F.WindowState = TWindowState.wsNormal;
			Assert.Equal(new[] { 10, 10, 300, 200 }, new[] { F.Left, F.Top, F.Width, F.Height });
			F.Free();
		}

		[Fact]
		public void BorderStyleNoneTakesTheFrameOfAShownFormAway()
		{
			TLogForm F = NewForm();
			F.Show();
			Assert.NotEqual(F.Width, F.ClientWidth);
			F.AutoScroll = false;
			Assert.True(F.stored_AutoScroll());  // off is not a sizeable form's default
			F.BorderStyle = TFormBorderStyle.bsNone;
			Assert.Equal(new[] { F.Width, F.Height }, new[] { F.ClientWidth, F.ClientHeight });
			Assert.False(F.stored_AutoScroll());
			F.TransparentColorValue = TColor.clBtnFace;
			F.TransparentColor = true;
			// The transparent colour clBtnFace reaches the host form's TransparencyKey as the
			// system Control colour.
			Assert.Equal(System.Drawing.SystemColors.Control.ToArgb(), ((System.Windows.Forms.Form)Windows.Find(F.Handle).Control).TransparencyKey.ToArgb());
			F.Free();
		}
	}
}
