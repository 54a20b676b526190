/*
 * The main window creates an OpenGL context on its own window and sets an orthographic projection
 * of 1024x768 scene units. It then loads the interpreter's "start" script and draws a frame on
 * every idle pass of the application. Keyboard and mouse events go on to the interpreter, with
 * mouse positions turned into packed scene coordinates. F2 saves a game file next to the program
 * and F3 loads it. Closing the window saves persistent data, frees the interpreter and sets it to
 * null, and the idle and input handlers check for that null before using it.
 */
using System;
using System.ComponentModel;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using CsGL.OpenGL;
using SylphScene;
using SylphTypes;
using DelphiSystem = Borland.Delphi.Units.System;

namespace SylphNet
{
	/// <summary>
	/// The game's window: an OpenGL view of the interpreter's scene, with the player's input handed to it.
	/// </summary>
	[TUnitName("FrmSylphMain")]
	public class TfrmSylphMain : TForm
	{
		private const ushort VK_F2 = 113;
		private const ushort VK_F3 = 114;

		protected internal GLContext FContext;
		protected internal TInterpreter FInterpreter;

		public TfrmSylphMain(Component AOwner) : base(AOwner)
		{
			// Relative file names then resolve against the program's folder rather than the folder
			// the program was started from.
			DelphiSystem.ChDir(SysUtils.ExtractFilePath(DelphiSystem.ParamStr(0)));
			Caption = "SylphNet";
			BorderStyle = TFormBorderStyle.bsNone;
			ClientWidth = 1024;
			ClientHeight = 768;
			// The context wraps this form's own window, and it is made before FormResize and the
			// gl* state calls below, which need a context to act on.
			FContext = new GLContext(System.Windows.Forms.Control.FromHandle(new IntPtr(Handle)));
			FormResize(this);
			OpenGL.glEnable(OpenGL.GL_DEPTH_TEST);
			// With LEQUAL, something drawn at the same depth as an earlier draw still passes the
			// test, so later draws at equal Z appear on top; the blend mode below mixes by source
			// alpha for translucent colours.
			OpenGL.glDepthFunc(OpenGL.GL_LEQUAL);
			OpenGL.glEnable(OpenGL.GL_BLEND);
			OpenGL.glBlendFunc(OpenGL.GL_SRC_ALPHA, OpenGL.GL_ONE_MINUS_SRC_ALPHA);
			FInterpreter = new TInterpreter(new SylphGLUtil.TFont("Verdana", 18, 20, 25, true, 32));
			FInterpreter.Load("start");
			set_OnResize(FormResize);
			set_OnKeyDown(FormKeyDown);
			set_OnKeyUp(FormKeyUp);
			set_OnKeyPress(FormKeyPress);
			set_OnMouseDown(FormMouseDown);
			set_OnMouseUp(FormMouseUp);
			set_OnMouseMove(FormMouseMove);
			set_OnMouseWheel(FormMouseWheel);
			set_OnClose(FormClose);
			Borland.Vcl.Units.Forms.Application.set_OnIdle(ApplicationIdle);
		}

		/// <summary>
		/// Screen size and projection: x -512..512, y -384..384, higher Z nearer.
		/// </summary>
		protected internal void FormResize(object Sender)
		{
			SylphSys.Units.SylphSys.SSys.PhysicalScreen = Types.Point(ClientWidth, ClientHeight);
			OpenGL.glViewport(0, 0, ClientWidth, ClientHeight);
			OpenGL.glMatrixMode(OpenGL.GL_PROJECTION);
			OpenGL.glLoadIdentity();
			OpenGL.glOrtho(-512, 512, -384, 384, -1000, 1000);
			OpenGL.glMatrixMode(OpenGL.GL_MODELVIEW);
			OpenGL.glLoadIdentity();
		}

		protected internal void ApplicationIdle(object Sender, ref bool Done)
		{
			// Setting Done to false makes the application call this handler again instead of
			// waiting for a message, so frames are drawn continuously.
			Done = false;
			if (FInterpreter == null)
			{
				return;
			}
			OpenGL.glClear(OpenGL.GL_COLOR_BUFFER_BIT | OpenGL.GL_DEPTH_BUFFER_BIT);
			FInterpreter.Render();
			FContext.SwapBuffers();
		}

		/// <summary>
		/// A window position as a scene position packed for the interpreter: (Y shl 16) or (X and $FFFF).
		/// </summary>
		protected internal uint ScenePos(int X, int Y)
		{
			// Integer scaling truncates into -512..511 and 384..-383: with a 1024x768 client area,
			// X 0 gives -512, X 1023 gives 511, Y 0 gives 384 and Y 767 gives -383.
			int SX = X * 1024 / ClientWidth - 512;
			int SY = 384 - Y * 768 / ClientHeight;
			// Each half keeps the low 16 bits in two's complement, so negative values must be
			// sign-extended when unpacked: SX -512 and SY -383 pack to 0xFE81FE00.
			return ((uint)(ushort)SY << 16) | ((uint)SX & 0xFFFF);
		}

		/// <summary>
		/// Input for the interpreter while it runs (keys may still come after the window is closed).
		/// </summary>
		protected internal void SendInput(TInputEvent Event, uint Parameter)
		{
			if (FInterpreter != null)
			{
				FInterpreter.Input(Event, Parameter);
			}
		}

		protected internal void FormKeyDown(object Sender, ref ushort Key, TShiftState Shift)
		{
			if (FInterpreter == null)
			{
				return;
			}
			// F2 and F3 are handled here and never reach the interpreter as key-downs, but
			// FormKeyUp still forwards their key-ups.
			if (Key == VK_F2)
			{
				FInterpreter.SaveGame(SysUtils.ExtractFilePath(DelphiSystem.ParamStr(0)) + "save.sav");
			}
			else if (Key == VK_F3)
			{
				FInterpreter.LoadGame(SysUtils.ExtractFilePath(DelphiSystem.ParamStr(0)) + "save.sav");
			}
			else
			{
				SendInput(TInputEvent.ieKeyDown, Key);
			}
		}

		protected internal void FormKeyUp(object Sender, ref ushort Key, TShiftState Shift)
		{
			SendInput(TInputEvent.ieKeyUp, Key);
		}

		protected internal void FormKeyPress(object Sender, ref char Key)
		{
			SendInput(TInputEvent.ieKeypress, Key);
		}

		protected internal void FormMouseDown(object Sender, TMouseButton Button, TShiftState Shift, int X, int Y)
		{
			SendInput(TInputEvent.ieMouseDown, ScenePos(X, Y));
		}

		protected internal void FormMouseUp(object Sender, TMouseButton Button, TShiftState Shift, int X, int Y)
		{
			// Only a release inside the client area counts as a click; mouse-down and mouse-move
			// are forwarded at any position.
			if (X >= 0 && Y >= 0 && X < ClientWidth && Y < ClientHeight)
			{
				SendInput(TInputEvent.ieMouseClick, ScenePos(X, Y));
			}
		}

		protected internal void FormMouseMove(object Sender, TShiftState Shift, int X, int Y)
		{
			SendInput(TInputEvent.ieMouseMove, ScenePos(X, Y));
		}

		protected internal void FormMouseWheel(object Sender, TShiftState Shift, int WheelDelta, TPoint MousePos, ref bool Handled)
		{
			// WheelDelta / 120 is the signed notch count, truncated toward zero: -240 gives -2,
			// which is sent as 0xFFFFFFFE, and 60 gives 0.
			SendInput(TInputEvent.ieMouseWheel, (uint)(WheelDelta / 120));
			Handled = true;
		}

		protected internal void FormClose(object Sender, ref TCloseAction Action)
		{
			// Persistent data is saved while the interpreter still exists; the field is then set
			// to null so that idle passes and late key events skip it.
			FInterpreter.SavePersistant();
			FInterpreter.Free();
			FInterpreter = null;
			FContext.Dispose();
		}

		[System.Runtime.InteropServices.ComVisible(false), CLSCompliant(false)]
		public class TfrmSylphMainClass : TFormClass
		{
			/// <summary>
			/// Program.Main passes this class reference to Application.CreateForm, and
			/// CreateInstance builds the form from it.
			/// </summary>
			public static new TfrmSylphMainClass Instance = new TfrmSylphMainClass();

			public TfrmSylphMainClass()
			{
				FInstanceTypeHandle = typeof(TfrmSylphMain).TypeHandle;
				FClassParent = TFormClass.Instance;
			}

			public override object CreateInstance(Component AOwner)
			{
				return new TfrmSylphMain(AOwner);
			}
		}
	}
}
