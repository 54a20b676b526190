// Stand-in for the VCL.NET Forms unit around the project's own TCustomForm and TApplication: the
// Application and Screen globals, TScreen and its monitors, TForm, scroll bars, the unit's helper
// routines and tables. Written from the project's call sites; it is not Borland's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Windows = Borland.Vcl.Units.Windows;

namespace Borland.Vcl
{
	/// <summary>The elements of the set TFormState, by ordinal.</summary>
	public enum TFormStateFlag : byte { fsCreating, fsVisible, fsShowing, fsModal, fsCreatedMDIChild, fsActivated };

	public interface IMDIForm { TFormStyle GetFormStyle(); }
	public interface IOleForm { void OnDestroy(); void OnResize(); }

	public interface IDesignerHook : IDesignerNotify
	{
		object GetService(Type AType);
		void PaintGrid();
		void PaintMenu();
		void ValidateRename(Component AComponent, string CurName, string NewName);
	}

	/// <summary>Names the designer serializer of TApplication; no designer runs here.</summary>
	public class TEXTDesignerSerializer { }

	public partial class TForm : TCustomForm
	{
		public TForm(Component AOwner) : base(AOwner) { }

		public class TFormClass : TCustomFormClass
		{
			public static new TFormClass Instance = new TFormClass();
			public TFormClass() { FInstanceTypeHandle = typeof(TForm).TypeHandle; FClassParent = TCustomFormClass.Instance; }
			public override object CreateInstance(Component AOwner) { return new TForm(AOwner); }
		}
	}

	public partial class TCustomFrame : TScrollingWinControl
	{
		public TCustomFrame(Component AOwner) : base(AOwner) { }

		public class MetaTCustomFrame : TScrollingWinControlClass
		{
			public static new MetaTCustomFrame Instance = new MetaTCustomFrame();
			public MetaTCustomFrame() { FInstanceTypeHandle = typeof(TCustomFrame).TypeHandle; FClassParent = TScrollingWinControlClass.Instance; }
			public override object CreateInstance(Component AOwner) { return new TCustomFrame(AOwner); }
		}
	}

	public partial class TScrollBox : TScrollingWinControl
	{
		public TScrollBox(Component AOwner) : base(AOwner) { }
	}

	/// <summary>A monitor: its number, bounds and work area.</summary>
	public partial class TMonitor
	{
		internal System.Windows.Forms.Screen FScreen;
		/// <summary>
		/// In this stub Handle is the monitor's position in Screen.AllScreens plus one, set by
		/// GetMonitors, not the HMONITOR that the VCL's TMonitor.Handle gives.
		/// </summary>
		internal int FHandle;
		public int Handle { get { return FHandle; } }
		public int Left { get { return FScreen.Bounds.Left; } }
		public int Top { get { return FScreen.Bounds.Top; } }
		public int Width { get { return FScreen.Bounds.Width; } }
		public int Height { get { return FScreen.Bounds.Height; } }
		public TRect BoundsRect { get { System.Drawing.Rectangle R = FScreen.Bounds; return Units.Types.Rect(R.Left, R.Top, R.Right, R.Bottom); } }
		public TRect WorkareaRect { get { System.Drawing.Rectangle R = FScreen.WorkingArea; return Units.Types.Rect(R.Left, R.Top, R.Right, R.Bottom); } }
	}

	/// <summary>The forms of the application, which one is active, and the monitors.</summary>
	public partial class TScreen
	{
		internal TWinControl FActiveControl;
		internal TCustomForm FActiveCustomForm, FFocusedForm, FLastActiveCustomForm;
		internal TForm FActiveForm;
		internal readonly TList FForms = new TList(), FCustomForms = new TList(), FSaveFocusedList = new TList();
		internal readonly List<TMonitor> FMonitors = new List<TMonitor>();
		internal readonly TFont FMenuFont = new TFont();
		internal int FPixelsPerInch;

		public TScreen()
		{
			// This stub takes the DPI from the horizontal resolution of a new 1x1 bitmap; the VCL
			// reads LOGPIXELSY from the screen's device context.
			using (System.Drawing.Bitmap B = new System.Drawing.Bitmap(1, 1))
				FPixelsPerInch = (int)Math.Round(B.HorizontalResolution);
			GetMonitors();
			ResetFonts();
		}

		public TWinControl ActiveControl { get { return FActiveControl; } }
		public TCustomForm ActiveCustomForm { get { return FActiveCustomForm; } }
		public TForm ActiveForm { get { return FActiveForm; } }
		public int FormCount { get { return FForms.Count; } }
		public TForm get_Forms(int Index) { return (TForm)FForms[Index]; }
		public int CustomFormCount { get { return FCustomForms.Count; } }
		public TCustomForm this[int Index] { get { return (TCustomForm)FCustomForms[Index]; } }
		public int MonitorCount { get { return FMonitors.Count; } }
		public TMonitor get_Monitors(int Index) { return FMonitors[Index]; }
		public TMonitor PrimaryMonitor { get { return FMonitors.Find(M => M.FScreen.Primary) ?? FMonitors[0]; } }
		public TFont MenuFont { get { return FMenuFont; } }
		public int PixelsPerInch { get { return FPixelsPerInch; } }
		public int Width { get { return Units.MultiMon.GetSystemMetrics(0); } }
		/// <summary>The rectangle all the monitors together cover.</summary>
		public TRect DesktopRect { get { System.Drawing.Rectangle R = System.Windows.Forms.SystemInformation.VirtualScreen; return Units.Types.Rect(R.Left, R.Top, R.Right, R.Bottom); } }

		internal void AddForm(TCustomForm AForm)
		{
			FCustomForms.Add(AForm);
			if (AForm is TForm) FForms.Add(AForm);
		}

		internal void RemoveForm(TCustomForm AForm)
		{
			FCustomForms.Remove(AForm);
			FForms.Remove(AForm);
			FSaveFocusedList.Remove(AForm);
			if (FLastActiveCustomForm == AForm) FLastActiveCustomForm = null;
		}

		/// <summary>Places a form that has an alignment on the work area of the primary monitor.</summary>
		internal void AlignForm(TCustomForm AForm)
		{
			TRect R = PrimaryMonitor.WorkareaRect;
			int W = AForm.Width, H = AForm.Height;
			switch (AForm.Align)
			{
				case TAlign.alTop: AForm.SetBounds(R.Left, R.Top, R.Right - R.Left, H); break;
				case TAlign.alBottom: AForm.SetBounds(R.Left, R.Bottom - H, R.Right - R.Left, H); break;
				case TAlign.alLeft: AForm.SetBounds(R.Left, R.Top, W, R.Bottom - R.Top); break;
				case TAlign.alRight: AForm.SetBounds(R.Right - W, R.Top, W, R.Bottom - R.Top); break;
				case TAlign.alClient: AForm.SetBounds(R.Left, R.Top, R.Right - R.Left, R.Bottom - R.Top); break;
			}
		}

		internal void GetMonitors()
		{
			FMonitors.Clear();
			System.Windows.Forms.Screen[] All = System.Windows.Forms.Screen.AllScreens;
			for (int I = 0; I < All.Length; I++)
				FMonitors.Add(new TMonitor { FScreen = All[I], FHandle = I + 1 });
		}

		/// <summary>
		/// In this stub this only rebuilds the monitor list; the VCL's GetMetricSettings also reads
		/// the system's font settings.
		/// </summary>
		internal void GetMetricSettings() { GetMonitors(); }

		internal void ResetFonts()
		{
			System.Drawing.Font F = System.Drawing.SystemFonts.MenuFont;
			FMenuFont.Name = F.Name;
			FMenuFont.Size = (int)Math.Round(F.SizeInPoints);
		}

		internal void UpdateLastActive() { if (FActiveCustomForm != null) FLastActiveCustomForm = FActiveCustomForm; }
	}

	/// <summary>A scroll bar of a scrolling control: its range (the content's extent) and position.</summary>
	public partial class TControlScrollBar : MarshalByRefObject
	{
		private readonly TScrollingWinControl FControl;
		private readonly TScrollBarKind FKind;
		private int FPosition, FRange, FMargin, FIncrement = 8;
		private bool FVisible = true;
		internal bool FScaled;

		public TControlScrollBar(TScrollingWinControl AControl, TScrollBarKind AKind)
		{
			FControl = AControl;
			FKind = AKind;
		}

		private int ClientSize { get { return FKind == TScrollBarKind.sbHorizontal ? FControl.ClientWidth : FControl.ClientHeight; } }
		public int Margin { get { return FMargin; } set { FMargin = value; } }
		public bool Visible { get { return FVisible; } set { FVisible = value; Update(false, true); } }
		public int Range { get { return FRange; } set { FRange = Math.Max(value, 0); Update(true, false); } }

		/// <summary>Kept inside the range; a change scrolls the control by the difference.</summary>
		public int Position
		{
			get { return FPosition; }
			set
			{
				int Old = FPosition;
				FPosition = Math.Max(0, Math.Min(value, FRange - ClientSize));
				if (FPosition == Old) return;
				if (FKind == TScrollBarKind.sbHorizontal) FControl.ScrollBy(Old - FPosition, 0); else FControl.ScrollBy(0, Old - FPosition);
				Update(false, false);
			}
		}

		public void Assign(MarshalByRefObject Source)
		{
			TControlScrollBar S = Source as TControlScrollBar;
			if (S == null) { TPersistentHelper.Assign(this, Source); return; }
			FVisible = S.FVisible;
			FRange = S.FRange;
			FPosition = S.FPosition;
			FMargin = S.FMargin;
			FIncrement = S.FIncrement;
		}

		internal bool NeedsScrollBarVisible() { return FRange > ClientSize; }
		internal bool IsScrollBarVisible() { return FVisible && NeedsScrollBarVisible(); }
		internal void ChangeBiDiPosition() { Position = FPosition; }

		/// <summary>With AutoScroll the range is the far edge of the furthest child, where it lies at position 0.</summary>
		internal void CalcAutoRange()
		{
			if (!FControl.AutoScroll) return;
			int NewRange = 0;
			for (int I = 0; I < FControl.ControlCount; I++)
			{
				TControl C = FControl.get_Controls(I);
				if (C.Visible) NewRange = Math.Max(NewRange, FPosition + (FKind == TScrollBarKind.sbHorizontal ? C.Left + C.Width : C.Top + C.Height));
			}
			FRange = NewRange + FMargin;
			Update(true, false);
		}

		/// <summary>Keeps the position inside the range after a change; the window's scroll bar gets range, page and position, shown while the range passes the client size.</summary>
		internal void Update(bool ControlSB, bool AssumeSB)
		{
			Position = FPosition;
			if (!FControl.HandleAllocated()) return;
			tagSCROLLINFO Info = new tagSCROLLINFO { nMax = FRange - 1, nPage = (uint)ClientSize, nPos = FPosition };
			if (IsScrollBarVisible()) Windows.SetScrollInfo(FControl.Handle, (int)FKind, ref Info, true);
			Windows.ShowScrollBar(FControl.Handle, (int)FKind, IsScrollBarVisible());
		}

		/// <summary>SB_LINEUP/DOWN, SB_PAGEUP/DOWN, SB_THUMBPOSITION/TRACK, SB_TOP/BOTTOM.</summary>
		internal void ScrollMessage(ref TWMScroll Msg)
		{
			switch (Msg.ScrollCode)
			{
				case 0: Position = FPosition - FIncrement; break;
				case 1: Position = FPosition + FIncrement; break;
				case 2: Position = FPosition - ClientSize; break;
				case 3: Position = FPosition + ClientSize; break;
				case 4: case 5: Position = Msg.Pos; break;
				case 6: Position = 0; break;
				case 7: Position = FRange; break;
			}
		}
	}

	/// <summary>The application's own windows: its hidden main window and the popup control window.</summary>
	public partial class TApplicationResources
	{
		public uint FHandle, FPopupControlWnd;
		public IntPtr FObjectInstance;
		public void Free() { if (FHandle != 0) Windows.DestroyWindow(FHandle); FHandle = 0; }
	}

	public struct TPopupForm
	{
		public int FormID;
		public TCustomForm Form;
		public bool WasPopup;
	}

	public struct TPopupWnd
	{
		public int ID;
		public uint ControlWnd;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct TPopupFormInfo
	{
		public int PopupID;
		public uint PopupWnd;
		public bool IsPopup;
	}

	public struct TActionExecuteFrame { public TBasicAction Action; }
	public struct TActionUpdateFrame { public TBasicAction Action; }

	/// <summary>Collects the application's visible top-most windows, up to TopWindow, for normalising.</summary>
	public class TopMostWindowsEnum
	{
		public uint TopWindow;
		public bool IncludeMain;

		public LongBool GetTopMostWindows(uint Handle, int Info)
		{
			if (Handle == TopWindow) return false;
			if ((int)Windows.IsWindowVisible(Handle) != 0 && (Windows.GetWindowLong(Handle, -20) & 8) != 0 && (IncludeMain || Handle != Units.Forms.Application.MainFormHandle))
				Units.Forms.Application.FTopMostList.Add(Handle);
			return true;
		}
	}

	/// <summary>Collects the visible windows that own visible popups.</summary>
	public class PopupOwnerWindowsEnum
	{
		public LongBool GetPopupOwnerWindows(uint Handle, int Info)
		{
			uint Owner = Windows.GetParent(Handle);
			if (Owner != 0 && (int)Windows.IsWindowVisible(Handle) != 0 && Units.Forms.Application.FPopupOwners.IndexOf(Owner) < 0)
				Units.Forms.Application.FPopupOwners.Add(Owner);
			return true;
		}
	}

	/// <summary>Destroys the popup windows that are owned by FOwner and belong to no control, unless the owner is only recreated (Data 1).</summary>
	public class TFindPopupControlWnd
	{
		public uint FOwner;

		public LongBool DestroyPopupWindow(uint Window, int Data)
		{
			if (Data == 0 && Windows.GetParent(Window) == FOwner && (Windows.GetWindowLong(Window, -16) & 0x40000000) == 0 && Units.Controls.FindControl(Window) == null)
				Windows.DestroyWindow(Window);
			return true;
		}
	}

	public class TMDIClientWindow : THwndWrapper
	{
		public TMDIClientWindow(uint AHandle) : base(AHandle) { }
	}

	public static class FormStyleConsts { public static readonly uint[] HWND_STYLE = { 0xFFFFFFFE, 0xFFFFFFFF }; }
	public static class WindowStateConsts { public static readonly int[] ShowCommands = { 1, 6, 3 }; }
	public static class ShowActionConsts { public static readonly int[] ShowCommands = { 9, 7, 3 }; }
	public static class LayeredAttribConsts { public static readonly uint[] cUseAlpha = { 0, 2 }, cUseColorKey = { 0, 1 }; }
	public static class FormsData { public static readonly uint[] ShowFlags = { 0x97, 0x57 }; }
}

namespace Borland.Vcl.Units
{
	public static partial class Forms
	{
		public static readonly uint RM_TaskbarCreated = Windows.RegisterWindowMessage("TaskbarCreated");
		public static readonly THintWindow.MetaTHintWindow HintWindowClass = THintWindow.MetaTHintWindow.Instance;
		public static readonly TFNTimerProc HintTimerDelegate = (W, M, Id, T) => Application.HintTimerExpired();
		public static int FocusCount;
		public static bool FocusMessages = true;
		public static bool AppVisible;
		public static bool DisablingWindows;
		public static int IdleTimerHandle;
		public static TFNTimerProc IdleTimerDelegate;
		internal static int FHintHooks;
		public static readonly TScreen Screen = new TScreen();
		public static readonly TApplication Application = new TApplication();

		public static void IdleTimerProc(uint hWnd, uint uMsg, uint idEvent, uint dwTime)
		{
			Windows.KillTimer(0, (uint)IdleTimerHandle);
			IdleTimerHandle = 0;
			Application.DoActionIdle();
		}

		/// <summary>Watching the application's messages to take the hint away; the hint checks them in IsHintMsg here.</summary>
		public static void HookHintHooks() { FHintHooks++; }
		/// <summary>
		/// In this stub, HookHintHooks above and this method only keep a count in FHintHooks; the
		/// VCL versions install and remove a message hook for the hint.
		/// </summary>
		public static void UnhookHintHooks() { if (FHintHooks > 0) FHintHooks--; }

		/// <summary>Frees what the application owns (its forms) at the end of the run.</summary>
		public static void DoneApplication()
		{
			Application.ShowHint = false;
			TComponentHelper.Destroying(Application);
			TComponentHelper.DestroyComponents(Application);
		}

		public static TCustomForm GetParentForm(TControl Control, bool TopForm = true)
		{
			TCustomForm Result = null;
			for (; Control != null; Control = Control.Parent)
				if (Control is TCustomForm)
				{
					Result = (TCustomForm)Control;
					if (!TopForm) break;
				}
			return Result;
		}

		public static string GetHint(TControl Control)
		{
			for (; Control != null; Control = Control.Parent)
				if (!string.IsNullOrEmpty(Control.Hint)) return Control.Hint;
			return "";
		}

		public static TControl GetHintControl(TControl Control)
		{
			while (Control != null && !Control.ShowHint) Control = Control.Parent;
			return Control;
		}

		/// <summary>Tells the forms nested in Control's parents, inside Form, that they were activated or deactivated.</summary>
		public static void DoNestedActivation(uint Msg, TWinControl Control, TCustomForm Form)
		{
			for (TWinControl C = Control != null ? Control.Parent : null; C != null && C != Form; C = C.Parent)
				if (C is TCustomForm) C.Perform(Msg, 0, 0);
		}

		/// <summary>Sends a focus message; false when the focus moved while it was handled.</summary>
		public static bool SendFocusMessage(uint Window, int Msg)
		{
			int Count = FocusCount;
			SendMessage(Window, (uint)Msg, 0, 0);
			return FocusCount == Count;
		}

		public static uint GetNonToolWindowPopupParent(uint WndParent)
		{
			uint Result = Windows.GetParent(WndParent);
			while (Result != 0 && (Windows.GetWindowLong(Result, -20) & 0x80) != 0) Result = Windows.GetParent(Result);
			return Result != 0 ? Result : Application.MainForm != null ? Application.MainForm.Handle : Application.Handle;
		}

		/// <summary>The first visible, enabled, top-most window of the application other than ActiveWindow.</summary>
		public static uint FindTopMostWindow(uint ActiveWindow)
		{
			uint Result = 0;
			// EnumWindows visits every top-level window on the desktop and skips only
			// Application.Handle, so the result can be another program's window; the VCL
			// enumerates only the current thread's windows.
			Windows.EnumWindows((H, L) =>
			{
				if (H == ActiveWindow || H == Application.Handle || (int)Windows.IsWindowVisible(H) == 0 || (int)Windows.IsWindowEnabled(H) == 0 || (Windows.GetWindowLong(H, -20) & 8) == 0) return true;
				Result = H;
				return false;
			}, 0);
			return Result;
		}

		/// <summary>Disables the application's enabled, visible windows but ActiveWindow (around a modal box); the list brings them back.</summary>
		public static object DisableTaskWindows(uint ActiveWindow)
		{
			List<uint> Result = new List<uint>();
			DisablingWindows = true;
			try
			{
				// As above, all top-level windows on the desktop are enumerated, so other
				// programs' visible, enabled windows are disabled as well; the VCL disables only
				// the current thread's windows.
				Windows.EnumWindows((H, L) =>
				{
					if (H != ActiveWindow && (int)Windows.IsWindowVisible(H) != 0 && (int)Windows.IsWindowEnabled(H) != 0)
					{
						Result.Add(H);
						Windows.EnableWindow(H, false);
					}
					return true;
				}, 0);
			}
			finally
			{
				DisablingWindows = false;
			}
			return Result;
		}

		public static void EnableTaskWindows(object WindowList)
		{
			foreach (uint H in (List<uint>)WindowList) Windows.EnableWindow(H, true);
		}

		public static bool ForegroundTask() { return Windows.GetActiveWindow() != 0; }
		public static int SaveFocusState() { return (int)Windows.GetFocus(); }
		public static void RestoreFocusState(int FocusState) { if (FocusState != 0) Windows.SetFocus((uint)FocusState); }
		/// <summary>
		/// This stub calls plain ShowWindow; the VCL turns the system's window animation off around
		/// the call and restores it afterwards.
		/// </summary>
		public static void ShowWinNoAnimate(uint Handle, int CmdShow) { Windows.ShowWindow(Handle, CmdShow); }
		/// <summary>
		/// Fixed to true in this stub; the VCL answers by whether the system provides
		/// SetLayeredWindowAttributes.
		/// </summary>
		public static bool SupportsLayeredWindowAttributes { get { return true; } }

		public static void ShowMDIClientEdge(int ClientHandle, bool ShowEdge)
		{
			int Style = Windows.GetWindowLong((uint)ClientHandle, -20);
			Windows.SetWindowLong((uint)ClientHandle, -20, ShowEdge ? Style | 0x200 : Style & ~0x200);
		}
	}
}
