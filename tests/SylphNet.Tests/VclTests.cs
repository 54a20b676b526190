/*
 * Checks that the VCL layer runs a form on the host. A test form records what its event handlers
 * receive. The test sends Win32 messages straight to the underlying WinForms window and watches
 * the application's idle loop and the message box that reports an exception from a handler.
 * Closing the window ends TApplication.Run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Vcl;
using Xunit;
using Forms = Borland.Vcl.Units.Forms;
using Windows = Borland.Vcl.Units.Windows;
using WinForms = System.Windows.Forms;

namespace SylphNet.Tests
{
	/// <summary>
	/// Disables parallelization so these display tests run on their own.
	/// </summary>
	[CollectionDefinition("VclDisplay", DisableParallelization = true)]
	public class VclDisplayCollection { }

	/// <summary>The project's VCL window framework on the host: TApplication, TCustomForm and the window procedure (run alone: it uses the display).</summary>
	[Collection("VclDisplay")]
	public class VclTests
	{
		/// <summary>A form as a program writes one: handlers set in its constructor, its own metaclass.</summary>
		public class TTestForm : TForm
		{
			public readonly List<string> Log = new List<string>();

			public TTestForm(Component AOwner) : base(AOwner)
			{
				// Each handler appends a line to Log. A '!' key press throws, which is what raises
				// the error box in the test.
				set_OnKeyDown((object Sender, ref ushort Key, TShiftState Shift) => { Log.Add("KeyDown " + Key); });
				set_OnKeyPress((object Sender, ref char Key) => { Log.Add("KeyPress " + Key); if (Key == '!') throw new InvalidOperationException("Bad key"); });
				set_OnMouseDown((Sender, Button, Shift, X, Y) => Log.Add("MouseDown " + Button + " " + X + "," + Y));
				set_OnPaint(Sender => { Canvas.Brush.Color = TColor.clRed; Canvas.FillRect(ClientRect); Log.Add("Paint"); });
			}

			public class TTestFormClass : TFormClass
			{
				/// <summary>
				/// The metaclass that CreateForm is given; CreateInstance builds the test form with
				/// its handlers already set.
				/// </summary>
				public static new TTestFormClass Instance = new TTestFormClass();
				public TTestFormClass() { FInstanceTypeHandle = typeof(TTestForm).TypeHandle; FClassParent = TFormClass.Instance; }
				public override object CreateInstance(Component AOwner) { return new TTestForm(AOwner); }
			}
		}

		/// <summary>What the X server would hand the window: a message given to the WinForms control's own WndProc.</summary>
		internal static void Input(WinForms.Control Control, int Msg, int WParam, int LParam)
		{
			WinForms.Message M = WinForms.Message.Create(Control.Handle, Msg, new IntPtr(WParam), new IntPtr(LParam));
			// WndProc is protected, so it is called through reflection. The message is handled at
			// once, without going through the queue.
			typeof(WinForms.Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Control, new object[] { M });
		}

		[Fact]
		public void ApplicationRunsAFormThroughItsMessages()
		{
			TApplication App = Forms.Application;
			object Ref = null;
			// The created form is returned through Ref and becomes the MainForm, since it is the
			// first form created.
			App.CreateForm(TTestForm.TTestFormClass.Instance, ref Ref);
			TTestForm F = (TTestForm)Ref;
			Assert.Same(F, App.MainForm);
			WinForms.Form Window = null;
			List<string> Boxes = new List<string>();
			WinForms.Timer Closer = new WinForms.Timer { Interval = 20 };
			// Polls every 20 ms for any open form holding a label, the box that reports the
			// handler's exception. It records the label's text and closes the box.
			Closer.Tick += (S, E) =>
			{
				foreach (WinForms.Form W in WinForms.Application.OpenForms)
					foreach (WinForms.Control C in W.Controls)
						if (C is WinForms.Label) { Boxes.Add(C.Text); W.Close(); return; }
			};
			Closer.Start();
			int Idles = 0;
			App.set_OnIdle((object Sender, ref bool Done) =>
			{
				// Setting Done to false keeps idle calls coming. The counter is a limit that
				// terminates the application if the test stalls.
				Done = false;
				if (++Idles > 20000) App.Terminate();
				if (Window == null)
				{
					Window = (WinForms.Form)WinForms.Control.FromHandle(new IntPtr(F.Handle));
					// These Win32 messages are WM_KEYDOWN for 'A' (65), WM_CHAR 'a', then a left
					// button down and up. The lParam holds y = 20 in its high word and x = 10 in
					// its low word.
					Input(Window, 0x100, 0x41, 1);
					Input(Window, 0x102, 'a', 1);
					Input(Window, 0x201, 1, (20 << 16) | 10);
					Input(Window, 0x202, 0, (20 << 16) | 10);
					Window.Invalidate();
				}
				else if (F.Log.Contains("Paint") && F.Log.Contains("MouseDown mbLeft 10,20") && !F.Log.Contains("KeyPress !"))
					Input(Window, 0x102, '!', 1);
				else if (Boxes.Count > 0)
					Window.Close();
			});
			App.Run();
			Assert.True(Idles > 0);
			// Paint lines are filtered out because their number depends on how often the window
			// repaints.
			Assert.Equal(new[] { "KeyDown 65", "KeyPress a", "MouseDown mbLeft 10,20", "KeyPress !" }, F.Log.FindAll(S => S != "Paint"));
			Assert.Contains("Paint", F.Log);
			Closer.Dispose();
			Assert.Equal(new[] { "Bad key." }, Boxes);
			Assert.True(App.Terminated);
			// After Run returns, the form's window handle has been freed.
			Assert.False(F.HandleAllocated());
		}
	}
}
