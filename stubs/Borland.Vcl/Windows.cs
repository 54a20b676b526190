// Stand-in for the Win32 window manager, GDI and shell as VCL.NET's Windows, MultiMon, WinUtils and
// ShellAPI units (and the Forms unit's SendMessage/DefWindowProc) declare them: the host VCL runs on.
// Each window is a WinForms control (a top-level window a Form, shown under Mono) with a handle
// handed out here and a window procedure that gets the WM_ messages made from the control's events:
// create, show, size, move, paint, activate, keys, characters, mouse, wheel and close. Input is
// posted to a message queue that PeekMessage serves after letting WinForms run its events; the rest
// is sent. Device contexts are System.Drawing Graphics. Calls whose effect does not exist here (tray
// icons, system menus, window classes) keep the state they are given and answer from it. Written
// from the project's call sites; it is not Microsoft's or Borland's code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using Borland.Delphi;
using WinForms = System.Windows.Forms;

namespace Borland.Vcl
{
	[AttributeUsage(AttributeTargets.All)] public sealed class HWNDAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public sealed class HDCAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public sealed class HICONAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public sealed class HPALETTEAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public sealed class HMONITORAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public sealed class HRESULTAttribute : Attribute { }

	public partial struct tagMSG { public uint hwnd, message; public int wParam, lParam; }
	public partial struct tagPAINTSTRUCT { public uint hdc; }
	public partial struct tagWNDCLASS { public TFNWndProc lpfnWndProc; public int hInstance; public string lpszMenuName, lpszClassName; }
	public partial struct TWndClassInfo { public uint style; }
	public partial struct tagWINDOWPLACEMENT { public uint length, showCmd; public TRect rcNormalPosition; }
	public partial struct tagWINDOWPOS { public uint hwnd, hwndInsertAfter; public int x, y, cx, cy; public uint flags; }
	public partial struct tagMINMAXINFO { public TPoint ptReserved, ptMaxSize, ptMaxPosition, ptMinTrackSize, ptMaxTrackSize; }
	public partial struct tagNCCALCSIZE_PARAMS { public TRect rgrc0, rgrc1, rgrc2; }
	public partial struct tagDRAWITEMSTRUCT { public uint CtlType, CtlID, itemID, itemAction, itemState, hwndItem, hDC; public TRect rcItem; }
	public partial struct tagMEASUREITEMSTRUCT { public uint CtlType, CtlID, itemID, itemWidth, itemHeight; }
	public partial struct tagCLIENTCREATESTRUCT { public int hWindowMenu; public uint idFirstChild; }
	public partial struct tagHELPINFO { public uint cbSize; public int iContextType, iCtrlId, hItemHandle; }
	public partial struct tagMONITORINFO { public uint cbSize; public TRect rcMonitor, rcWork; public uint dwFlags; }
	public partial struct tagSCROLLINFO { public int nMin, nMax; public uint nPage; public int nPos; }
	public partial struct tagLOGFONT { }
	public partial struct tagTEXTMETRIC { }
	public struct TSmallPoint { public short X, Y; }

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct _NOTIFYICONDATA
	{
		public uint cbSize, Wnd, uID, uFlags, uCallbackMessage, hIcon;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string szTip;
		public uint dwState, dwStateMask;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string szInfo;
		public uint uTimeout;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string szInfoTitle;
		public uint dwInfoFlags;
	}

	public partial struct TRect
	{
		public TPoint TopLeft { get { return Units.Types.Point(Left, Top); } set { Left = value.X; Top = value.Y; } }
		public TPoint BottomRight { get { return Units.Types.Point(Right, Bottom); } set { Right = value.X; Bottom = value.Y; } }
	}

	/// <summary>The elements of the set TOwnerDrawState, by ordinal.</summary>
	public enum TOwnerDrawStateFlag : byte { odSelected, odGrayed, odDisabled, odChecked, odFocused, odDefault, odHotLight, odInactive, odNoAccel, odNoFocusRect, odReserved1, odReserved2, odComboBoxEdit };
}

namespace Borland.Vcl.Units
{
	public static partial class Windows
	{
		/// <summary>A window: its WinForms control (none for a window kept as state only) and what Windows keeps for it.</summary>
		internal sealed class TWnd
		{
			public uint Handle, Parent, Style, ExStyle, Menu, PaintDC;
			public int SizeType;
			public string ClassName, Text = "";
			public IntPtr Proc;
			public WinForms.Control Control;
			public readonly WinForms.ScrollBar[] Bars = new WinForms.ScrollBar[2];
			public TRect Bounds;
			public Rectangle NormalBounds;
			public bool Visible, Enabled = true, Destroying;
			public readonly Dictionary<int, int> Longs = new Dictionary<int, int>();
		}

		/// <summary>A device context: the Graphics drawn on, the bitmap selected into a memory context, saved states.</summary>
		internal sealed class TDC
		{
			public System.Drawing.Graphics G;
			public TWnd Wnd;
			public Bitmap Bitmap;
			public bool Own;
			public readonly List<System.Drawing.Drawing2D.GraphicsState> Saved = new List<System.Drawing.Drawing2D.GraphicsState>();
		}

		private sealed class TTimerRec { public WinForms.Timer Timer; public TFNTimerProc Proc; }

		public const int VK_SHIFT = 0x10, VK_CONTROL = 0x11, VK_MENU = 0x12;
		public const int SIZENORMAL = 0, SIZEICONIC = 1, SIZEFULLSCREEN = 2;
		private const uint WS_CHILD = 0x40000000, WS_VISIBLE = 0x10000000, WS_CAPTION = 0xC00000, WS_THICKFRAME = 0x40000;
		private const uint WS_HSCROLL = 0x100000, WS_VSCROLL = 0x200000;
		private static uint FNextHandle = 0x7F000000;
		private static readonly Dictionary<uint, TWnd> FWindows = new Dictionary<uint, TWnd>();
		private static readonly List<TFNWndProc> FProcs = new List<TFNWndProc>();
		private static readonly Dictionary<string, TFNWndProc> FClasses = new Dictionary<string, TFNWndProc>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<string, uint> FMessages = new Dictionary<string, uint>();
		private static readonly Dictionary<uint, TDC> FDCs = new Dictionary<uint, TDC>();
		private static readonly Dictionary<uint, object> FObjects = new Dictionary<uint, object>();
		private static readonly Dictionary<TColor, uint> FBrushes = new Dictionary<TColor, uint>();
		private static readonly Dictionary<uint, List<uint>> FMenus = new Dictionary<uint, List<uint>>();
		private static readonly Dictionary<ulong, uint> FItemStates = new Dictionary<ulong, uint>();
		private static readonly Dictionary<ulong, TTimerRec> FTimers = new Dictionary<ulong, TTimerRec>();
		private static readonly List<tagMSG> FQueue = new List<tagMSG>();
		private static readonly bool[] FKeys = new bool[256];
		private static bool FQuit;
		private static int FQuitCode;
		private static uint FFocus, FActive, FTrackWindow;

		private static uint NewHandle() { return FNextHandle++; }

		internal static TWnd Find(uint hWnd)
		{
			TWnd W;
			return FWindows.TryGetValue(hWnd, out W) ? W : null;
		}

		/// <summary>What a GDI or user handle (bitmap, brush, icon, menu) stands for; null for none.</summary>
		internal static object ObjectOfHandle(uint Handle)
		{
			object O;
			return FObjects.TryGetValue(Handle, out O) ? O : null;
		}

		/// <summary>The handle under which a window procedure is kept (the value GWL_WNDPROC holds).</summary>
		internal static IntPtr ProcPtr(TFNWndProc Proc)
		{
			int I = FProcs.IndexOf(Proc);
			if (I < 0) { FProcs.Add(Proc); I = FProcs.Count - 1; }
			return new IntPtr(I + 1);
		}

		internal static int CallProc(IntPtr Proc, uint hWnd, uint Msg, int wParam, int lParam)
		{
			return FProcs[(int)Proc - 1](hWnd, Msg, wParam, lParam);
		}

		internal static int Send(uint hWnd, uint Msg, int wParam, int lParam)
		{
			TWnd W = Find(hWnd);
			return W == null ? 0 : CallProc(W.Proc, hWnd, Msg, wParam, lParam);
		}

		private static int MakeLong(int Lo, int Hi) { return (Hi << 16) | (Lo & 0xFFFF); }

		private static int MouseKeys()
		{
			WinForms.MouseButtons B = WinForms.Control.MouseButtons;
			WinForms.Keys K = WinForms.Control.ModifierKeys;
			return ((B & WinForms.MouseButtons.Left) != 0 ? 1 : 0) | ((B & WinForms.MouseButtons.Right) != 0 ? 2 : 0) | ((K & WinForms.Keys.Shift) != 0 ? 4 : 0)
				| ((K & WinForms.Keys.Control) != 0 ? 8 : 0) | ((B & WinForms.MouseButtons.Middle) != 0 ? 0x10 : 0);
		}

		private static void PostMouse(uint H, WinForms.MouseEventArgs E, int Msg)
		{
			int Button = E.Button == WinForms.MouseButtons.Right ? 3 : E.Button == WinForms.MouseButtons.Middle ? 6 : 0;
			PostMessage(H, (uint)(Msg + Button), MouseKeys(), MakeLong(E.X, E.Y));
		}

		private static void PostKey(uint H, WinForms.KeyEventArgs E, bool Down)
		{
			int Key = (int)E.KeyCode & 0xFF;
			FKeys[Key] = Down;
			PostMessage(H, (uint)((Down ? 0x100 : 0x101) + (E.Alt ? 4 : 0)), Key, (E.Alt ? 0x20000000 : 0) | (Down ? 1 : unchecked((int)0xC0000001)));
		}

		/// <summary>A top-level window becomes (stops being) the active one: WM_ACTIVATE, once per change, the
		/// one active before deactivated first. Focus coming to a window activates its form, as on Windows.</summary>
		private static void Activate(uint H, bool Active)
		{
			if (Active == (FActive == H)) return;
			if (Active && FActive != 0) Activate(FActive, false);
			FActive = Active ? H : 0;
			Send(H, 6, Active ? 1 : 0, 0);
		}

		/// <summary>WM_SIZE with the window's state (SIZE_RESTORED 0, SIZE_MINIMIZED 1, SIZE_MAXIMIZED 2) and client size.</summary>
		private static void Sized(TWnd W) { Send(W.Handle, 5, W.SizeType, MakeLong(W.Control.ClientSize.Width, W.Control.ClientSize.Height)); }

		/// <summary>Maximizes (2), minimizes (1) or restores (0) a top-level window here, as no window manager may run: maximized
		/// it covers its screen's work area, restored it gets back the bounds it had; WM_SIZE tells the new state.</summary>
		private static void SetSizeType(TWnd W, int SizeType)
		{
			if (SizeType == W.SizeType) return;
			Rectangle Was = W.Control.Bounds;
			if (W.SizeType == 0) W.NormalBounds = Was;
			W.SizeType = SizeType;
			W.Control.Bounds = SizeType == 2 ? WinForms.Screen.FromControl(W.Control).WorkingArea : SizeType == 0 ? W.NormalBounds : Was;
			if (W.Control.Bounds == Was) Sized(W);
		}

		/// <summary>Turns the control's events into messages for the window: input is posted, the rest sent.</summary>
		private static void Attach(TWnd W)
		{
			WinForms.Control C = W.Control;
			uint H = W.Handle;
			C.KeyDown += (S, E) => PostKey(H, E, true);
			C.KeyUp += (S, E) => PostKey(H, E, false);
			C.KeyPress += (S, E) => PostMessage(H, WinForms.Control.ModifierKeys == WinForms.Keys.Alt ? 0x106u : 0x102u, E.KeyChar, 1);
			C.MouseDown += (S, E) => PostMouse(H, E, E.Clicks > 1 ? 0x203 : 0x201);
			C.MouseUp += (S, E) => PostMouse(H, E, 0x202);
			C.MouseMove += (S, E) => PostMessage(H, 0x200, MouseKeys(), MakeLong(E.X, E.Y));
			C.MouseWheel += (S, E) => { Point P = C.PointToScreen(E.Location); PostMessage(H, 0x20A, MakeLong(MouseKeys(), E.Delta), MakeLong(P.X, P.Y)); };
			C.Resize += (S, E) => Sized(W);
			C.Move += (S, E) => Send(H, 3, 0, MakeLong(C.Left, C.Top));
			C.GotFocus += (S, E) => { FFocus = H; Activate(C.FindForm() != null ? (uint)(long)C.FindForm().Handle : H, true); Send(H, 7, 0, 0); };
			C.LostFocus += (S, E) => { if (FFocus == H) FFocus = 0; Send(H, 8, 0, 0); };
			C.Paint += (S, E) =>
			{
				uint DC = NewHandle();
				FDCs[DC] = new TDC { G = E.Graphics, Wnd = W };
				W.PaintDC = DC;
				try { Send(H, 15, 0, 0); }
				finally { W.PaintDC = 0; FDCs.Remove(DC); }
			};
			WinForms.Form Form = C as WinForms.Form;
			if (Form == null) return;
			Form.Activated += (S, E) => Activate(H, true);
			Form.Deactivate += (S, E) => Activate(H, false);
			Form.FormClosing += (S, E) => { if (W.Destroying) return; E.Cancel = true; Send(H, 0x10, 0, 0); };
		}

		/// <summary>Makes a window: a Form at the top level, a Control inside its parent's, whose own handle the
		/// window's is (other handles are numbered above X's window ids); the class's procedure gets WM_NCCREATE and WM_CREATE.</summary>
		public static uint CreateWindowEx(uint dwExStyle, string lpClassName, string lpWindowName, uint dwStyle, int X, int Y, int nWidth, int nHeight, uint hWndParent, uint hMenu, int hInstance, IntPtr lpParam)
		{
			// hMenu and lpParam are ignored here, WM_NCCREATE and WM_CREATE get lParam 0, and
			// their results never stop creation. Win32 passes a CREATESTRUCT and fails on a
			// refusal.
			TWnd W = new TWnd { Parent = hWndParent, Style = dwStyle, ExStyle = dwExStyle, ClassName = lpClassName, Text = lpWindowName ?? "" };
			TWnd Parent = Find(hWndParent);
			if ((dwStyle & WS_CHILD) != 0 && Parent != null && Parent.Control != null)
			{
				W.Control = new WinForms.Control { Text = W.Text };
				Parent.Control.Controls.Add(W.Control);
			}
			else
			{
				W.Control = new WinForms.Form { Text = W.Text, StartPosition = WinForms.FormStartPosition.Manual, KeyPreview = false };
				ApplyStyles(W);
			}
			if (X != int.MinValue) W.Control.Location = new Point(X, Y);
			if (nWidth != int.MinValue) W.Control.Size = new Size(nWidth, nHeight);
			W.Control.CreateControl();
			W.Handle = (uint)(long)W.Control.Handle;
			Attach(W);
			Created(W);
			if ((dwStyle & WS_VISIBLE) != 0) ShowWindow(W.Handle, 5);
			return W.Handle;
		}

		public static uint CreateWindowEx(uint dwExStyle, string lpClassName, string lpWindowName, uint dwStyle, int X, int Y, int nWidth, int nHeight, uint hWndParent, uint hMenu, int hInstance, ref tagCLIENTCREATESTRUCT lpParam)
		{
			return CreateWindowEx(dwExStyle, lpClassName, lpWindowName, dwStyle, X, Y, nWidth, nHeight, hWndParent, hMenu, hInstance, IntPtr.Zero);
		}

		/// <summary>A top-level window's Form gets the frame (WS_CAPTION, WS_THICKFRAME) and boxes (WS_MINIMIZEBOX, WS_MAXIMIZEBOX) of its styles.</summary>
		private static void ApplyStyles(TWnd W)
		{
			WinForms.Form F = W.Control as WinForms.Form;
			if (F == null) return;
			F.FormBorderStyle = (W.Style & WS_CAPTION) != WS_CAPTION ? WinForms.FormBorderStyle.None : (W.Style & WS_THICKFRAME) != 0 ? WinForms.FormBorderStyle.Sizable : WinForms.FormBorderStyle.FixedSingle;
			F.MinimizeBox = (W.Style & 0x20000) != 0;
			F.MaximizeBox = (W.Style & 0x10000) != 0;
		}

		/// <summary>A window kept as state only (the application's task-bar owner window): it has no counterpart on screen here.</summary>
		public static uint CreateWindow(string lpClassName, string lpWindowName, uint dwStyle, int X, int Y, int nWidth, int nHeight, uint hWndParent, uint hMenu, int hInstance, IntPtr lpParam)
		{
			TWnd W = new TWnd { Handle = NewHandle(), Parent = hWndParent, Style = dwStyle, ClassName = lpClassName, Text = lpWindowName ?? "", Bounds = Types.Rect(X, Y, X + nWidth, Y + nHeight) };
			Created(W);
			return W.Handle;
		}

		/// <summary>A new window gets its class's procedure, is kept under its handle and is sent WM_NCCREATE and WM_CREATE.</summary>
		private static void Created(TWnd W)
		{
			TFNWndProc ClassProc;
			W.Proc = ProcPtr(FClasses.TryGetValue(W.ClassName, out ClassProc) ? ClassProc : Forms.DefWindowProc);
			FWindows[W.Handle] = W;
			Send(W.Handle, 0x81, 0, 0);
			Send(W.Handle, 0x1, 0, 0);
		}

		public static LongBool DestroyWindow(uint hWnd)
		{
			TWnd W = Find(hWnd);
			if (W == null || W.Destroying) return false;
			W.Destroying = true;
			foreach (TWnd Child in new List<TWnd>(FWindows.Values))
				if (Child.Parent == hWnd) DestroyWindow(Child.Handle);
			Send(hWnd, 0x2, 0, 0);
			Send(hWnd, 0x82, 0, 0);
			FWindows.Remove(hWnd);
			if (FFocus == hWnd) FFocus = 0;
			if (FActive == hWnd) FActive = 0;
			if (W.Control != null) W.Control.Dispose();
			return true;
		}

		public static ushort RegisterClass(ref tagWNDCLASS lpWndClass)
		{
			// Here a class name already registered is replaced and the call succeeds. Win32
			// RegisterClass fails for it.
			FClasses[lpWndClass.lpszClassName] = lpWndClass.lpfnWndProc;
			return (ushort)FClasses.Count;
		}

		public static LongBool GetClassInfo(int hInstance, string lpClassName, out TWndClassInfo lpWndClass)
		{
			// Only whether the class exists is answered here; the structure stays empty, while
			// Win32 fills it.
			lpWndClass = default(TWndClassInfo);
			return FClasses.ContainsKey(lpClassName);
		}

		public static uint RegisterWindowMessage(string lpString)
		{
			uint Result;
			if (!FMessages.TryGetValue(lpString, out Result)) FMessages[lpString] = Result = (uint)(0xC000 + FMessages.Count);
			return Result;
		}

		// The message queue

		public static LongBool PostMessage(uint hWnd, uint Msg, int wParam, int lParam)
		{
			lock (FQueue) FQueue.Add(new tagMSG { hwnd = hWnd, message = Msg, wParam = wParam, lParam = lParam });
			return true;
		}

		public static void PostQuitMessage(int nExitCode)
		{
			FQuit = true;
			FQuitCode = nExitCode;
		}

		/// <summary>Lets WinForms run its events, then gives the first posted message for the window and range (0, 0: any); WM_QUIT once the queue is empty.</summary>
		public static LongBool PeekMessage(out tagMSG lpMsg, uint hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg)
		{
			WinForms.Application.DoEvents();
			lpMsg = default(tagMSG);
			lock (FQueue)
				for (int I = 0; I < FQueue.Count; I++)
				{
					tagMSG M = FQueue[I];
					if ((hWnd != 0 && M.hwnd != hWnd) || (wMsgFilterMax != 0 && (M.message < wMsgFilterMin || M.message > wMsgFilterMax))) continue;
					lpMsg = M;
					if ((wRemoveMsg & 1) != 0) FQueue.RemoveAt(I);
					return true;
				}
			if (!FQuit || (wMsgFilterMax != 0 && (wMsgFilterMin > 0x12 || wMsgFilterMax < 0x12))) return false;
			lpMsg.message = 0x12;
			lpMsg.wParam = FQuitCode;
			if ((wRemoveMsg & 1) != 0) FQuit = false;
			return true;
		}

		/// <summary>Waits, running WinForms' events, until a message is posted.</summary>
		public static LongBool WaitMessage()
		{
			while (true)
			{
				lock (FQueue) if (FQueue.Count > 0 || FQuit) return true;
				WinForms.Application.DoEvents();
				lock (FQueue) if (FQueue.Count > 0 || FQuit) return true;
				System.Threading.Thread.Sleep(5);
			}
		}

		/// <summary>Characters come as their own messages from WinForms, so there is nothing to translate.</summary>
		public static LongBool TranslateMessage(ref tagMSG lpMsg) { return false; }

		public static int DispatchMessage(ref tagMSG lpMsg)
		{
			TTimerRec T;
			if (lpMsg.message == 0x113 && FTimers.TryGetValue(((ulong)lpMsg.hwnd << 32) | (uint)lpMsg.wParam, out T) && T.Proc != null)
			{
				T.Proc(lpMsg.hwnd, 0x113, (uint)lpMsg.wParam, (uint)Environment.TickCount);
				return 0;
			}
			return Send(lpMsg.hwnd, lpMsg.message, lpMsg.wParam, lpMsg.lParam);
		}

		public static uint SetTimer(uint hWnd, uint nIDEvent, uint uElapse, TFNTimerProc lpTimerFunc)
		{
			if (hWnd == 0) nIDEvent = NewHandle();
			KillTimer(hWnd, nIDEvent);
			TTimerRec T = new TTimerRec { Timer = new WinForms.Timer { Interval = (int)System.Math.Max(uElapse, 1) }, Proc = lpTimerFunc };
			uint Id = nIDEvent;
			T.Timer.Tick += (S, E) => PostMessage(hWnd, 0x113, (int)Id, 0);
			FTimers[((ulong)hWnd << 32) | nIDEvent] = T;
			T.Timer.Start();
			return nIDEvent;
		}

		public static LongBool KillTimer(uint hWnd, uint uIDEvent)
		{
			TTimerRec T;
			ulong Key = ((ulong)hWnd << 32) | uIDEvent;
			if (!FTimers.TryGetValue(Key, out T)) return false;
			T.Timer.Dispose();
			FTimers.Remove(Key);
			return true;
		}

		// Window state

		public static LongBool ShowWindow(uint hWnd, int nCmdShow)
		{
			TWnd W = Find(hWnd);
			if (W == null) return false;
			bool Was = W.Visible, Show = nCmdShow != 0;
			if (Show != Was) Send(hWnd, 0x18, Show ? 1 : 0, 0);
			W.Visible = Show;
			WinForms.Form F = W.Control as WinForms.Form;
			if (F != null && Show) SetSizeType(W, nCmdShow == 3 ? 2 : nCmdShow == 2 || nCmdShow == 6 || nCmdShow == 7 ? 1 : nCmdShow == 1 || nCmdShow == 9 ? 0 : W.SizeType);
			if (W.Control != null) W.Control.Visible = Show;
			if (F != null && Show && nCmdShow != 4 && nCmdShow != 7 && nCmdShow != 8) F.Activate();
			return Was;
		}

		/// <summary>Moves, sizes, orders, shows or hides a window (SWP_NOSIZE 1, NOMOVE 2, NOZORDER 4, SHOWWINDOW 0x40, HIDEWINDOW 0x80);
		/// FRAMECHANGED (0x20) applies its styles again.</summary>
		public static LongBool SetWindowPos(uint hWnd, uint hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags)
		{
			TWnd W = Find(hWnd);
			if (W == null) return false;
			if (W.Control != null)
			{
				if ((uFlags & 2) == 0) W.Control.Location = new Point(X, Y);
				if ((uFlags & 1) == 0) W.Control.Size = new Size(cx, cy);
				WinForms.Form F = W.Control as WinForms.Form;
				if ((uFlags & 4) == 0 && F != null && (hWndInsertAfter == 0xFFFFFFFF || hWndInsertAfter == 0xFFFFFFFE)) F.TopMost = hWndInsertAfter == 0xFFFFFFFF;
				else if ((uFlags & 4) == 0 && hWndInsertAfter == 0) W.Control.BringToFront();
				if ((uFlags & 0x20) != 0) ApplyStyles(W);
			}
			else
			{
				if ((uFlags & 2) == 0) W.Bounds = Types.Rect(X, Y, X + W.Bounds.Right - W.Bounds.Left, Y + W.Bounds.Bottom - W.Bounds.Top);
				if ((uFlags & 1) == 0) W.Bounds.BottomRight = Types.Point(W.Bounds.Left + cx, W.Bounds.Top + cy);
			}
			if ((uFlags & 0x40) != 0) ShowWindow(hWnd, (uFlags & 0x10) != 0 ? 8 : 5);
			if ((uFlags & 0x80) != 0) ShowWindow(hWnd, 0);
			return true;
		}

		public static LongBool GetWindowRect(uint hWnd, out TRect lpRect)
		{
			TWnd W = Find(hWnd);
			lpRect = default(TRect);
			if (W == null) return false;
			if (W.Control == null) { lpRect = W.Bounds; return true; }
			Rectangle R = W.Control.Parent != null ? W.Control.Parent.RectangleToScreen(W.Control.Bounds) : W.Control.Bounds;
			lpRect = Types.Rect(R.Left, R.Top, R.Right, R.Bottom);
			return true;
		}

		public static LongBool GetClientRect(uint hWnd, out TRect lpRect)
		{
			TWnd W = Find(hWnd);
			lpRect = default(TRect);
			if (W == null) return false;
			lpRect = W.Control != null ? Types.Rect(0, 0, W.Control.ClientSize.Width, W.Control.ClientSize.Height) : Types.Rect(0, 0, W.Bounds.Right - W.Bounds.Left, W.Bounds.Bottom - W.Bounds.Top);
			if ((W.Style & WS_VSCROLL) != 0) lpRect.Right -= W.Bars[1].Width;
			if ((W.Style & WS_HSCROLL) != 0) lpRect.Bottom -= W.Bars[0].Height;
			return true;
		}

		// Scroll bars: WinForms scroll bars at the window's bottom and right edges

		/// <summary>The window's scroll bar (SB_HORZ 0, SB_VERT 1), made on first use; its use is posted to the window as WM_HSCROLL/WM_VSCROLL.</summary>
		private static WinForms.ScrollBar ScrollBarOf(TWnd W, int nBar)
		{
			if (W.Bars[nBar] != null) return W.Bars[nBar];
			WinForms.ScrollBar B = nBar == 0 ? (WinForms.ScrollBar)new WinForms.HScrollBar { Dock = WinForms.DockStyle.Bottom } : new WinForms.VScrollBar { Dock = WinForms.DockStyle.Right };
			uint H = W.Handle;
			B.Visible = false;
			B.Scroll += (S, E) => PostMessage(H, 0x114u + (uint)nBar, MakeLong((int)E.Type, E.NewValue), 0);
			W.Control.Controls.Add(B);
			return W.Bars[nBar] = B;
		}

		/// <summary>Gives the window's scroll bar its range (nMin..nMax), page and position.</summary>
		public static int SetScrollInfo(uint hWnd, int nBar, ref tagSCROLLINFO lpsi, LongBool bRedraw)
		{
			TWnd W = Find(hWnd);
			if (W == null) return 0;
			WinForms.ScrollBar B = ScrollBarOf(W, nBar);
			B.Minimum = lpsi.nMin;
			B.Maximum = lpsi.nMax;
			B.LargeChange = (int)lpsi.nPage;
			// Win32 clamps nPos into the range; here the WinForms scroll bar throws for a position
			// outside nMin..nMax.
			B.Value = lpsi.nPos;
			return lpsi.nPos;
		}

		/// <summary>Shows or hides the window's scroll bar (its style WS_HSCROLL/WS_VSCROLL): a shown one takes its edge of the client area; one never shown is not made.</summary>
		public static LongBool ShowScrollBar(uint hWnd, int wBar, LongBool bShow)
		{
			TWnd W = Find(hWnd);
			if (W == null) return false;
			W.Style = bShow ? W.Style | (wBar == 0 ? WS_HSCROLL : WS_VSCROLL) : W.Style & ~(wBar == 0 ? WS_HSCROLL : WS_VSCROLL);
			if (!bShow && W.Bars[wBar] == null) return true;
			WinForms.ScrollBar B = ScrollBarOf(W, wBar);
			B.Visible = bShow;
			B.BringToFront();
			return true;
		}

		/// <summary>A wheel turn no one took scrolls the window's shown vertical bar, a line (SB_LINEUP/DOWN) per notch and wheel line; a child window hands it to its parent.</summary>
		internal static int WheelScroll(uint hWnd, int wParam, int lParam)
		{
			TWnd W = Find(hWnd);
			if (W == null) return 0;
			if ((W.Style & WS_VSCROLL) == 0) return (W.Style & WS_CHILD) != 0 ? Send(W.Parent, 0x20A, wParam, lParam) : 0;
			short Delta = (short)(wParam >> 16);
			for (int I = System.Math.Abs(Delta) / 120 * WinForms.SystemInformation.MouseWheelScrollLines; I > 0; I--) Send(hWnd, 0x115, Delta > 0 ? 0 : 1, 0);
			return 0;
		}

		public static LongBool ClientToScreen(uint hWnd, ref TPoint lpPoint)
		{
			TWnd W = Find(hWnd);
			Point P = W == null || W.Control == null ? new Point(lpPoint.X + (W != null ? W.Bounds.Left : 0), lpPoint.Y + (W != null ? W.Bounds.Top : 0)) : W.Control.PointToScreen(new Point(lpPoint.X, lpPoint.Y));
			lpPoint = Types.Point(P.X, P.Y);
			return W != null;
		}

		public static LongBool GetWindowPlacement(uint hWnd, out tagWINDOWPLACEMENT WindowPlacement)
		{
			WindowPlacement = default(tagWINDOWPLACEMENT);
			WindowPlacement.length = (uint)Marshal.SizeOf(typeof(tagWINDOWPLACEMENT));
			WindowPlacement.showCmd = (int)IsIconic(hWnd) != 0 ? 2u : (int)IsZoomed(hWnd) != 0 ? 3u : 1u;
			// Here rcNormalPosition is the current rectangle, even while minimized or maximized;
			// Win32 gives the restored position.
			return GetWindowRect(hWnd, out WindowPlacement.rcNormalPosition);
		}

		/// <summary>The window rectangle that gives the client rectangle: the caption and frame added around it.</summary>
		public static LongBool AdjustWindowRectEx(ref TRect lpRect, uint dwStyle, LongBool bMenu, uint dwExStyle)
		{
			// dwExStyle is ignored here, while Win32 also adds the edges of extended styles.
			Size Frame = (dwStyle & WS_THICKFRAME) != 0 ? WinForms.SystemInformation.FrameBorderSize : (dwStyle & WS_CAPTION) != 0 ? WinForms.SystemInformation.FixedFrameBorderSize : Size.Empty;
			lpRect.Left -= Frame.Width;
			lpRect.Right += Frame.Width;
			lpRect.Top -= Frame.Height + ((dwStyle & WS_CAPTION) == WS_CAPTION ? WinForms.SystemInformation.CaptionHeight : 0) + (bMenu ? WinForms.SystemInformation.MenuHeight : 0);
			lpRect.Bottom += Frame.Height;
			return true;
		}

		public static LongBool IsWindowVisible(uint hWnd) { TWnd W = Find(hWnd); return W != null && (W.Control != null ? W.Control.Visible : W.Visible); }
		public static LongBool IsWindowEnabled(uint hWnd) { TWnd W = Find(hWnd); return W != null && (W.Control != null ? W.Control.Enabled : W.Enabled); }
		public static LongBool IsIconic(uint hWnd) { TWnd W = Find(hWnd); return W != null && W.SizeType == 1; }
		public static LongBool IsZoomed(uint hWnd) { TWnd W = Find(hWnd); return W != null && W.SizeType == 2; }
		public static uint GetParent(uint hWnd) { TWnd W = Find(hWnd); return W != null ? W.Parent : 0; }

		public static LongBool IsChild(uint hWndParent, uint hWnd)
		{
			for (TWnd W = Find(hWnd); W != null && (W.Style & WS_CHILD) != 0; W = Find(W.Parent))
				if (W.Parent == hWndParent) return true;
			return false;
		}

		/// <summary>GW_OWNER (4) gives the owner; the other relations give the window itself's neighbours in creation order.</summary>
		public static uint GetWindow(uint hWnd, uint uCmd)
		{
			if (uCmd == 4) return (Find(hWnd)?.Style & WS_CHILD) == 0 ? GetParent(hWnd) : 0;
			// Here only GW_HWNDNEXT, GW_HWNDPREV and GW_OWNER give a window, and neighbours follow
			// the table's key order. Win32 answers the other relations and uses z-order.
			List<uint> L = new List<uint>(FWindows.Keys);
			int I = L.IndexOf(hWnd) + (uCmd == 3 ? -1 : 1);
			return uCmd >= 2 && uCmd <= 3 && I >= 0 && I < L.Count ? L[I] : 0;
		}

		public static uint GetLastActivePopup(uint hWnd)
		{
			TWnd A = Find(FActive);
			return A != null && A.Parent == hWnd ? FActive : hWnd;
		}

		public static LongBool EnableWindow(uint hWnd, bool bEnable)
		{
			TWnd W = Find(hWnd);
			if (W == null) return false;
			bool Was = W.Control != null ? W.Control.Enabled : W.Enabled;
			W.Enabled = bEnable;
			if (W.Control != null) W.Control.Enabled = bEnable;
			if (Was != bEnable) Send(hWnd, 0xA, bEnable ? 1 : 0, 0);
			return !Was;
		}

		public static LongBool ShowOwnedPopups(uint hWnd, LongBool fShow)
		{
			foreach (TWnd W in new List<TWnd>(FWindows.Values))
				if (W.Parent == hWnd && (W.Style & WS_CHILD) == 0 && W.Control != null) W.Control.Visible = fShow && W.Visible;
			return true;
		}

		public static int GetWindowLong(uint hWnd, int nIndex)
		{
			TWnd W = Find(hWnd);
			int Result = 0;
			if (W == null) return 0;
			if (nIndex == -16) return (int)W.Style;
			if (nIndex == -20) return (int)W.ExStyle;
			if (nIndex == -4) return (int)W.Proc;
			W.Longs.TryGetValue(nIndex, out Result);
			return Result;
		}

		public static int SetWindowLong(uint hWnd, int nIndex, int dwNewLong)
		{
			TWnd W = Find(hWnd);
			if (W == null) return 0;
			int Result = GetWindowLong(hWnd, nIndex);
			if (nIndex == -16) W.Style = (uint)dwNewLong;
			else if (nIndex == -20) W.ExStyle = (uint)dwNewLong;
			else if (nIndex == -4) W.Proc = new IntPtr(dwNewLong);
			else W.Longs[nIndex] = dwNewLong;
			return Result;
		}

		/// <summary>GWL_WNDPROC (-4): the window's procedure becomes dwNewLong; the old one is returned.</summary>
		public static IntPtr SetWindowLong(uint hWnd, int nIndex, IntPtr dwNewLong) { return new IntPtr(SetWindowLong(hWnd, nIndex, (int)dwNewLong)); }

		/// <summary>
		/// Here class longs are kept per window, so setting one changes only this window. In Win32
		/// it changes the class.
		/// </summary>
		public static uint GetClassLong(uint hWnd, int nIndex) { return (uint)GetWindowLong(hWnd, nIndex - 1000); }
		public static uint SetClassLong(uint hWnd, int nIndex, int dwNewLong) { return (uint)SetWindowLong(hWnd, nIndex - 1000, dwNewLong); }

		public static LongBool SetWindowText(uint hWnd, string lpString)
		{
			TWnd W = Find(hWnd);
			if (W == null) return false;
			// The text is set directly; Win32 sends WM_SETTEXT to a window of this process.
			W.Text = lpString ?? "";
			if (W.Control != null) W.Control.Text = W.Text;
			return true;
		}

		public static int GetWindowText(uint hWnd, StringBuilder lpString, int nMaxCount)
		{
			TWnd W = Find(hWnd);
			string S = W == null ? "" : W.Control != null ? W.Control.Text : W.Text;
			if (S.Length >= nMaxCount) S = S.Substring(0, System.Math.Max(nMaxCount - 1, 0));
			lpString.Clear().Append(S);
			return S.Length;
		}

		public static LongBool SetLayeredWindowAttributes(int hwnd, uint crKey, byte bAlpha, uint dwFlags)
		{
			WinForms.Form F = Find((uint)hwnd)?.Control as WinForms.Form;
			if (F == null) return false;
			if ((dwFlags & 2) != 0) F.Opacity = bAlpha / 255.0;
			if ((dwFlags & 1) != 0) F.TransparencyKey = Graphics.ToNetColor((TColor)crKey);
			return true;
		}

		public static LongBool EnumWindows(TFNWndEnumProc lpEnumFunc, int lParam)
		{
			foreach (TWnd W in new List<TWnd>(FWindows.Values))
				if ((W.Style & WS_CHILD) == 0 && !lpEnumFunc(W.Handle, lParam)) return false;
			return true;
		}

		/// <summary>
		/// dwThreadId is ignored here and every top-level window is enumerated. Win32 enumerates
		/// only that thread's windows.
		/// </summary>
		public static LongBool EnumThreadWindows(uint dwThreadId, TFNWndEnumProc lpfn, int lParam) { return EnumWindows(lpfn, lParam); }
		public static uint GetCurrentThreadId() { return (uint)System.Threading.Thread.CurrentThread.ManagedThreadId; }

		public static uint GetWindowThreadProcessId(uint hWnd, out uint dwProcessId)
		{
			dwProcessId = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;
			return Find(hWnd) != null ? GetCurrentThreadId() : 0;
		}

		// Focus, activation, input

		public static uint GetFocus() { return FFocus; }
		public static uint GetActiveWindow() { return FActive; }

		public static uint SetFocus(uint hWnd)
		{
			uint Result = FFocus;
			TWnd W = Find(hWnd);
			if (W != null && W.Control != null) W.Control.Focus();
			FFocus = hWnd;
			return Result;
		}

		public static uint SetActiveWindow(uint hWnd)
		{
			uint Result = FActive;
			WinForms.Form F = Find(hWnd)?.Control as WinForms.Form;
			if (F != null) F.Activate();
			Activate(hWnd, true);
			return Result;
		}

		public static LongBool SetForegroundWindow(uint hWnd) { SetActiveWindow(hWnd); return true; }

		public static uint GetCapture()
		{
			foreach (TWnd W in FWindows.Values)
				if (W.Control != null && W.Control.Capture) return W.Handle;
			return 0;
		}

		public static LongBool GetCursorPos(out TPoint lpPoint)
		{
			Point P = WinForms.Control.MousePosition;
			lpPoint = Types.Point(P.X, P.Y);
			return true;
		}

		/// <summary>The innermost visible window under the screen point.</summary>
		public static uint WindowFromPoint(TPoint Point)
		{
			uint Result = 0;
			foreach (TWnd W in FWindows.Values)
				if (W.Control != null && W.Control.Visible && W.Control.RectangleToScreen(W.Control.ClientRectangle).Contains(Point.X, Point.Y)) Result = W.Handle;
			return Result;
		}

		/// <summary>Below zero while the key is down: the shift keys and mouse buttons as WinForms sees them, other keys as their messages left them.</summary>
		public static short GetKeyState(int nVirtKey)
		{
			WinForms.Keys K = WinForms.Control.ModifierKeys;
			WinForms.MouseButtons B = WinForms.Control.MouseButtons;
			bool Down;
			switch (nVirtKey)
			{
				case VK_SHIFT: Down = (K & WinForms.Keys.Shift) != 0; break;
				case VK_CONTROL: Down = (K & WinForms.Keys.Control) != 0; break;
				case VK_MENU: Down = (K & WinForms.Keys.Alt) != 0; break;
				case 1: Down = (B & WinForms.MouseButtons.Left) != 0; break;
				case 2: Down = (B & WinForms.MouseButtons.Right) != 0; break;
				case 4: Down = (B & WinForms.MouseButtons.Middle) != 0; break;
				default: Down = FKeys[nVirtKey & 0xFF]; break;
			}
			// Only the high bit is set here; the toggle bit Win32 gives in the low bit is always
			// 0.
			return Down ? unchecked((short)0x8000) : (short)0;
		}

		/// <summary>
		/// Always false here, so dialog keys such as Tab are never handled, while Win32 handles
		/// them.
		/// </summary>
		public static LongBool IsDialogMessage(uint hDlg, ref tagMSG lpMsg) { return false; }
		public static LongBool TranslateMDISysAccel(uint hWndClient, ref tagMSG lpMsg) { return false; }
		public static LongBool SetThreadLocale(uint Locale) { return true; }
		public static int MulDiv(int nNumber, int nNumerator, int nDenominator) { return nDenominator == 0 ? -1 : (int)System.Math.Round((long)nNumber * nNumerator / (double)nDenominator, MidpointRounding.AwayFromZero); }

		public static LongBool SetRect(out TRect lprc, int xLeft, int yTop, int xRight, int yBottom)
		{
			lprc = Types.Rect(xLeft, yTop, xRight, yBottom);
			return true;
		}

		public static int GetSystemMetrics(int nIndex) { return MultiMon.GetSystemMetrics(nIndex); }

		/// <summary>The COLOR_ indexes 0..30 as the desktop's own colours.</summary>
		private static readonly KnownColor[] SysColors = {
			KnownColor.ScrollBar, KnownColor.Desktop, KnownColor.ActiveCaption, KnownColor.InactiveCaption, KnownColor.Menu,
			KnownColor.Window, KnownColor.WindowFrame, KnownColor.MenuText, KnownColor.WindowText, KnownColor.ActiveCaptionText,
			KnownColor.ActiveBorder, KnownColor.InactiveBorder, KnownColor.AppWorkspace, KnownColor.Highlight, KnownColor.HighlightText,
			KnownColor.Control, KnownColor.ControlDark, KnownColor.GrayText, KnownColor.ControlText, KnownColor.InactiveCaptionText,
			KnownColor.ControlLightLight, KnownColor.ControlDarkDark, KnownColor.ControlLight, KnownColor.InfoText, KnownColor.Info,
			KnownColor.Control, KnownColor.HotTrack, KnownColor.GradientActiveCaption, KnownColor.GradientInactiveCaption,
			KnownColor.MenuHighlight, KnownColor.MenuBar };

		/// <summary>A system colour as 0x00BBGGRR.</summary>
		public static uint GetSysColor(int nIndex)
		{
			return (uint)ColorTranslator.ToWin32(Color.FromKnownColor(SysColors[nIndex]));
		}

		/// <summary>A modal box with the text and an OK button, over the owner's window.</summary>
		public static int MessageBox(uint hWnd, string lpText, string lpCaption, uint uType)
		{
			using (WinForms.Form Box = new WinForms.Form { Text = lpCaption, FormBorderStyle = WinForms.FormBorderStyle.FixedDialog, StartPosition = WinForms.FormStartPosition.CenterScreen, AutoSize = true, MinimizeBox = false, MaximizeBox = false })
			{
				WinForms.Label Text = new WinForms.Label { Text = lpText, AutoSize = true, Location = new Point(12, 12), MaximumSize = new Size(480, 0) };
				WinForms.Button Ok = new WinForms.Button { Text = "OK", DialogResult = WinForms.DialogResult.OK, Location = new Point(12, Text.PreferredHeight + 24) };
				Box.Controls.Add(Text);
				Box.Controls.Add(Ok);
				Box.AcceptButton = Ok;
				// uType is ignored here: only OK is shown and IDOK (1) is always returned. Win32
				// shows the asked-for buttons and returns the one chosen.
				Box.ShowDialog(Find(hWnd)?.Control as WinForms.Form);
				return 1;
			}
		}

		// Painting and device contexts

		internal static System.Drawing.Graphics GraphicsOfDC(uint DC)
		{
			TDC D;
			return FDCs.TryGetValue(DC, out D) ? D.G : null;
		}

		internal static uint DCOfGraphics(System.Drawing.Graphics G)
		{
			uint DC = NewHandle();
			FDCs[DC] = new TDC { G = G };
			return DC;
		}

		/// <summary>The paint DC while the window handles a paint, else a DC on the window.</summary>
		public static uint BeginPaint(uint hWnd, out tagPAINTSTRUCT lpPaint)
		{
			TWnd W = Find(hWnd);
			lpPaint = default(tagPAINTSTRUCT);
			lpPaint.hdc = W != null && W.PaintDC != 0 ? W.PaintDC : GetDC(hWnd);
			return lpPaint.hdc;
		}

		public static LongBool EndPaint(uint hWnd, ref tagPAINTSTRUCT lpPaint)
		{
			TWnd W = Find(hWnd);
			if (W == null || lpPaint.hdc != W.PaintDC) ReleaseDC(hWnd, lpPaint.hdc);
			return true;
		}

		/// <summary>A DC on the window's client area (on the screen for 0).</summary>
		public static uint GetDC(uint hWnd)
		{
			TWnd W = Find(hWnd);
			TDC D = new TDC { Wnd = W, Own = true };
			if (W != null && W.Control != null) D.G = W.Control.CreateGraphics();
			else { D.Bitmap = new Bitmap(1, 1); D.G = System.Drawing.Graphics.FromImage(D.Bitmap); }
			uint DC = NewHandle();
			FDCs[DC] = D;
			return DC;
		}

		/// <summary>
		/// This is a client-area DC here; Win32 covers the whole window, frame included.
		/// </summary>
		public static uint GetWindowDC(uint hWnd) { return GetDC(hWnd); }

		public static int ReleaseDC(uint hWnd, uint hDC)
		{
			TDC D;
			if (!FDCs.TryGetValue(hDC, out D)) return 0;
			FDCs.Remove(hDC);
			if (D.Own) D.G.Dispose();
			return 1;
		}

		public static uint CreateCompatibleDC(uint DC)
		{
			uint Result = NewHandle();
			Bitmap B = new Bitmap(1, 1);
			FDCs[Result] = new TDC { G = System.Drawing.Graphics.FromImage(B), Bitmap = B, Own = true };
			return Result;
		}

		public static uint CreateCompatibleBitmap(uint DC, int Width, int Height)
		{
			uint Result = NewHandle();
			FObjects[Result] = new Bitmap(System.Math.Max(Width, 1), System.Math.Max(Height, 1));
			return Result;
		}

		/// <summary>Selecting a bitmap into a memory DC makes the DC draw on it; the previous bitmap's handle is returned.</summary>
		public static uint SelectObject(uint DC, uint p2)
		{
			TDC D;
			object O;
			// Here only bitmaps are selected, and other objects give 0. Win32 also selects pens,
			// brushes and fonts.
			if (!FDCs.TryGetValue(DC, out D) || !FObjects.TryGetValue(p2, out O) || !(O is Bitmap)) return 0;
			uint Result = 0;
			foreach (KeyValuePair<uint, object> P in FObjects) if (P.Value == D.Bitmap) Result = P.Key;
			if (D.Own) D.G.Dispose();
			D.Bitmap = (Bitmap)O;
			D.G = System.Drawing.Graphics.FromImage(D.Bitmap);
			D.Own = true;
			return Result;
		}

		public static LongBool DeleteDC(uint DC) { return ReleaseDC(0, DC) != 0; }

		public static LongBool DeleteObject(uint p1)
		{
			object O;
			if (!FObjects.TryGetValue(p1, out O)) return false;
			FObjects.Remove(p1);
			if (O is IDisposable) ((IDisposable)O).Dispose();
			return true;
		}

		public static LongBool BitBlt(uint DestDC, int X, int Y, int Width, int Height, uint SrcDC, int XSrc, int YSrc, uint Rop)
		{
			TDC S, D;
			if (!FDCs.TryGetValue(SrcDC, out S) || !FDCs.TryGetValue(DestDC, out D) || S.Bitmap == null) return false;
			// Rop is ignored here and the source is always copied; Win32 applies the raster
			// operation.
			D.G.DrawImage(S.Bitmap, new Rectangle(X, Y, Width, Height), new Rectangle(XSrc, YSrc, Width, Height), GraphicsUnit.Pixel);
			return true;
		}

		public static int SaveDC(uint DC)
		{
			TDC D;
			if (!FDCs.TryGetValue(DC, out D)) return 0;
			D.Saved.Add(D.G.Save());
			return D.Saved.Count;
		}

		public static LongBool RestoreDC(uint DC, int SavedDC)
		{
			TDC D;
			if (!FDCs.TryGetValue(DC, out D) || SavedDC < 1 || SavedDC > D.Saved.Count) return false;
			D.G.Restore(D.Saved[SavedDC - 1]);
			D.Saved.RemoveRange(SavedDC - 1, D.Saved.Count - SavedDC + 1);
			return true;
		}

		internal static void OffsetViewportOrg(uint DC, int DX, int DY) { GraphicsOfDC(DC)?.TranslateTransform(DX, DY); }

		internal static uint CreateSolidBrush(TColor Color)
		{
			uint Result;
			if (!FBrushes.TryGetValue(Color, out Result)) FObjects[Result = FBrushes[Color] = NewHandle()] = Color;
			return Result;
		}

		public static int FillRect(uint hDC, ref TRect lprc, uint hbr)
		{
			System.Drawing.Graphics G = GraphicsOfDC(hDC);
			object O;
			if (G == null || !FObjects.TryGetValue(hbr, out O) || !(O is TColor)) return 0;
			using (SolidBrush B = new SolidBrush(Graphics.ToNetColor((TColor)O)))
				G.FillRectangle(B, lprc.Left, lprc.Top, lprc.Right - lprc.Left, lprc.Bottom - lprc.Top);
			return 1;
		}

		public static LongBool InvalidateRect(uint hWnd, IntPtr lpRect, LongBool bErase)
		{
			TWnd W = Find(hWnd);
			// lpRect is ignored here and the whole control is invalidated.
			if (W != null && W.Control != null) W.Control.Invalidate();
			return W != null;
		}

		public static LongBool RedrawWindow(uint hWnd, IntPtr lprcUpdate, uint hrgnUpdate, uint flags)
		{
			TWnd W = Find(hWnd);
			if (W != null && W.Control != null) W.Control.Refresh();
			return W != null;
		}

		// Icons

		/// <summary>A system icon by id (IDI_APPLICATION 32512...), or an icon the program carries as a resource of that name; 0 when there is none.</summary>
		public static uint LoadIcon(int hInstance, int lpIconResId)
		{
			// hInstance is ignored here and the id is always taken as a system icon. Win32 loads
			// the program's own resource for a non-null hInstance.
			Icon I = lpIconResId == 32513 ? SystemIcons.Hand : lpIconResId == 32514 ? SystemIcons.Question : lpIconResId == 32515 ? SystemIcons.Exclamation : lpIconResId == 32516 ? SystemIcons.Asterisk : lpIconResId == 32512 ? SystemIcons.Application : null;
			return IconHandle(I);
		}

		public static uint LoadIcon(int hInstance, string lpIconName)
		{
			System.Reflection.Assembly A = System.Reflection.Assembly.GetEntryAssembly() ?? typeof(Windows).Assembly;
			System.IO.Stream S = A.GetManifestResourceStream(lpIconName ?? "");
			return S == null ? 0 : IconHandle(new Icon(S));
		}

		/// <summary>The handle of the icon in the table (kept there on first use); 0 for none.</summary>
		internal static uint IconHandle(Icon I)
		{
			if (I == null) return 0;
			foreach (KeyValuePair<uint, object> P in FObjects) if (P.Value == I) return P.Key;
			uint Result = NewHandle();
			FObjects[Result] = I;
			return Result;
		}

		public static uint CopyIcon(uint hIcon)
		{
			object O;
			return FObjects.TryGetValue(hIcon, out O) && O is Icon ? IconHandle((Icon)((Icon)O).Clone()) : 0;
		}

		public static LongBool DrawIconEx(uint hdc, int xLeft, int yTop, uint hIcon, int cxWidth, int cyWidth, uint istepIfAniCur, uint hbrFlickerFreeDraw, uint diFlags)
		{
			System.Drawing.Graphics G = GraphicsOfDC(hdc);
			object O;
			if (G == null || !FObjects.TryGetValue(hIcon, out O) || !(O is Icon)) return false;
			Icon I = (Icon)O;
			G.DrawIcon(I, new Rectangle(xLeft, yTop, cxWidth > 0 ? cxWidth : I.Width, cyWidth > 0 ? cyWidth : I.Height));
			return true;
		}

		public static LongBool DrawIcon(uint hDC, int X, int Y, uint hIcon) { return DrawIconEx(hDC, X, Y, hIcon, 0, 0, 0, 0, 3); }

		// Menus: kept as lists of command ids, shown by TrackPopupMenu as a WinForms context menu strip

		internal static uint CreatePopupMenu() { uint Result = NewHandle(); FMenus[Result] = new List<uint>(); FObjects[Result] = new WinForms.ContextMenuStrip(); return Result; }
		internal static void DestroyMenu(uint hMenu) { FMenus.Remove(hMenu); DeleteObject(hMenu); }

		internal static void AppendMenu(uint hMenu, uint uFlags, uint uIDNewItem, string lpNewItem)
		{
			List<uint> Items;
			if (!FMenus.TryGetValue(hMenu, out Items)) return;
			Items.Add(uIDNewItem);
			WinForms.ToolStripMenuItem Item = new WinForms.ToolStripMenuItem(lpNewItem) { Enabled = (uFlags & 1) == 0 };
			Item.Click += (S, E) => PostMessage(FTrackWindow, 0x111, (int)uIDNewItem, 0);
			((WinForms.ContextMenuStrip)FObjects[hMenu]).Items.Add(Item);
		}

		/// <summary>The window's system menu, made with the standard commands on first use.</summary>
		public static uint GetSystemMenu(uint hWnd, LongBool bRevert)
		{
			TWnd W = Find(hWnd);
			if (W == null) return 0;
			int Result;
			if (!bRevert && W.Longs.TryGetValue(int.MinValue, out Result)) return (uint)Result;
			uint Menu = CreatePopupMenu();
			foreach (uint Id in new uint[] { 0xF120, 0xF010, 0xF000, 0xF020, 0xF030, 0xF060 }) FMenus[Menu].Add(Id);
			W.Longs[int.MinValue] = (int)Menu;
			return Menu;
		}

		/// <summary>Removes an item by command (MF_BYPOSITION 0x400: by position).</summary>
		public static LongBool DeleteMenu(uint hMenu, uint uPosition, uint uFlags)
		{
			List<uint> Items;
			if (!FMenus.TryGetValue(hMenu, out Items)) return false;
			int I = (uFlags & 0x400) != 0 ? (int)uPosition : Items.IndexOf(uPosition);
			if (I < 0 || I >= Items.Count) return false;
			// Here the item stays in the shown menu strip; Win32 removes it.
			Items.RemoveAt(I);
			return true;
		}

		/// <summary>Keeps the item's enabled state (MF_GRAYED 1, MF_DISABLED 2); returns the previous one, -1 for no such item.</summary>
		public static LongBool EnableMenuItem(uint hMenu, uint uIDEnableItem, uint uEnable)
		{
			List<uint> Items;
			uint Was;
			ulong Key = ((ulong)hMenu << 32) | uIDEnableItem;
			if (!FMenus.TryGetValue(hMenu, out Items) || !Items.Contains(uIDEnableItem)) return (LongBool)(-1);
			FItemStates.TryGetValue(Key, out Was);
			// The shown item is not grayed here, unlike in Win32.
			FItemStates[Key] = uEnable;
			return (LongBool)(int)Was;
		}

		public static uint GetMenu(uint hWnd) { TWnd W = Find(hWnd); return W != null ? W.Menu : 0; }
		public static LongBool SetMenu(uint hWnd, uint hMenu) { TWnd W = Find(hWnd); if (W != null) W.Menu = hMenu; return W != null; }
		public static LongBool DrawMenuBar(uint hWnd) { return Find(hWnd) != null; }
		public static uint GetSubMenu(uint hMenu, int nPos) { return 0; }

		/// <summary>Shows the menu for hWnd with its top left at the screen point (x, y) and returns; a chosen item is posted to hWnd as WM_COMMAND.</summary>
		public static LongBool TrackPopupMenu(uint hMenu, uint uFlags, int x, int y, int nReserved, uint hWnd, IntPtr prcRect)
		{
			object O;
			if (!FObjects.TryGetValue(hMenu, out O)) return false;
			// uFlags is ignored here and the call returns at once, so TPM_RETURNCMD gives no id.
			// Win32 waits for the choice.
			FTrackWindow = hWnd;
			((WinForms.ContextMenuStrip)O).Show(new Point(x, y));
			return true;
		}
	}

	public static partial class MultiMon
	{
		/// <summary>Screen (0, 1), icon (11, 12), cursor (14), menu (15), small icon (49, 50) sizes and the monitor count (80).</summary>
		public static int GetSystemMetrics(int nIndex)
		{
			Rectangle S = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
			switch (nIndex)
			{
				case 0: return S.Width;
				case 1: return S.Height;
				case 11: return WinForms.SystemInformation.IconSize.Width;
				case 12: return WinForms.SystemInformation.IconSize.Height;
				case 14: return WinForms.SystemInformation.CursorSize.Height;
				case 15: return WinForms.SystemInformation.MenuHeight;
				case 49: return WinForms.SystemInformation.SmallIconSize.Width;
				case 50: return WinForms.SystemInformation.SmallIconSize.Height;
				case 80: return System.Windows.Forms.Screen.AllScreens.Length;
				// Here unlisted indexes give 0, where Win32 gives the real metric.
				default: return 0;
			}
		}

		/// <summary>The number (from 1) of the monitor showing most of the window; MONITOR_DEFAULTTONULL (0) gives 0 off screen.</summary>
		public static int MonitorFromWindow(uint hWnd, uint dwFlags)
		{
			TRect R;
			// dwFlags is ignored here. Win32 with MONITOR_DEFAULTTONULL gives null for a window on
			// no monitor.
			Windows.GetWindowRect(hWnd, out R);
			System.Windows.Forms.Screen S = System.Windows.Forms.Screen.FromRectangle(Rectangle.FromLTRB(R.Left, R.Top, R.Right, R.Bottom));
			return Array.IndexOf(System.Windows.Forms.Screen.AllScreens, S) + 1;
		}

		public static LongBool GetMonitorInfo(int hMonitor, ref tagMONITORINFO lpmi)
		{
			System.Windows.Forms.Screen[] All = System.Windows.Forms.Screen.AllScreens;
			if (hMonitor < 1 || hMonitor > All.Length) return false;
			Rectangle B = All[hMonitor - 1].Bounds, W = All[hMonitor - 1].WorkingArea;
			lpmi.rcMonitor = Types.Rect(B.Left, B.Top, B.Right, B.Bottom);
			lpmi.rcWork = Types.Rect(W.Left, W.Top, W.Right, W.Bottom);
			lpmi.dwFlags = All[hMonitor - 1].Primary ? 1u : 0u;
			return true;
		}
	}

	public static partial class WinUtils
	{
		/// <summary>A window procedure that gives the message to Method as a TMessage and returns its Result.</summary>
		public static IntPtr MakeObjectInstance(TWndMethod Method)
		{
			return Windows.ProcPtr((hWnd, Msg, wParam, lParam) =>
			{
				TMessage Message = new TMessage(Msg, wParam, lParam);
				Method(ref Message);
				return Message.Result;
			});
		}

		/// <summary>A window that only receives messages, for Method.</summary>
		public static uint AllocateHWnd(TWndMethod Method)
		{
			uint Result = Windows.CreateWindow("TPUtilWindow", "", 0x80000000, 0, 0, 0, 0, 0, 0, HInstance(), IntPtr.Zero);
			Windows.SetWindowLong(Result, -4, MakeObjectInstance(Method));
			return Result;
		}

		public static void DeallocateHWnd(uint Wnd) { Windows.DestroyWindow(Wnd); }
		public static int HInstance() { return Marshal.GetHINSTANCE(typeof(WinUtils).Module).ToInt32(); }

		/// <summary>How the program was asked to show its window: no one asks here, so normally (SW_SHOWNORMAL).</summary>
		public static int GetCmdShow() { return 1; }

		public static int PointToLParam(TPoint P) { return (P.Y << 16) | (P.X & 0xFFFF); }
	}

	public static partial class ShellAPI
	{
		private static readonly Dictionary<ulong, _NOTIFYICONDATA> FIcons = new Dictionary<ulong, _NOTIFYICONDATA>();

		/// <summary>Keeps the notification-area icons (NIM_ADD 0, NIM_MODIFY 1, NIM_DELETE 2): there is no tray to show them in.</summary>
		public static int Shell_NotifyIcon(uint dwMessage, ref _NOTIFYICONDATA lpData)
		{
			ulong Key = ((ulong)lpData.Wnd << 32) | lpData.uID;
			bool Known = FIcons.ContainsKey(Key);
			if (dwMessage == 2) return FIcons.Remove(Key) ? 1 : 0;
			if ((dwMessage == 0) == Known) return 0;
			FIcons[Key] = lpData;
			return 1;
		}
	}

	public static partial class Forms
	{
		public static int SendMessage(uint hWnd, uint Msg, int wParam, int lParam) { return Windows.Send(hWnd, Msg, wParam, lParam); }
		public static int CallWindowProc(IntPtr lpPrevWndFunc, uint hWnd, uint Msg, int wParam, int lParam) { return Windows.CallProc(lpPrevWndFunc, hWnd, Msg, wParam, lParam); }

		/// <summary>What a window does with a message it leaves alone: close (destroy), system commands, icons, creation.</summary>
		public static int DefWindowProc(uint hWnd, uint Msg, int wParam, int lParam)
		{
			switch (Msg)
			{
				case 0x10: Windows.DestroyWindow(hWnd); return 0;
				case 0x81: return 1;
				case 0x104: return wParam == 0x73 ? SendMessage(hWnd, 0x112, 0xF060, 0) : 0;
				case 0x205:  // the right button's release asks for the context menu (WM_CONTEXTMENU) at the screen point
					TPoint P = Types.Point((short)lParam, (short)(lParam >> 16));
					Windows.ClientToScreen(hWnd, ref P);
					return SendMessage(hWnd, 0x7B, (int)hWnd, WinUtils.PointToLParam(P));
				case 0x80: return (int)Windows.SetClassLong(hWnd, wParam == 1 ? -14 : -34, lParam);
				case 0x20A: return Windows.WheelScroll(hWnd, wParam, lParam);
				case 0x112:
					switch (wParam & 0xFFF0)
					{
						case 0xF060: return SendMessage(hWnd, 0x10, 0, 0);
						case 0xF020: Windows.ShowWindow(hWnd, 6); return 0;
						case 0xF030: Windows.ShowWindow(hWnd, 3); return 0;
						case 0xF120: Windows.ShowWindow(hWnd, 9); return 0;
					}
					return 0;
				default: return 0;
			}
		}
	}

	public static partial class Windows
	{
		public static int DefFrameProc(uint hWnd, uint hWndMDIClient, uint uMsg, int wParam, int lParam) { return Forms.DefWindowProc(hWnd, uMsg, wParam, lParam); }
		public static int DefMDIChildProc(uint hWnd, uint uMsg, int wParam, int lParam) { return Forms.DefWindowProc(hWnd, uMsg, wParam, lParam); }
	}
}
