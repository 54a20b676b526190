/*
 * Runs a VCL application's message loop and its hidden application window. Run repeatedly calls
 * HandleMessage, which either takes one queued message through ProcessMessage (OnMessage,
 * pre-processing, hint, MDI, key and dialog filters before TranslateMessage/DispatchMessage) or
 * calls Idle to update hints, actions and synchronized calls and then wait. CreateHandle registers
 * and creates the application window and redirects its window procedure to WndProc, which runs the
 * registered window hooks first and then handles system commands, activation, enabling, session
 * end, help and the CM_ messages. Hints are driven by a timer whose mode switches between showing
 * and hiding, while top-most windows and owned popups are demoted or hidden under nesting
 * counters, so paired calls must balance. Help requests pass through form and application OnHelp
 * handlers before the help system is called.
 */
namespace Borland.Vcl {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Borland.Delphi;
    
    
    [
        Borland.Delphi.TUnitName("Borland.Vcl.Forms"), 
        System.ComponentModel.Design.Serialization.RootDesignerSerializerAttribute(typeof(TEXTDesignerSerializer), typeof(TEXTDesignerSerializer), false)
    ]
    public partial class TApplication : Component, System.IDisposable {
        /// <summary>
        /// Win32 window message identifiers that WndProc and the message filters compare against.
        /// </summary>
        private const int WM_NULL = 0x0000;
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_ENABLE = 0x000A;
        private const int WM_PAINT = 0x000F;
        private const int WM_CLOSE = 0x0010;
        private const int WM_QUERYENDSESSION = 0x0011;
        private const int WM_QUIT = 0x0012;
        private const int WM_ERASEBKGND = 0x0014;
        private const int WM_ENDSESSION = 0x0016;
        private const int WM_WININICHANGE = 0x001A;
        private const int WM_ACTIVATEAPP = 0x001C;
        private const int WM_FONTCHANGE = 0x001D;
        private const int WM_CANCELMODE = 0x001F;
        private const int WM_ICONERASEBKGND = 0x0027;
        private const int WM_QUERYDRAGICON = 0x0037;
        private const int WM_HELP = 0x0053;
        private const int WM_SETICON = 0x0080;
        private const int WM_KEYFIRST = 0x0100;
        private const int WM_KEYLAST = 0x0108;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int WM_CTLCOLORMSGBOX = 0x0132;
        private const int WM_CTLCOLOREDIT = 0x0133;
        private const int WM_CTLCOLORLISTBOX = 0x0134;
        private const int WM_CTLCOLORBTN = 0x0135;
        private const int WM_CTLCOLORDLG = 0x0136;
        private const int WM_CTLCOLORSCROLLBAR = 0x0137;
        private const int WM_CTLCOLORSTATIC = 0x0138;
        private const int WM_THEMECHANGED = 0x031A;

        /// <summary>
        /// Control messages numbered from CM_BASE; CN_BASE is added to a Win32 message number to
        /// form the notification that is reflected to a control, as in WndProc's WM_CTLCOLOR
        /// handling and IsKeyMsg.
        /// </summary>
        private const int CM_BASE = 0xB000;
        private const int CM_ACTIVATE = CM_BASE + 0;
        private const int CM_DEACTIVATE = CM_BASE + 1;
        private const int CM_APPKEYDOWN = CM_BASE + 22;
        private const int CM_APPSYSCOMMAND = CM_BASE + 23;
        private const int CM_FOCUSTOPMOST = CM_BASE + 26;
        private const int CM_ICONCHANGED = CM_BASE + 29;
        private const int CM_INVOKEHELP = CM_BASE + 31;
        private const int CM_DIALOGHANDLE = CM_BASE + 49;
        private const int CM_BIDIMODECHANGED = CM_BASE + 61;
        private const int CM_RESHOWHINT = CM_BASE + 65;
        private const int CM_CREATEPOPUP = CM_BASE + 73;
        private const int CM_HINTSHOW = CM_BASE + 304;
        private const uint CN_BASE = 0xBC00;

        /// <summary>
        /// System command codes; WndProc masks WParam with 0xFFF0 before comparing, because the low
        /// four bits of a WM_SYSCOMMAND code are used by the system.
        /// </summary>
        private const int SC_SIZE = 0xF000;
        private const int SC_MOVE = 0xF010;
        private const int SC_MINIMIZE = 0xF020;
        private const int SC_MAXIMIZE = 0xF030;
        private const int SC_RESTORE = 0xF120;

        /// <summary>
        /// SetWindowPos flags; the top-most routines combine NOSIZE, NOMOVE, NOACTIVATE and
        /// NOOWNERZORDER so that only the Z-order changes.
        /// </summary>
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_NOREDRAW = 0x0008;
        private const int SWP_NOACTIVATE = 0x0010;
        private const int SWP_SHOWWINDOW = 0x0040;
        private const int SWP_NOOWNERZORDER = 0x0200;

        /// <summary>
        /// Special insert-after values for SetWindowPos, the unsigned forms of -1 and -2.
        /// </summary>
        private const uint HWND_TOPMOST = 0xFFFFFFFF;
        private const uint HWND_NOTOPMOST = 0xFFFFFFFE;

        private const int GWL_WNDPROC = -4;
        private const int GWL_EXSTYLE = -20;
        private const int GCL_HICON = -14;
        private const int GW_HWNDPREV = 3;
        private const int WS_EX_TOPMOST = 0x0008;
        /// <summary>
        /// Window style passed to CreateWindow for the application window.
        /// </summary>
        private const uint AppWindowStyle = 0x84CA0000;

        private const int ICON_BIG = 1;
        private const int IDI_APPLICATION = 32512;

        private const int SW_HIDE = 0;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_MINIMIZE = 6;
        private const int SW_SHOWMINNOACTIVE = 7;
        private const int SW_RESTORE = 9;

        private const int SM_CXSCREEN = 0;
        private const int SM_CYSCREEN = 1;
        private const int SM_CYCURSOR = 14;

        private const int PM_REMOVE = 1;
        private const int MB_ICONSTOP = 0x0010;
        private const int MB_RTLREADING = 0x100000;
        private const int MONITOR_DEFAULTTONEAREST = 2;

        private const int HELP_CONTEXT = 1;
        private const int HELP_CONTENTS = 3;
        private const int HELP_SETCONTENTS = 5;
        private const int HELP_CONTEXTPOPUP = 8;
        private const int HELP_KEY = 0x0101;
        private const int HELP_COMMAND = 0x0102;
        private const int HELP_PARTIALKEY = 0x0105;

        /// <summary>
        /// Holds the application window handle, the popup control window and the window procedure
        /// instance; GetHandle and GetPopupControlWnd return 0 while this is null.
        /// </summary>
        internal TApplicationResources FResources;

        /// <summary>
        /// Changed through SetBiDiMode, which tells every form when the value differs.
        /// </summary>
        internal TBiDiMode FBiDiMode;

        internal string FBiDiKeyboard;

        internal string FNonBiDiKeyboard;

        /// <summary>
        /// First TForm created by CreateForm; ControlDestroyed clears it when that form is
        /// destroyed.
        /// </summary>
        internal TForm FMainForm;

        /// <summary>
        /// Control under the cursor at the last idle pass, written by DoMouseIdle; Idle cancels the
        /// hint while it is null.
        /// </summary>
        internal TControl FMouseControl;

        /// <summary>
        /// Fetched on first need by ValidateHelpSystem and dropped in Dispose.
        /// </summary>
        internal IHelpSystem FHelpSystem;

        internal string FHelpFile;

        /// <summary>
        /// Current long hint text, assigned on every idle pass through the Hint property.
        /// </summary>
        internal string FHint;

        /// <summary>
        /// True while a hint is showing; HintMouseMessage then uses the short pause and can show
        /// the next hint at once.
        /// </summary>
        internal bool FHintActive;

        internal bool FUpdateFormatSettings;

        internal bool FUpdateMetricSettings;

        internal bool FShowMainForm;

        internal TColor FHintColor;

        /// <summary>
        /// Control whose hint is pending or shown; null means no hint is in progress, and
        /// CancelHint returns immediately in that state.
        /// </summary>
        internal TControl FHintControl;

        /// <summary>
        /// Screen rectangle of the hinted control; with the same control, moving the cursor outside
        /// it counts as a change in HintMouseMessage.
        /// </summary>
        internal TRect FHintCursorRect;

        /// <summary>
        /// Hide delay in milliseconds, used as HideTimeout in ActivateHint.
        /// </summary>
        internal int FHintHidePause;

        /// <summary>
        /// Delay in milliseconds before the first hint appears.
        /// </summary>
        internal int FHintPause;

        internal bool FHintShortCuts;

        /// <summary>
        /// Delay in milliseconds used when the cursor moves to another control while a hint is
        /// already active.
        /// </summary>
        internal int FHintShortPause;

        /// <summary>
        /// Created by SetShowHint or ActivateHintWindowClass and freed when ShowHint is switched
        /// off.
        /// </summary>
        internal THintWindow FHintWindow;

        internal bool FShowHint;

        /// <summary>
        /// Decides what HintTimerExpired does when the hint timer fires.
        /// </summary>
        internal TTimerMode FTimerMode;

        /// <summary>
        /// Hint timer id from SetTimer; 0 means no hint timer is running.
        /// </summary>
        internal System.UInt16 FTimerHandle;

        /// <summary>
        /// Title kept until the window exists; CreateHandle passes it to CreateWindow and then
        /// clears it, after which the window caption holds the title.
        /// </summary>
        internal string FTitle;

        /// <summary>
        /// Window handles read after the enumeration in DoNormalizeTopMosts and made top-most again
        /// by RestoreTopMosts, which then clears the list.
        /// </summary>
        internal TList FTopMostList;

        /// <summary>
        /// Nesting count of normalize calls; only the step from 0 to 1 demotes windows, and only
        /// the step back to 0 restores them.
        /// </summary>
        internal int FTopMostLevel;

        /// <summary>
        /// Owners whose popups were hidden; created on first use in DoShowOwnedPopups and cleared
        /// when the last hide is undone.
        /// </summary>
        internal TList FPopupOwners;

        /// <summary>
        /// Nesting count of hide requests in DoShowOwnedPopups.
        /// </summary>
        internal int FPopupLevel;

        internal TIcon FIcon;

        /// <summary>
        /// Set when ProcessMessage takes WM_QUIT; Run's loop ends on it through Terminated.
        /// </summary>
        internal bool FTerminate;

        /// <summary>
        /// Updated from WM_ACTIVATEAPP in WndProc.
        /// </summary>
        internal bool FActive;

        internal bool FAllowTesting;

        internal int FTestLib;

        /// <summary>
        /// True only after CreateHandle made the window in this instance; when a handle is assigned
        /// through SetHandle it stays false, and the dialog handle, title and help paths then act
        /// through messages to that handle.
        /// </summary>
        internal bool FHandleCreated;

        internal bool FRunning;

        /// <summary>
        /// Window hooks that WndProc calls in the order they were added; the first one to return
        /// true ends processing of the message.
        /// </summary>
        internal TList FWindowHooks;

        /// <summary>
        /// Token from DisableTaskWindows, saved when the application window is disabled and handed
        /// to EnableTaskWindows when it is enabled again.
        /// </summary>
        internal Object FWindowList;

        /// <summary>
        /// Window given to IsDialogMessage in the message loop; 0 turns that filter off.
        /// </summary>
        internal System.UInt32 FDialogHandle;

        internal bool FAutoDragDocking;

        /// <summary>
        /// Milliseconds between action updates at idle time; 0 or less updates actions on every
        /// idle pass.
        /// </summary>
        internal int FActionUpdateDelay;

        /// <summary>
        /// Depth of nested modal loops, changed by ModalStarted and ModalFinished.
        /// </summary>
        internal int FModalLevel;

        /// <summary>
        /// Next popup id; AddPopupForm only ever increments it, so ids are not reused even when
        /// slots are.
        /// </summary>
        internal int FCurrentPopupID;

        /// <summary>
        /// Popup registrations; a slot whose FormID is -1 is free and may be reused by
        /// AddPopupForm.
        /// </summary>
        internal TPopupForm[] FPopupForms;

        internal TPopupMode FModalPopupMode;

        internal TActionEvent FOnActionExecute;

        internal TActionEvent FOnActionUpdate;

        internal TExceptionEvent FOnException;

        internal TGetHandleEvent FOnGetActiveFormHandle;

        internal TGetHandleEvent FOnGetMainFormHandle;

        internal TMessageEvent FOnMessage;

        internal TNotifyEvent FOnModalBegin;

        internal TNotifyEvent FOnModalEnd;

        internal THelpEvent FOnHelp;

        internal TNotifyEvent FOnHint;

        internal TIdleEvent FOnIdle;

        internal TNotifyEvent FOnDeactivate;

        internal TNotifyEvent FOnActivate;

        internal TNotifyEvent FOnMinimize;

        internal TNotifyEvent FOnRestore;

        internal TShortCutEvent FOnShortCut;

        internal TShowHintEvent FOnShowHint;

        internal TSettingChangeEvent FOnSettingChange;

        internal TNotifyEvent FOnShutDown;

        /// <summary>
        /// Makes Dispose run its cleanup at most once.
        /// </summary>
        protected internal bool Disposed_;

        /// <summary>
        /// Used both as a window hook, installed by SetHandle, and called directly by WndProc for
        /// every message. On the taskbar-created registered message or WM_WININICHANGE it reloads
        /// format settings and screen metrics when the matching Update flags are set. It always
        /// returns false, so as a hook it never stops the hook chain and WndProc still handles the
        /// message.
        /// </summary>
        internal bool CheckIniChange(ref TMessage Message) {
            bool Result = false;
            if (Message.Msg == Borland.Vcl.Units.Forms.RM_TaskbarCreated || Message.Msg == WM_WININICHANGE) {
                if (UpdateFormatSettings) {
                    Borland.Vcl.Units.Windows.SetThreadLocale(1024u);
                    Borland.Vcl.Units.SysUtils.GetFormatSettings();
                }
                if (UpdateMetricSettings) {
                    Borland.Vcl.Units.Forms.Screen.GetMetricSettings();
                }
                // Fonts are reset here only for taskbar re-creation; WM_FONTCHANGE resets them
                // separately in WndProc.
                if (Message.Msg == Borland.Vcl.Units.Forms.RM_TaskbarCreated) {
                    Borland.Vcl.Units.Forms.Screen.ResetFonts();
                }
            }
            return Result;
        }

        /// <summary>
        /// Asks the active form first and the main form second; the short-circuit OR means the main
        /// form is not asked once the active form handles the action. When the active form is the
        /// main form, object.Equals is true, so that form is asked only once. Returns false when
        /// neither form exists.
        /// </summary>
        internal bool DispatchActionCall(bool Execute, TBasicAction Action) {
            bool Result = false;
            TCustomForm ActiveForm = Borland.Vcl.Units.Forms.Screen.ActiveForm;
            if ((object)ActiveForm != null || (object)MainForm != null) {
                if (Execute) {
                    Result = ((object)ActiveForm != null && ActiveForm.ActionExecute(Action)) ||
                        (!object.Equals(MainForm, ActiveForm) && (object)MainForm != null && MainForm.ActionExecute(Action));
                } else {
                    Result = ((object)ActiveForm != null && ActiveForm.ActionUpdate(Action)) ||
                        (!object.Equals(MainForm, ActiveForm) && (object)MainForm != null && MainForm.ActionUpdate(Action));
                }
            }
            return Result;
        }

        /// <summary>
        /// Only forms with an allocated, visible and enabled window run UpdateActions;
        /// HandleAllocated is tested first so the window calls only ever see existing handles.
        /// </summary>
        internal void DoActionIdle() {
            for (int I = 0; I <= Borland.Vcl.Units.Forms.Screen.CustomFormCount - 1; I++) {
                TCustomForm Form = Borland.Vcl.Units.Forms.Screen[I];
                if (Form.HandleAllocated() && (int)Borland.Vcl.Units.Windows.IsWindowVisible(Form.Handle) != 0
                    && (int)Borland.Vcl.Units.Windows.IsWindowEnabled(Form.Handle) != 0) {
                    Form.UpdateActions();
                }
            }
        }

        /// <summary>
        /// Finds the control under the screen cursor and caches it in FMouseControl; the return
        /// value is what Idle uses to pick the hint text.
        /// </summary>
        internal TControl DoMouseIdle() {
            TPoint P;
            Borland.Vcl.Units.Windows.GetCursorPos(out P);
            TControl Control = Borland.Vcl.Units.Controls.FindDragTarget(P, true);
            if (!object.Equals(FMouseControl, Control)) {
                FMouseControl = Control;
            }
            return Control;
        }

        /// <summary>
        /// On the first nesting level it enumerates top-level windows, then moves each collected
        /// window just below the window that precedes the application window in Z-order. The level
        /// is incremented on every call, even when nothing is moved, so each call needs a matching
        /// RestoreTopMosts. IncludeMain is passed to the enumeration context and is true only from
        /// NormalizeAllTopMosts.
        /// </summary>
        internal void DoNormalizeTopMosts(bool IncludeMain) {
            if (Borland.Vcl.Units.Forms.Application.Handle != 0) {
                if (FTopMostLevel == 0) {
                    TopMostWindowsEnum Context = new TopMostWindowsEnum();
                    Context.TopWindow = Handle;
                    Context.IncludeMain = IncludeMain;
                    Borland.Vcl.Units.Windows.EnumWindows(new TFNWndEnumProc(Context.GetTopMostWindows), 0);
                    if (FTopMostList.Count != 0) {
                        // If the window above the application window is itself top-most, inserting
                        // after it would leave the collected windows in the top-most band, so
                        // HWND_NOTOPMOST is used instead.
                        Context.TopWindow = Borland.Vcl.Units.Windows.GetWindow(Context.TopWindow, GW_HWNDPREV);
                        if ((Borland.Vcl.Units.Windows.GetWindowLong(Context.TopWindow, GWL_EXSTYLE) & WS_EX_TOPMOST) != 0) {
                            Context.TopWindow = HWND_NOTOPMOST;
                        }
                        // The list is walked from its end, so each window in turn is placed
                        // directly below the same reference window.
                        for (int I = FTopMostList.Count - 1; I >= 0; I--) {
                            Borland.Vcl.Units.Windows.SetWindowPos((uint)FTopMostList[I], Context.TopWindow, 0, 0, 0, 0,
                                SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE | SWP_NOOWNERZORDER);
                        }
                    }
                }
                FTopMostLevel++;
            }
        }

        /// <summary>
        /// Offers the request to the form of the active control, then to the active custom form if
        /// that is a different form, then to the application's OnHelp, stopping at the first
        /// handler that returns true. CallHelp is reset to true first, so a handler must clear it
        /// to keep the help system from being called.
        /// </summary>
        internal bool DoOnHelp(System.UInt16 Command, object Data, ref bool CallHelp) {
            bool Result = false;
            TCustomForm Form = null;
            CallHelp = true;
            if ((object)Borland.Vcl.Units.Forms.Screen.ActiveControl != null) {
                Form = Borland.Vcl.Units.Forms.GetParentForm(Borland.Vcl.Units.Forms.Screen.ActiveControl, false);
                if ((object)Form != null && Form.FOnHelp != null) {
                    Result = Form.FOnHelp.Invoke(Command, Data, ref CallHelp);
                }
            }
            if (!Result) {
                if ((object)Borland.Vcl.Units.Forms.Screen.ActiveCustomForm != null
                    && !object.Equals(Borland.Vcl.Units.Forms.Screen.ActiveCustomForm, Form)) {
                    Form = Borland.Vcl.Units.Forms.Screen.ActiveCustomForm;
                    if ((object)Form != null && Form.FOnHelp != null) {
                        Result = Form.FOnHelp.Invoke(Command, Data, ref CallHelp);
                    }
                }
                if (!Result && FOnHelp != null) {
                    Result = FOnHelp.Invoke(Command, Data, ref CallHelp);
                }
            }
            return Result;
        }

        /// <summary>
        /// A hide (Show false) at level 0 enumerates owner windows and hides their owned popups,
        /// and every hide raises the level. A show lowers the level and reshows the popups only
        /// when it reaches 0; a show at level 0 does nothing. For example, two hides then one show
        /// leave the popups hidden at level 1, and the second show reshows them and clears the
        /// list.
        /// </summary>
        internal void DoShowOwnedPopups(bool Show) {
            if (Borland.Vcl.Units.Forms.Application.Handle != 0) {
                if (FPopupOwners == null) {
                    FPopupOwners = new TList();
                }
                if (!Show) {
                    if (FPopupLevel == 0) {
                        PopupOwnerWindowsEnum Context = new PopupOwnerWindowsEnum();
                        Borland.Vcl.Units.Windows.EnumWindows(new TFNWndEnumProc(Context.GetPopupOwnerWindows), 0);
                        if (FPopupOwners.Count > 0) {
                            for (int I = FPopupOwners.Count - 1; I >= 0; I--) {
                                // The LongBool argument is -(Show ? 1 : 0), which is 0 in this
                                // branch and -1 in the show branch below.
                                Borland.Vcl.Units.Windows.ShowOwnedPopups((uint)FPopupOwners[I], (Borland.Delphi.LongBool)(-(Show ? 1 : 0)));
                            }
                        }
                    }
                    FPopupLevel++;
                } else if (FPopupLevel > 0) {
                    FPopupLevel--;
                    if (FPopupLevel == 0) {
                        if (FPopupOwners.Count > 0) {
                            for (int I = FPopupOwners.Count - 1; I >= 0; I--) {
                                Borland.Vcl.Units.Windows.ShowOwnedPopups((uint)FPopupOwners[I], (Borland.Delphi.LongBool)(-(Show ? 1 : 0)));
                            }
                        }
                        FPopupOwners.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the active custom form's help file when its field is non-empty, otherwise uses
        /// the application's HelpFile.
        /// </summary>
        internal string GetCurrentHelpFile() {
            TCustomForm Form = Borland.Vcl.Units.Forms.Screen.ActiveCustomForm;
            if ((object)Form != null && !string.IsNullOrEmpty(Form.FHelpFile)) {
                return Form.HelpFile;
            }
            return HelpFile;
        }

        /// <summary>
        /// When the window was not created here, the value is read with CM_DIALOGHANDLE and WParam
        /// 1 from the window behind the assigned handle, which WndProc answers from its own
        /// FDialogHandle.
        /// </summary>
        internal System.UInt32 GetDialogHandle() {
            if (!FHandleCreated) {
                return (uint)Borland.Vcl.Units.Forms.SendMessage(Handle, CM_DIALOGHANDLE, 1, 0);
            }
            return FDialogHandle;
        }

        /// <summary>
        /// Tries OnGetActiveFormHandle, then the system's active window, then the last active popup
        /// of the application window; a result of 0 at each step passes to the next.
        /// </summary>
        internal System.UInt32 GetActiveFormHandle() {
            uint Result = 0;
            if (FOnGetActiveFormHandle != null) {
                FOnGetActiveFormHandle.Invoke(ref Result);
            }
            if (Result == 0) {
                Result = Borland.Vcl.Units.Windows.GetActiveWindow();
            }
            if (Result == 0) {
                Result = Borland.Vcl.Units.Windows.GetLastActivePopup(Handle);
            }
            return Result;
        }

        /// <summary>
        /// The handler result wins; the main form's handle is the fallback, and 0 is returned when
        /// there is neither.
        /// </summary>
        internal System.UInt32 GetMainFormHandle() {
            uint Result = 0;
            if (FOnGetMainFormHandle != null) {
                FOnGetMainFormHandle.Invoke(ref Result);
            }
            if (Result == 0 && (object)FMainForm != null) {
                Result = FMainForm.Handle;
            }
            return Result;
        }

        internal string GetExeName() {
            // ParamStr(0), the path of the running program.
            return Borland.Delphi.Units.System.ParamStr(0);
        }

        /// <summary>
        /// Falls back to the stock application icon when the Icon object has no handle.
        /// </summary>
        internal System.UInt32 GetIconHandle() {
            uint Result = Icon.Handle;
            if (Result == 0) {
                Result = Borland.Vcl.Units.Windows.LoadIcon(0, IDI_APPLICATION);
            }
            return Result;
        }

        /// <summary>
        /// Once the window exists, the title is the window caption, read into a 256-character
        /// buffer so longer captions are cut; before that it is the stored FTitle.
        /// </summary>
        internal string GetTitle() {
            if (FHandleCreated) {
                System.Text.StringBuilder Buffer = new System.Text.StringBuilder(256);
                Borland.Vcl.Units.Windows.GetWindowText(Handle, Buffer, Buffer.Capacity);
                return Buffer.ToString();
            }
            return FTitle;
        }

        internal System.UInt32 GetHandle() {
            if (FResources != null) {
                return FResources.FHandle;
            }
            return 0;
        }

        internal System.UInt32 GetPopupControlWnd() {
            if (FResources != null) {
                return FResources.FPopupControlWnd;
            }
            return 0;
        }

        /// <summary>
        /// The hint timer is stopped first, so each started timer fires once. Show mode displays
        /// the hint at the current cursor position; hide mode only hides the window and leaves
        /// FHintControl set.
        /// </summary>
        internal void HintTimerExpired() {
            StopHintTimer();
            TTimerMode Mode = FTimerMode;
            if (Mode == TTimerMode.tmShow) {
                TPoint Pt;
                Borland.Vcl.Units.Windows.GetCursorPos(out Pt);
                ActivateHint(Pt);
            } else if (Mode == TTimerMode.tmHide) {
                HideHint();
            }
        }

        /// <summary>
        /// With new-style controls the icon is set both as the big window icon and as the class
        /// icon; otherwise a minimized window is invalidated because WndProc paints the icon itself
        /// in DoPaintIcon. Every form is told afterwards with CM_ICONCHANGED.
        /// </summary>
        internal void IconChanged(Object Sender) {
            if (Borland.Vcl.Units.Controls.NewStyleControls) {
                Borland.Vcl.Units.Forms.SendMessage(Handle, WM_SETICON, ICON_BIG, (int)GetIconHandle());
                Borland.Vcl.Units.Windows.SetClassLong(Handle, GCL_HICON, (int)GetIconHandle());
            } else if ((int)Borland.Vcl.Units.Windows.IsIconic(Handle) != 0) {
                Borland.Vcl.Units.Windows.InvalidateRect(Handle, System.IntPtr.Zero, (Borland.Delphi.LongBool)(-1));
            }
            NotifyForms(CM_ICONCHANGED);
        }

        /// <summary>
        /// Data is read by command: context commands pass it as a help context, key, command and
        /// partial-key commands treat a non-zero value as a pointer to an ANSI string (0 becomes an
        /// empty string), and other commands pass it unchanged. Form is only set when no handler
        /// returned true, so a handler that returns true but leaves CallHelp set sends the request
        /// to the application help file rather than a form's.
        /// </summary>
        internal bool InvokeHelp(System.UInt16 Command, System.Int32 Data) {
            bool CallHelp = true;
            TCustomForm Form = null;
            bool Result;
            switch (Command) {
            case HELP_CONTEXT:
            case HELP_SETCONTENTS:
            case HELP_CONTEXTPOPUP:
                Result = DoOnHelp(Command, (THelpContext)Data, ref CallHelp);
                break;
            case HELP_KEY:
            case HELP_COMMAND:
            case HELP_PARTIALKEY:
                if (Data != 0) {
                    string Str = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(new System.IntPtr(Data));
                    Result = DoOnHelp(Command, Str, ref CallHelp);
                } else {
                    Result = DoOnHelp(Command, "", ref CallHelp);
                }
                break;
            default:
                Result = DoOnHelp(Command, Data, ref CallHelp);
                break;
            }

            // Help is suppressed for a form in design state, and for a hidden form with the
            // minimum tab order and no active control.
            if (!Result) {
                Form = Borland.Vcl.Units.Forms.Screen.ActiveCustomForm;
                if ((object)Form != null && (TComponentHelper.get_ComponentState(Form) & TComponentState.csDesigning) != 0) {
                    CallHelp = false;
                }
                if ((object)Form != null && Form.TabOrder == TTabOrder.MinValue && !Form.Visible && (object)Form.ActiveControl == null) {
                    CallHelp = false;
                }
            }

            // A form's own help file is used with the form's window; otherwise the application
            // help file is used with the main form's window, or the application window when there
            // is no main form.
            if (CallHelp) {
                if ((object)Form != null && Form.HandleAllocated() && !string.IsNullOrEmpty(Form.FHelpFile)) {
                    uint Wnd = Form.Handle;
                    if (ValidateHelpSystem()) {
                        Result = HelpSystem.Hook((int)Wnd, Form.FHelpFile, Command, Data);
                    }
                } else if (!string.IsNullOrEmpty(FHelpFile)) {
                    uint Wnd = Handle;
                    if ((object)FMainForm != null) {
                        Wnd = FMainForm.Handle;
                    }
                    if (ValidateHelpSystem()) {
                        Result = HelpSystem.Hook((int)Wnd, FHelpFile, Command, Data);
                    }
                } else if (!FHandleCreated) {
                    Borland.Vcl.Units.Windows.PostMessage(Handle, CM_INVOKEHELP, Command, Data);
                }
            }
            return Result;
        }

        /// <summary>
        /// Sends the message synchronously with Perform to every form in Screen.Forms, with both
        /// parameters 0.
        /// </summary>
        internal void NotifyForms(System.UInt16 Msg) {
            for (int I = 0; I <= Borland.Vcl.Units.Forms.Screen.FormCount - 1; I++) {
                Borland.Vcl.Units.Forms.Screen.get_Forms(I).Perform((uint)Msg, 0, 0);
            }
        }

        /// <summary>
        /// Window procedure of the popup control window: it agrees to end the session, and for
        /// CM_CREATEPOPUP it finds the first registered popup whose id matches. A form that was
        /// registered with an internal popup parent is recreated as a popup of the owner from the
        /// message; any other form only has its handle ensured and its control state updated.
        /// </summary>
        internal void PopupControlProc(ref TMessage Message) {
            if (Message.Msg == WM_QUERYENDSESSION) {
                Message.Result = 1;
            } else if (Message.Msg == CM_CREATEPOPUP) {
                TCMCreatePopup CreateMsg = new TCMCreatePopup(Message);
                int Count = FPopupForms != null ? FPopupForms.Length : 0;
                for (int I = 0; I < Count; I++) {
                    if (FPopupForms[I].FormID == CreateMsg.PopupID && (object)FPopupForms[I].Form != null) {
                        if (FPopupForms[I].WasPopup) {
                            FPopupForms[I].Form.RecreateAsPopup(CreateMsg.OwnerWnd);
                        } else {
                            FPopupForms[I].Form.HandleNeeded();
                            FPopupForms[I].Form.UpdateControlState();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true whenever a message was removed from the queue, WM_QUIT included, and false
        /// when the queue is empty, which is what lets HandleMessage fall back to Idle and
        /// ProcessMessages stop. A message is translated and dispatched only when no filter claims
        /// it.
        /// </summary>
        internal bool ProcessMessage(ref tagMSG Msg) {
            bool Result = false;
            if ((int)Borland.Vcl.Units.Windows.PeekMessage(out Msg, 0, 0, 0, PM_REMOVE) != 0) {
                Result = true;
                if (Msg.message != WM_QUIT) {
                    bool Handled = false;
                    if (FOnMessage != null) {
                        FOnMessage.Invoke(ref Msg, ref Handled);
                    }
                    // Because of short-circuit evaluation, IsPreProcessMessage and IsHintMsg run
                    // even when OnMessage set Handled, while the MDI, key and dialog filters run
                    // only for messages nobody has handled yet.
                    if (!IsPreProcessMessage(ref Msg) && !IsHintMsg(ref Msg) && !Handled && !IsMDIMsg(ref Msg)
                        && !IsKeyMsg(ref Msg) && !IsDlgMsg(ref Msg)) {
                        Borland.Vcl.Units.Windows.TranslateMessage(ref Msg);
                        Borland.Vcl.Units.Windows.DispatchMessage(ref Msg);
                    }
                } else {
                    if (FOnShutDown != null) {
                        FOnShutDown.Invoke(this);
                    }
                    Borland.Vcl.Units.Forms.DoneApplication();
                    FTerminate = true;
                }
            }
            return Result;
        }

        /// <summary>
        /// Forms are only notified when the value actually changes.
        /// </summary>
        internal void SetBiDiMode(TBiDiMode Value) {
            if (FBiDiMode != Value) {
                FBiDiMode = Value;
                for (int I = 0; I <= Borland.Vcl.Units.Forms.Screen.FormCount - 1; I++) {
                    Borland.Vcl.Units.Forms.Screen.get_Forms(I).Perform(CM_BIDIMODECHANGED, 0, 0);
                }
            }
        }

        /// <summary>
        /// The field is always updated; with an assigned handle the value is also forwarded with
        /// CM_DIALOGHANDLE and WParam 0, which WndProc treats as a write.
        /// </summary>
        internal void SetDialogHandle(System.UInt32 Value) {
            if (!FHandleCreated) {
                Borland.Vcl.Units.Forms.SendMessage(Handle, CM_DIALOGHANDLE, 0, (int)Value);
            }
            FDialogHandle = Value;
        }

        /// <summary>
        /// Has no effect once CreateHandle has made the window, or when the value equals the
        /// current handle. The CheckIniChange hook moves with the handle: it is removed from the
        /// old one and added for the new one. Removal works because two delegates for the same
        /// method on the same instance compare equal.
        /// </summary>
        internal void SetHandle(System.UInt32 Value) {
            if (!FHandleCreated && Value != Handle) {
                if (Handle != 0) {
                    UnhookMainWindow(new TWindowHook(CheckIniChange));
                }
                if (FResources == null) {
                    FResources = new TApplicationResources();
                }
                FResources.FHandle = Value;
                if (Value != 0) {
                    HookMainWindow(new TWindowHook(CheckIniChange));
                }
            }
        }

        internal void SetHint(string Value) {
            // The comparison treats null and empty text as equal, so switching between them does
            // nothing.
            if ((FHint ?? "") != (Value ?? "")) {
                FHint = Value;
                if (FOnHint != null) {
                    FOnHint.Invoke(this);
                } else {
                    THintAction HintAction = new THintAction(this);
                    HintAction.Hint = Value;
                    try {
                        ((TCustomAction)HintAction).Execute();
                    } finally {
                        HintAction.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Only an existing hint window gets the new color; a window created later takes FHintColor
        /// when it is made.
        /// </summary>
        internal void SetHintColor(TColor Value) {
            if (FHintColor != Value) {
                FHintColor = Value;
                if ((object)FHintWindow != null) {
                    FHintWindow.Color = FHintColor;
                }
            }
        }

        /// <summary>
        /// Copies the given icon into the existing Icon object instead of replacing the reference.
        /// </summary>
        internal void SetIcon(TIcon Value) {
            Icon.Assign(Value);
        }

        /// <summary>
        /// Enabling creates a hint window from HintWindowClass when one is set, so FHintWindow can
        /// stay null; disabling frees and clears it.
        /// </summary>
        internal void SetShowHint(bool Value) {
            if (FShowHint != Value) {
                FShowHint = Value;
                if (FShowHint) {
                    if (Borland.Vcl.Units.Forms.HintWindowClass != null) {
                        FHintWindow = Borland.Vcl.Units.Forms.HintWindowClass.Create(this) as THintWindow;
                        FHintWindow.Color = FHintColor;
                    }
                } else {
                    FHintWindow?.Free();
                    FHintWindow = null;
                }
            }
        }

        /// <summary>
        /// Before the window exists the value is only stored for CreateHandle. Afterwards the
        /// caption is written when it differs or when FTitle still holds a value, and FTitle is
        /// then cleared so GetTitle reads the caption.
        /// </summary>
        internal void SetTitle(String Value) {
            if (FHandleCreated) {
                if ((GetTitle() ?? "") != (Value ?? "") || !string.IsNullOrEmpty(FTitle)) {
                    Borland.Vcl.Units.Windows.SetWindowText(Handle, Value);
                    FTitle = "";
                }
            } else {
                FTitle = Value;
            }
        }

        /// <summary>
        /// The handler can change the result, which is copied back into the message.
        /// </summary>
        internal void SettingChange(ref TWMSettingChange Message) {
            if (FOnSettingChange != null) {
                int Result = Message.Result;
                FOnSettingChange.Invoke(this, Message.Flag, Message.Section, ref Result);
                Message.Result = Result;
            }
        }

        /// <summary>
        /// Stops any running hint timer first so at most one exists, then starts a thread timer
        /// with no window that calls the shared hint timer delegate. SetTimer returning 0 means no
        /// timer was made, and the hint is cancelled.
        /// </summary>
        internal void StartHintTimer(System.Int32 Value, TTimerMode TimerMode) {
            StopHintTimer();
            FTimerHandle = (ushort)Borland.Vcl.Units.Windows.SetTimer(0, 0, (uint)Value, Borland.Vcl.Units.Forms.HintTimerDelegate);
            FTimerMode = TimerMode;
            if (FTimerHandle == 0) {
                CancelHint();
            }
        }

        internal void StopHintTimer() {
            if (FTimerHandle != 0) {
                Borland.Vcl.Units.Windows.KillTimer(0, FTimerHandle);
                FTimerHandle = 0;
            }
        }

        /// <summary>
        /// Message.Result starts at 0, and any exception inside is passed to HandleRaisedException
        /// so it never leaves the window procedure. A hook that returns true ends processing at
        /// once and clears RaiseObj. CheckIniChange then runs for every message before the switch.
        /// </summary>
        internal void WndProc(ref TMessage Message) {
            try {
                Message.Result = 0;
                for (int I = 0; I <= FWindowHooks.Count - 1; I++) {
                    if ((FWindowHooks[I] as TWindowHook).Invoke(ref Message)) {
                        Borland.Delphi.Units.System.RaiseObj = null;
                        return;
                    }
                }
                CheckIniChange(ref Message);
                switch (Message.Msg) {
                case WM_SYSCOMMAND:
                    switch (Message.WParam & 0xFFF0) {
                    case SC_MINIMIZE:
                        Minimize();
                        break;
                    case SC_RESTORE:
                        Restore();
                        break;
                    default:
                        DoDefault(ref Message);
                        break;
                    }
                    break;
                case WM_CLOSE:
                    if ((object)MainForm != null) {
                        MainForm.Close();
                    }
                    break;
                // While minimized the window paints its own icon; otherwise painting is left to
                // the default procedure.
                case WM_PAINT:
                    if ((int)Borland.Vcl.Units.Windows.IsIconic(Handle) != 0) {
                        DoPaintIcon();
                    } else {
                        DoDefault(ref Message);
                    }
                    break;
                // Background erasing is passed on as WM_ICONERASEBKGND.
                case WM_ERASEBKGND:
                    Message.Msg = WM_ICONERASEBKGND;
                    DoDefault(ref Message);
                    break;
                case WM_QUERYDRAGICON:
                    Message.Result = (int)GetIconHandle();
                    break;
                // CM_FOCUSTOPMOST is posted rather than handled here, so it runs after default
                // focus processing has finished.
                case WM_SETFOCUS:
                    Borland.Vcl.Units.Windows.PostMessage(Handle, CM_FOCUSTOPMOST, 0, 0);
                    DoDefault(ref Message);
                    break;
                // The default procedure runs first; then activation restores top-most windows and
                // deactivation demotes them. OnActivate and OnDeactivate run later, when the
                // posted CM_ACTIVATE or CM_DEACTIVATE is taken from the queue.
                case WM_ACTIVATEAPP: {
                    DoDefault(ref Message);
                    TWMActivateApp Activate = new TWMActivateApp(Message);
                    FActive = (int)Activate.Active != 0;
                    if ((int)Activate.Active != 0) {
                        RestoreTopMosts();
                        Borland.Vcl.Units.Windows.PostMessage(Handle, CM_ACTIVATE, 0, 0);
                    } else {
                        NormalizeTopMosts();
                        Borland.Vcl.Units.Windows.PostMessage(Handle, CM_DEACTIVATE, 0, 0);
                    }
                    break;
                }
                // While DisablingWindows is set, neither branch touches the top-most state or the
                // saved window list. Enabling restores top-most windows and re-enables the windows
                // saved when the application was disabled; disabling saves that list once and
                // demotes all top-most windows, the main form included.
                case WM_ENABLE: {
                    TWMEnable Enable = new TWMEnable(Message);
                    if ((int)Enable.Enabled != 0) {
                        if (!Borland.Vcl.Units.Forms.DisablingWindows) {
                            RestoreTopMosts();
                            if (FWindowList != null) {
                                Borland.Vcl.Units.Forms.EnableTaskWindows(FWindowList);
                                FWindowList = null;
                            }
                        }
                        DoDefault(ref Message);
                    } else {
                        DoDefault(ref Message);
                        if (FWindowList == null && !Borland.Vcl.Units.Forms.DisablingWindows) {
                            FWindowList = Borland.Vcl.Units.Forms.DisableTaskWindows(Handle);
                        }
                        NormalizeAllTopMosts();
                    }
                    break;
                }
                // Colour messages are reflected to the control window given in LParam as CN_BASE
                // plus the message, e.g. WM_CTLCOLOREDIT 0x0133 becomes 0xBD33, and that control's
                // answer becomes the result.
                case WM_CTLCOLORMSGBOX:
                case WM_CTLCOLOREDIT:
                case WM_CTLCOLORLISTBOX:
                case WM_CTLCOLORBTN:
                case WM_CTLCOLORDLG:
                case WM_CTLCOLORSCROLLBAR:
                case WM_CTLCOLORSTATIC:
                    Message.Result = Borland.Vcl.Units.Forms.SendMessage((uint)Message.LParam, CN_BASE + (uint)Message.Msg,
                        Message.WParam, Message.LParam);
                    break;
                // The program halts only when the session is really ending; a cancelled
                // end-session does nothing.
                case WM_ENDSESSION: {
                    TWMEndSession EndSession = new TWMEndSession(Message);
                    if ((int)EndSession.EndSession != 0) {
                        Borland.Delphi.Units.System.Halt();
                    }
                    break;
                }
                // Always agrees to end the session.
                case WM_QUERYENDSESSION:
                    Message.Result = 1;
                    break;
                // WParam carries the help command and LParam its data, in the form InvokeHelp
                // reads them.
                case WM_HELP:
                case CM_INVOKEHELP:
                    InvokeHelp((ushort)Message.WParam, Message.LParam);
                    break;
                case WM_WININICHANGE: {
                    Borland.Vcl.Units.Controls.Mouse.SettingChanged(Message.WParam);
                    TWMSettingChange SettingChangeMsg = new TWMSettingChange(Message);
                    SettingChange(ref SettingChangeMsg);
                    DoDefault(ref Message);
                    break;
                }
                case WM_FONTCHANGE:
                    Borland.Vcl.Units.Forms.Screen.ResetFonts();
                    DoDefault(ref Message);
                    break;
                case WM_THEMECHANGED:
                    Borland.Vcl.Units.Themes.ThemeServices().ApplyThemeChange();
                    break;
                // WM_NULL is what WakeMainThread posts; handling it runs pending synchronized
                // calls.
                case WM_NULL:
                    Borland.Vcl.Units.Classes.CheckSynchronize(0);
                    break;
                // A result of 1 tells the sender that the key was used as a shortcut.
                case CM_APPKEYDOWN: {
                    TWMKey Key = new TWMKey(Message);
                    if (IsShortCut(ref Key)) {
                        Message.Result = 1;
                    }
                    break;
                }
                // Focus is moved to the main form with FocusMessages off while the system command
                // runs, then moved back; the result is 1 only when the main form was enabled,
                // visible and had a handle.
                case CM_APPSYSCOMMAND:
                    if ((object)MainForm != null) {
                        TForm Form = MainForm;
                        if (Form.Handle != 0 && (int)Borland.Vcl.Units.Windows.IsWindowEnabled(Form.Handle) != 0
                            && (int)Borland.Vcl.Units.Windows.IsWindowVisible(Form.Handle) != 0) {
                            Borland.Vcl.Units.Forms.FocusMessages = false;
                            uint FocusWnd = Borland.Vcl.Units.Windows.GetFocus();
                            Borland.Vcl.Units.Windows.SetFocus(Form.Handle);
                            Form.Perform(WM_SYSCOMMAND, Message.WParam, Message.LParam);
                            Borland.Vcl.Units.Windows.SetFocus(FocusWnd);
                            Borland.Vcl.Units.Forms.FocusMessages = true;
                            Message.Result = 1;
                        }
                    }
                    break;
                case CM_ACTIVATE:
                    if (FOnActivate != null) {
                        FOnActivate.Invoke(this);
                    }
                    break;
                case CM_DEACTIVATE:
                    if (FOnDeactivate != null) {
                        FOnDeactivate.Invoke(this);
                    }
                    break;
                // Only when the application window itself has focus and is not minimized does
                // focus move to the top-most window found.
                case CM_FOCUSTOPMOST:
                    if ((int)Borland.Vcl.Units.Windows.IsIconic(Handle) == 0 && Borland.Vcl.Units.Windows.GetFocus() == Handle) {
                        uint TopWindow = Borland.Vcl.Units.Forms.FindTopMostWindow(0);
                        if (TopWindow != 0) {
                            Borland.Vcl.Units.Windows.SetFocus(TopWindow);
                        }
                    }
                    break;
                // WParam 1 reads the dialog handle into the result; any other value stores LParam,
                // matching GetDialogHandle and SetDialogHandle.
                case CM_DIALOGHANDLE:
                    if (Message.WParam == 1) {
                        Message.Result = (int)FDialogHandle;
                    } else {
                        FDialogHandle = (uint)Message.LParam;
                    }
                    break;
                default:
                    DoDefault(ref Message);
                    break;
                }
            } catch (System.Exception E) {
                HandleRaisedException(E);
            }
        }

        /// <summary>
        /// The application window is shown if any visible form is not embedded in its ParentWindow,
        /// i.e. has no parent window, no handle yet, or is not a child of it; it is hidden when no
        /// form qualifies. Nothing happens while there is no handle.
        /// </summary>
        internal void UpdateVisible() {
            if (Handle != 0) {
                for (int I = 0; I <= Borland.Vcl.Units.Forms.Screen.FormCount - 1; I++) {
                    TForm Form = Borland.Vcl.Units.Forms.Screen.get_Forms(I);
                    if (Form.Visible && (Form.ParentWindow == 0 || !Form.HandleAllocated()
                        || (int)Borland.Vcl.Units.Windows.IsChild(Form.Handle, Form.ParentWindow) == 0)) {
                        SetVisible(true);
                        return;
                    }
                }
                SetVisible(false);
            }
        }

        /// <summary>
        /// Gets the help system on the first call and returns whether one is available.
        /// </summary>
        internal bool ValidateHelpSystem() {
            if (FHelpSystem == null) {
                Borland.Vcl.Units.HelpIntfs.GetHelpSystem(out FHelpSystem);
            }
            return FHelpSystem != null;
        }

        /// <summary>
        /// Posts WM_NULL so a waiting message loop wakes and WndProc runs CheckSynchronize;
        /// installed by HookSynchronizeWakeup.
        /// </summary>
        internal void WakeMainThread(Object Sender) {
            Borland.Vcl.Units.Windows.PostMessage(Handle, WM_NULL, 0, 0);
        }

        /// <summary>
        /// Updates the hint for the control under the cursor, lets OnIdle decide whether to wait,
        /// updates actions, runs synchronized calls on the main thread and finally blocks in
        /// WaitMessage unless something cleared WaitMsg. The Msg argument is not read.
        /// </summary>
        protected internal void Idle(tagMSG Msg) {
            TControl Control = DoMouseIdle();
            if (FShowHint && (object)FMouseControl == null) {
                CancelHint();
            }
            // Hint is set on the global Application instance, using the long part of the control's
            // hint.
            Borland.Vcl.Units.Forms.Application.Hint = Borland.Vcl.Units.Controls.GetLongHint(Borland.Vcl.Units.Forms.GetHint(Control));
            bool WaitMsg = true;
            try {
                if (FOnIdle != null) {
                    FOnIdle.Invoke(this, ref WaitMsg);
                }
                if (WaitMsg) {
                    // With a delay, a single shared idle timer is started only when none exists;
                    // if SetTimer fails the actions are updated at once instead.
                    if (FActionUpdateDelay <= 0) {
                        DoActionIdle();
                    } else if (Borland.Vcl.Units.Forms.IdleTimerHandle == 0) {
                        if (Borland.Vcl.Units.Forms.IdleTimerDelegate == null) {
                            Borland.Vcl.Units.Forms.IdleTimerDelegate = new TFNTimerProc(Borland.Vcl.Units.Forms.IdleTimerProc);
                        }
                        Borland.Vcl.Units.Forms.IdleTimerHandle = (int)Borland.Vcl.Units.Windows.SetTimer(0, 0, (uint)FActionUpdateDelay,
                            Borland.Vcl.Units.Forms.IdleTimerDelegate);
                        if (Borland.Vcl.Units.Forms.IdleTimerHandle == 0) {
                            DoActionIdle();
                        }
                    }
                }
            } catch (System.Exception E) {
                HandleRaisedException(E);
            }
            // When synchronized calls ran on the main thread, the loop does not wait, so more
            // queued work is picked up at once.
            if (object.Equals(System.Threading.Thread.CurrentThread, Borland.Delphi.Units.System.MainThread())
                && Borland.Vcl.Units.Classes.CheckSynchronize(0)) {
                WaitMsg = false;
            }
            if (WaitMsg) {
                Borland.Vcl.Units.Windows.WaitMessage();
            }
        }

        /// <summary>
        /// The global exception handlers are cleared only if they still point at this instance's
        /// HandleException and ShowException, so handlers installed by others are left alone. Lists
        /// are freed through object locals because FreeAndNil takes an object by reference, and the
        /// null result is copied back into each field.
        /// </summary>
        public new virtual void Dispose() {
            if (!Disposed_) {
                UnhookSynchronizeWakeup();
                if (Borland.Vcl.Units.Classes.ApplicationHandleException != null
                    && Borland.Vcl.Units.Classes.DelegatesEqual(Borland.Vcl.Units.Classes.ApplicationHandleException as System.Delegate,
                        new THandleExceptionProc(HandleException))) {
                    Borland.Vcl.Units.Classes.ApplicationHandleException = null;
                }
                if (Borland.Vcl.Units.Classes.ApplicationShowException != null
                    && Borland.Vcl.Units.Classes.DelegatesEqual(Borland.Vcl.Units.Classes.ApplicationShowException as System.Delegate,
                        new TShowExceptionProc(ShowException))) {
                    Borland.Vcl.Units.Classes.ApplicationShowException = null;
                }
                FActive = false;
                object PopupOwners = FPopupOwners;
                Borland.Vcl.Units.SysUtils.FreeAndNil(ref PopupOwners);
                FPopupOwners = PopupOwners as TList;
                base.Dispose();
                FResources?.Free();
                if (FHelpSystem != null) {
                    FHelpSystem = null;
                }
                object WindowHooks = FWindowHooks;
                Borland.Vcl.Units.SysUtils.FreeAndNil(ref WindowHooks);
                FWindowHooks = WindowHooks as TList;
                object TopMostList = FTopMostList;
                Borland.Vcl.Units.SysUtils.FreeAndNil(ref TopMostList);
                FTopMostList = TopMostList as TList;
                Disposed_ = true;
            }
        }

        /// <summary>
        /// Returns the existing id when the form is already registered; otherwise the first free
        /// slot (FormID -1) or a new slot at the end receives the next id. The scan stops at the
        /// first free slot, so only entries before it are checked for the form. For example, after
        /// RemovePopupForm frees slot 0 of [0:A, 1:B], adding C reuses slot 0 with id 2.
        /// </summary>
        public int AddPopupForm(TCustomForm APopupForm) {
            int I = 0;
            while (I < (FPopupForms != null ? FPopupForms.Length : 0)) {
                if (object.Equals(FPopupForms[I].Form, APopupForm)) {
                    return FPopupForms[I].FormID;
                }
                if (FPopupForms[I].FormID == -1) {
                    break;
                }
                I++;
            }
            int Result = FCurrentPopupID;
            FCurrentPopupID++;
            if (I >= (FPopupForms != null ? FPopupForms.Length : 0)) {
                System.Array.Resize(ref FPopupForms, I + 1);
            }
            // Array elements are structs, so these assignments change the stored slot in place.
            FPopupForms[I].FormID = Result;
            FPopupForms[I].Form = APopupForm;
            // WasPopup records whether the form had an internal popup parent window, which decides
            // how PopupControlProc rebuilds it.
            FPopupForms[I].WasPopup = APopupForm.FInternalPopupParentWnd != 0;
            return Result;
        }

        /// <summary>
        /// Only key messages from WM_KEYFIRST to WM_KEYLAST are considered, and a non-zero reply to
        /// the CN_ notification means the key was handled.
        /// </summary>
        public bool IsKeyMsg(ref tagMSG Msg) {
            bool Result = false;
            if (Msg.message >= WM_KEYFIRST && Msg.message <= WM_KEYLAST) {
                // Without mouse capture the target is the main form when the message is for the
                // MDI client window, else the nearest ancestor that is a VCL control, else the
                // original window.
                uint Wnd = Borland.Vcl.Units.Windows.GetCapture();
                if (Wnd == 0) {
                    Wnd = Msg.hwnd;
                    if ((object)MainForm != null && Wnd == MainForm.ClientHandle) {
                        Wnd = MainForm.Handle;
                    } else {
                        while (!Borland.Vcl.Units.Controls.IsVCLControl(Wnd) && Wnd != 0) {
                            Wnd = Borland.Vcl.Units.Windows.GetParent(Wnd);
                        }
                        if (Wnd == 0) {
                            Wnd = Msg.hwnd;
                        }
                    }
                    if (Borland.Vcl.Units.Forms.SendMessage(Wnd, CN_BASE + Msg.message, Msg.wParam, Msg.lParam) != 0) {
                        Result = true;
                    }
                } else {
                    uint CaptureProcess;
                    Borland.Vcl.Units.Windows.GetWindowThreadProcessId(Wnd, out CaptureProcess);
                    uint AppProcess;
                    Borland.Vcl.Units.Windows.GetWindowThreadProcessId(Handle, out AppProcess);
                    if (CaptureProcess == AppProcess
                        && Borland.Vcl.Units.Forms.SendMessage(Wnd, CN_BASE + Msg.message, Msg.wParam, Msg.lParam) != 0) {
                        Result = true;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Hands the message to IsDialogMessage only while a dialog handle is set.
        /// </summary>
        public bool IsDlgMsg(ref tagMSG Msg) {
            bool Result = false;
            if (FDialogHandle != 0) {
                Result = (int)Borland.Vcl.Units.Windows.IsDialogMessage(FDialogHandle, ref Msg) != 0;
            }
            return Result;
        }

        /// <summary>
        /// Always returns false, so the message is still processed; its only effect is cancelling
        /// the hint when the hint window reports that this message dismisses it.
        /// </summary>
        public bool IsHintMsg(ref tagMSG Msg) {
            if ((object)FHintWindow != null && FHintWindow.IsHintMsg(ref Msg)) {
                CancelHint();
            }
            return false;
        }

        /// <summary>
        /// System accelerators are translated for MDI only when the main form is an MDI frame and
        /// the active form is an MDI child.
        /// </summary>
        public bool IsMDIMsg(ref tagMSG Msg) {
            bool Result = false;
            if ((object)MainForm != null && MainForm.FormStyle == TFormStyle.fsMDIForm
                && (object)Borland.Vcl.Units.Forms.Screen.ActiveForm != null
                && Borland.Vcl.Units.Forms.Screen.ActiveForm.FormStyle == TFormStyle.fsMDIChild) {
                Result = (int)Borland.Vcl.Units.Windows.TranslateMDISysAccel(MainForm.ClientHandle, ref Msg) != 0;
            }
            return Result;
        }

        /// <summary>
        /// Skipped while any window has mouse capture; otherwise the nearest VCL control found by
        /// walking the parent chain, or the main form for its MDI client window, gets
        /// PreProcessMessage.
        /// </summary>
        public bool IsPreProcessMessage(ref tagMSG Msg) {
            bool Result = false;
            uint Wnd = Borland.Vcl.Units.Windows.GetCapture();
            if (Wnd == 0) {
                TWinControl Control;
                Wnd = Msg.hwnd;
                if ((object)MainForm != null && Wnd == MainForm.ClientHandle) {
                    Control = MainForm;
                } else {
                    Control = Borland.Vcl.Units.Controls.FindControl(Wnd);
                    while ((object)Control == null) {
                        Wnd = Borland.Vcl.Units.Windows.GetParent(Wnd);
                        if (Wnd == 0) {
                            break;
                        }
                        Control = Borland.Vcl.Units.Controls.FindControl(Wnd);
                    }
                }
                if ((object)Control != null) {
                    Result = Control.PreProcessMessage(ref Msg);
                }
            }
            return Result;
        }

        /// <summary>
        /// OnShortCut is asked first; the main form is asked only if the handler did not handle the
        /// key and the main form's window is enabled.
        /// </summary>
        public bool IsShortCut(ref TWMKey Message) {
            bool Result = false;
            if (FOnShortCut != null) {
                FOnShortCut.Invoke(ref Message, ref Result);
            }
            Result = Result || ((object)MainForm != null && (int)Borland.Vcl.Units.Windows.IsWindowEnabled(MainForm.Handle) != 0
                && MainForm.IsShortCut(ref Message));
            return Result;
        }

        /// <summary>
        /// When no form handles the action and it is an enabled TCustomAction with
        /// DisableIfNoHandler, it stays enabled only if it has its own OnExecute; this holds for
        /// update and execute calls alike.
        /// </summary>
        public bool DispatchAction(bool Execute, TBasicAction Action) {
            bool Result = DispatchActionCall(Execute, Action);
            TCustomAction CustomAction = (object)Action as TCustomAction;
            if (!Result && CustomAction != null && CustomAction.Enabled && CustomAction.DisableIfNoHandler) {
                CustomAction.Enabled = Action.get_OnExecute() != null;
            }
            return Result;
        }

        /// <summary>
        /// EnabledCheck false skips the disabling step and only dispatches.
        /// </summary>
        public bool DispatchAction(bool Execute, TBasicAction Action, bool EnabledCheck) {
            if (EnabledCheck) {
                return DispatchAction(Execute, Action);
            }
            return DispatchActionCall(Execute, Action);
        }

        /// <summary>
        /// A hint is shown only when ShowHint is on, a hint control is pending, the application is
        /// the foreground task, and the control under the cursor still resolves to that hint
        /// control. The hint is placed below the cursor by the cursor height and may span the
        /// screen width.
        /// </summary>
        public void ActivateHint(TPoint CursorPos) {
            THintInfo HintInfo = default(THintInfo);
            FHintActive = false;
            HintInfo.ReshowTimeout = 0;
            if (FShowHint && (object)FHintControl != null && Borland.Vcl.Units.Forms.ForegroundTask()
                && object.Equals(FHintControl, Borland.Vcl.Units.Forms.GetHintControl(Borland.Vcl.Units.Controls.FindDragTarget(CursorPos, true)))) {
                HintInfo.HintControl = FHintControl;
                HintInfo.HintPos = CursorPos;
                HintInfo.HintPos.Y = HintInfo.HintPos.Y + GetCursorHeightMargin();
                HintInfo.HintMaxWidth = Borland.Vcl.Units.Forms.Screen.Width;
                HintInfo.HintColor = FHintColor;
                HintInfo.CursorRect = FHintControl.BoundsRect;

                TPoint ClientOrigin = FHintControl.ClientOrigin;
                TPoint ParentOrigin = default(TPoint);
                ParentOrigin.X = 0;
                ParentOrigin.Y = 0;
                TWinControl WinControl = (object)FHintControl as TWinControl;
                if ((object)FHintControl.Parent != null) {
                    ParentOrigin = FHintControl.Parent.ClientOrigin;
                } else if (WinControl != null && WinControl.ParentWindow != 0) {
                    Borland.Vcl.Units.Windows.ClientToScreen(WinControl.ParentWindow, ref ParentOrigin);
                }
                // Converts BoundsRect from parent coordinates to the control's client coordinates.
                // For example, a control at (10,20,60,40) whose parent's client origin is
                // (100,100) has client origin (110,120); offsetting by (-10,-20) gives
                // (0,0,50,20).
                Borland.Vcl.Units.Types.OffsetRect(ref HintInfo.CursorRect, ParentOrigin.X - ClientOrigin.X, ParentOrigin.Y - ClientOrigin.Y);
                HintInfo.CursorPos = FHintControl.ScreenToClient(CursorPos);
                HintInfo.HintStr = Borland.Vcl.Units.Controls.GetShortHint(Borland.Vcl.Units.Forms.GetHint(FHintControl));
                HintInfo.ReshowTimeout = 0;
                HintInfo.HideTimeout = FHintHidePause;
                HintInfo.HintWindowClass = Borland.Vcl.Units.Forms.HintWindowClass;
                HintInfo.HintData = null;

                TCMHintInfo HintMsg = new TCMHintInfo();
                HintMsg.HintInfo = HintInfo;
                // The control allows the hint by answering 0 to CM_HINTSHOW, and it may change the
                // hint info carried in the message, which is copied back before OnShowHint gets
                // its own chance.
                bool CanShow = FHintControl.Perform(CM_HINTSHOW, (TCMObjectMsg)HintMsg) == 0;
                HintInfo = HintMsg.HintInfo;
                if (CanShow && FOnShowHint != null) {
                    FOnShowHint.Invoke(ref HintInfo.HintStr, ref CanShow, ref HintInfo);
                }
                FHintActive = CanShow && (object)FHintControl != null;

                if (FHintActive && !string.IsNullOrEmpty(HintInfo.HintStr)) {
                    ActivateHintWindowClass(HintInfo.HintWindowClass);
                    FHintWindow.BiDiMode = FHintControl.BiDiMode;
                    TRect HintRect = FHintWindow.CalcHintRect(HintInfo.HintMaxWidth, HintInfo.HintStr, HintInfo.HintData);
                    Borland.Vcl.Units.Types.OffsetRect(ref HintRect, HintInfo.HintPos.X, HintInfo.HintPos.Y);
                    // For right-to-left hints the rectangle is moved left by the widest line plus
                    // 5 pixels.
                    if (FHintWindow.UseRightToLeftAlignment()) {
                        int Shift = GetMaxHintWidth(HintInfo.HintStr) + 5;
                        HintRect.Left = HintRect.Left - Shift;
                        HintRect.Right = HintRect.Right - Shift;
                    }
                    // The cursor rectangle is kept in screen coordinates so HintMouseMessage can
                    // test later positions against it directly.
                    FHintCursorRect.TopLeft = FHintControl.ClientToScreen(HintInfo.CursorRect.TopLeft);
                    FHintCursorRect.BottomRight = FHintControl.ClientToScreen(HintInfo.CursorRect.BottomRight);

                    FHintWindow.Color = HintInfo.HintColor;
                    FHintWindow.ActivateHintData(HintRect, HintInfo.HintStr, HintInfo.HintData);
                    Borland.Vcl.Units.Forms.HookHintHooks();
                    // A positive reshow timeout shows the hint again after that delay; otherwise
                    // the hint is hidden after HideTimeout.
                    if (HintInfo.ReshowTimeout > 0) {
                        StartHintTimer(HintInfo.ReshowTimeout, TTimerMode.tmShow);
                    } else {
                        StartHintTimer(HintInfo.HideTimeout, TTimerMode.tmHide);
                    }
                    return;
                }
            }
            // Reached when no hint was shown, e.g. the control refused or the text was empty; a
            // reshow timeout set through CM_HINTSHOW still schedules another attempt.
            if (HintInfo.ReshowTimeout > 0) {
                StartHintTimer(HintInfo.ReshowTimeout, TTimerMode.tmShow);
            } else {
                CancelHint();
            }
        }

        /// <summary>
        /// Brings forward the last active popup of the application window, only when it is a
        /// different window that is visible and enabled.
        /// </summary>
        public void BringToFront() {
            if (Handle != 0) {
                uint Popup = Borland.Vcl.Units.Windows.GetLastActivePopup(Handle);
                if (Popup != 0 && Popup != Handle && (int)Borland.Vcl.Units.Windows.IsWindowVisible(Popup) != 0
                    && (int)Borland.Vcl.Units.Windows.IsWindowEnabled(Popup) != 0) {
                    Borland.Vcl.Units.Windows.SetForegroundWindow(Popup);
                }
            }
        }

        /// <summary>
        /// Clears every reference the application and Screen hold to the destroyed control;
        /// clearing the active custom form also clears the active form. Screen's last active record
        /// is then updated.
        /// </summary>
        public void ControlDestroyed(TControl Control) {
            if (object.Equals(FMainForm, Control)) {
                FMainForm = null;
            }
            if (object.Equals(FMouseControl, Control)) {
                FMouseControl = null;
            }
            if (object.Equals(Borland.Vcl.Units.Forms.Screen.FActiveControl, Control)) {
                Borland.Vcl.Units.Forms.Screen.FActiveControl = null;
            }
            if (object.Equals(Borland.Vcl.Units.Forms.Screen.FActiveCustomForm, Control)) {
                Borland.Vcl.Units.Forms.Screen.FActiveCustomForm = null;
                Borland.Vcl.Units.Forms.Screen.FActiveForm = null;
            }
            if (object.Equals(Borland.Vcl.Units.Forms.Screen.FFocusedForm, Control)) {
                Borland.Vcl.Units.Forms.Screen.FFocusedForm = null;
            }
            if (object.Equals(FHintControl, Control)) {
                FHintControl = null;
            }
            Borland.Vcl.Units.Forms.Screen.UpdateLastActive();
        }

        /// <summary>
        /// Does nothing when no hint control is set; otherwise hides the window, clears the hint
        /// state, removes the hint hooks and stops the timer.
        /// </summary>
        public void CancelHint() {
            if ((object)FHintControl != null) {
                HideHint();
                FHintControl = null;
                FHintActive = false;
                Borland.Vcl.Units.Forms.UnhookHintHooks();
                StopHintTimer();
            }
        }

        /// <summary>
        /// Controls, data modules and frames are created with the application as owner; any other
        /// class leaves Reference null. The first TForm created becomes the main form and gets its
        /// window at once.
        /// </summary>
        public void CreateForm(Borland.Delphi.TClass InstanceClass, ref object Reference) {
            System.ComponentModel.Component Instance = null;
            if (Borland.Delphi.TObjectHelper.InheritsFrom(InstanceClass, TControl.MetaTControl.Instance)) {
                Instance = ((object)InstanceClass as TControl.MetaTControl).Create(this) as TControl;
            } else if (Borland.Delphi.TObjectHelper.InheritsFrom(InstanceClass, TDataModule.MetaTDataModule.Instance)) {
                Instance = ((object)InstanceClass as TDataModule.MetaTDataModule).Create(this) as TDataModule;
            } else if (Borland.Delphi.TObjectHelper.InheritsFrom(InstanceClass, TCustomFrame.MetaTCustomFrame.Instance)) {
                Instance = ((object)InstanceClass as TCustomFrame.MetaTCustomFrame).Create(this) as TCustomFrame;
            }
            Reference = Instance;
            TForm Form = (object)Instance as TForm;
            if ((object)FMainForm == null && Form != null) {
                Form.HandleNeeded();
                FMainForm = Form;
            }
        }

        /// <summary>
        /// Does nothing for console programs or when the window already exists. The window class is
        /// registered once per process, checked with GetClassInfo, and a failed registration throws
        /// EOutOfResources.
        /// </summary>
        public void CreateHandle() {
            TWndClassInfo WndClassInfo;
            tagWNDCLASS WindowClass = default(tagWNDCLASS);
            if (!FHandleCreated && !Borland.Delphi.Units.System.IsConsole) {
                if (FResources == null) {
                    FResources = new TApplicationResources();
                }
                FResources.FObjectInstance = Borland.Vcl.Units.WinUtils.MakeObjectInstance(new TWndMethod(WndProc));

                WindowClass.lpfnWndProc = new TFNWndProc(Borland.Vcl.Units.Forms.DefWindowProc);
                WindowClass.lpszMenuName = "";
                WindowClass.lpszClassName = "TApplication";
                if ((int)Borland.Vcl.Units.Windows.GetClassInfo(Borland.Vcl.Units.WinUtils.HInstance(), WindowClass.lpszClassName, out WndClassInfo) == 0) {
                    WindowClass.hInstance = Borland.Vcl.Units.WinUtils.HInstance();
                    if (Borland.Vcl.Units.Windows.RegisterClass(ref WindowClass) == 0) {
                        throw new EOutOfResources(Borland.Delphi.Units.System.LoadResString(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SWindowClass"));
                    }
                }

                // Hidden application window that owns the task bar button
                FResources.FHandle = Borland.Vcl.Units.Windows.CreateWindow(WindowClass.lpszClassName, FTitle, AppWindowStyle,
                    Borland.Vcl.Units.MultiMon.GetSystemMetrics(SM_CXSCREEN) / 2, Borland.Vcl.Units.MultiMon.GetSystemMetrics(SM_CYSCREEN) / 2,
                    0, 0, 0, 0, Borland.Vcl.Units.WinUtils.HInstance(), System.IntPtr.Zero);
                // FTitle now lives in the window caption, so it is cleared and GetTitle switches
                // to reading the caption.
                FTitle = "";
                FHandleCreated = true;
                // FHandleCreated is set before the window procedure is switched to the instance
                // that calls WndProc.
                Borland.Vcl.Units.Windows.SetWindowLong(Handle, GWL_WNDPROC, FResources.FObjectInstance);
                if (Borland.Vcl.Units.Controls.NewStyleControls) {
                    Borland.Vcl.Units.Forms.SendMessage(Handle, WM_SETICON, ICON_BIG, (int)GetIconHandle());
                    Borland.Vcl.Units.Windows.SetClassLong(Handle, GCL_HICON, (int)GetIconHandle());
                }

                // Maximize and Size are removed from the system menu, and Move too with new-style
                // controls.
                uint Menu = Borland.Vcl.Units.Windows.GetSystemMenu(Handle, (Borland.Delphi.LongBool)0);
                Borland.Vcl.Units.Windows.DeleteMenu(Menu, SC_MAXIMIZE, 0);
                Borland.Vcl.Units.Windows.DeleteMenu(Menu, SC_SIZE, 0);
                if (Borland.Vcl.Units.Controls.NewStyleControls) {
                    Borland.Vcl.Units.Windows.DeleteMenu(Menu, SC_MOVE, 0);
                }
            }
        }

        /// <summary>
        /// Runs one idle pass with an empty message; Idle does not read it.
        /// </summary>
        public void DoApplicationIdle() {
            tagMSG Msg = default(tagMSG);
            Msg.message = 0;
            Msg.hwnd = 0;
            Msg.wParam = 0;
            Msg.lParam = 0;
            Idle(Msg);
        }

        /// <summary>
        /// Returns true only when the OnActionExecute handler sets the result.
        /// </summary>
        public bool ExecuteAction(TBasicAction Action) {
            bool Result = false;
            if (FOnActionExecute != null) {
                FOnActionExecute.Invoke(Action, ref Result);
            }
            return Result;
        }

        /// <summary>
        /// Any mouse capture is cancelled first with WM_CANCELMODE. EAbort is ignored; other
        /// exceptions go to OnException, or to ShowException when there is no handler. Objects that
        /// are not exceptions are shown by SysUtils.ShowException.
        /// </summary>
        public void HandleException(Object Sender) {
            if (Borland.Vcl.Units.Windows.GetCapture() != 0) {
                Borland.Vcl.Units.Forms.SendMessage(Borland.Vcl.Units.Windows.GetCapture(), WM_CANCELMODE, 0, 0);
            }
            object Obj = Borland.Delphi.Units.System.ExceptObject();
            if (Obj is System.Exception) {
                if (!(Obj is EAbort)) {
                    if (FOnException != null) {
                        FOnException.Invoke(Sender, Obj as System.Exception);
                    } else {
                        ShowException(Obj as System.Exception);
                    }
                }
            } else {
                Borland.Vcl.Units.SysUtils.ShowException(Obj, System.IntPtr.Zero);
            }
        }

        /// <summary>
        /// One step of Run's loop: a queued message is processed, or Idle runs when the queue is
        /// empty.
        /// </summary>
        public void HandleMessage() {
            tagMSG Msg = default(tagMSG);
            if (!ProcessMessage(ref Msg)) {
                Idle(Msg);
            }
        }

        /// <summary>
        /// The command is cut to 16 bits before InvokeHelp.
        /// </summary>
        public bool HelpCommand(System.Int32 Command, System.Int32 Data) {
            return InvokeHelp((ushort)Command, Data);
        }

        /// <summary>
        /// CallHelp starts false but DoOnHelp resets it to true, so the help system is used unless
        /// a handler clears it. The result is then true only when a help system exists.
        /// </summary>
        public bool HelpContext(THelpContext Context) {
            bool CallHelp = false;
            bool Result = DoOnHelp(HELP_CONTEXT, Context, ref CallHelp);
            if (CallHelp) {
                if (ValidateHelpSystem()) {
                    Result = true;
                    HelpSystem.ShowContextHelp((int)Context, GetCurrentHelpFile());
                } else {
                    Result = false;
                }
            }
            return Result;
        }

        /// <summary>
        /// Handlers receive HELP_COMMAND with the jump id as data, the same command HelpKeyword
        /// uses.
        /// </summary>
        public bool HelpJump(string JumpID) {
            bool CallHelp = false;
            bool Result = DoOnHelp(HELP_COMMAND, JumpID, ref CallHelp);
            if (CallHelp) {
                if (ValidateHelpSystem()) {
                    Result = true;
                    HelpSystem.ShowTopicHelp(JumpID, GetCurrentHelpFile());
                } else {
                    Result = false;
                }
            }
            return Result;
        }

        public bool HelpKeyword(string Keyword) {
            bool CallHelp = false;
            bool Result = DoOnHelp(HELP_COMMAND, Keyword, ref CallHelp);
            if (CallHelp) {
                if (ValidateHelpSystem()) {
                    Result = true;
                    HelpSystem.ShowHelp(Keyword, GetCurrentHelpFile());
                } else {
                    Result = false;
                }
            }
            return Result;
        }

        /// <summary>
        /// Calls the help system with HELP_CONTENTS on the application window and the current help
        /// file, returning false when no help system exists.
        /// </summary>
        public bool HelpShowTableOfContents() {
            bool Result = ValidateHelpSystem();
            if (Result) {
                Result = HelpSystem.Hook((int)Handle, GetCurrentHelpFile(), HELP_CONTENTS, 0);
            }
            return Result;
        }

        /// <summary>
        /// Only hides a visible hint window; the hint control and timer are left as they are.
        /// </summary>
        public void HideHint() {
            if ((object)FHintWindow != null && FHintWindow.HandleAllocated()
                && (int)Borland.Vcl.Units.Windows.IsWindowVisible(FHintWindow.Handle) != 0) {
                Borland.Vcl.Units.Windows.ShowWindow(FHintWindow.Handle, SW_HIDE);
            }
        }

        /// <summary>
        /// The mouse position is in Control's client coordinates and is converted to screen
        /// coordinates before looking up the hint control. A missing control, or one with ShowHint
        /// off, cancels the hint.
        /// </summary>
        public void HintMouseMessage(TControl Control, ref TMessage Message) {
            TWMMouse Mouse = new TWMMouse(Message);
            TSmallPoint SmallPos = Mouse.Pos;
            TPoint MousePos;
            MousePos.X = SmallPos.X;
            MousePos.Y = SmallPos.Y;
            TControl NewHint = Borland.Vcl.Units.Forms.GetHintControl(Borland.Vcl.Units.Controls.FindDragTarget(Control.ClientToScreen(MousePos), true));

            if ((object)NewHint == null || !NewHint.ShowHint) {
                CancelHint();
                return;
            }

            // It counts as a change when the cursor moves to another control, or leaves the stored
            // rectangle of the same control.
            bool Changed;
            if (!object.Equals(NewHint, FHintControl)) {
                Changed = true;
            } else {
                Changed = !Borland.Vcl.Units.Types.PtInRect(FHintCursorRect, Control.ClientToScreen(MousePos));
            }
            if (Changed) {
                bool WasActive = FHintActive;
                int Pause;
                if (WasActive) {
                    Pause = FHintShortPause;
                } else {
                    Pause = FHintPause;
                }
                // CM_RESHOWHINT carries whether a hint was active in WParam and the proposed pause
                // in LParam; the control may change the pause before it is read back.
                TMessage ReshowMsg = new TMessage(CM_RESHOWHINT, WasActive ? 1 : 0, Pause);
                NewHint.get_WindowProc().Invoke(ref ReshowMsg);
                // With a hint already active and a pause of 0, the new hint shows at once;
                // otherwise the old hint is cancelled, the active flag that CancelHint cleared is
                // put back, and a show timer starts with the pause.
                if (WasActive && ReshowMsg.LParam == 0) {
                    FHintActive = WasActive;
                    FHintControl = NewHint;
                    TPoint CursorPos;
                    Borland.Vcl.Units.Windows.GetCursorPos(out CursorPos);
                    ActivateHint(CursorPos);
                } else {
                    CancelHint();
                    FHintActive = WasActive;
                    FHintControl = NewHint;
                    StartHintTimer(ReshowMsg.LParam, TTimerMode.tmShow);
                }
            }
        }

        /// <summary>
        /// Hooks run in the order they were added; a hook added twice runs twice.
        /// </summary>
        public void HookMainWindow(TWindowHook Hook) {
            FWindowHooks.Add(((object)(Hook)));
        }

        public void HookSynchronizeWakeup() {
            Borland.Vcl.Units.Classes.WakeMainThread = new TNotifyEvent(WakeMainThread);
        }

        public void Initialize() {
        }

        /// <summary>
        /// Requires a Middle East system locale and any mode other than bdLeftToRight, the same
        /// rule as UseRightToLeftReading.
        /// </summary>
        public bool IsRightToLeft() {
            return Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast && FBiDiMode != TBiDiMode.bdLeftToRight;
        }

        /// <summary>
        /// The owner is the active window, or the application window when there is none. If the
        /// active window is on a different monitor than the application window, the application
        /// window is moved to that monitor's centre for the duration of the box and moved back
        /// afterwards. For example, a monitor rectangle of (1920,0,3840,1080) gives the point
        /// (2880,540).
        /// </summary>
        public unsafe System.Int32 MessageBox(string Text, string Caption, System.Int32 Flags = 0) {
            uint ActiveWnd = ActiveFormHandle;
            uint OwnerWnd;
            if (ActiveWnd == 0) {
                OwnerWnd = Handle;
            } else {
                OwnerWnd = ActiveWnd;
            }

            int MonitorFromActiveForm = Borland.Vcl.Units.MultiMon.MonitorFromWindow(ActiveWnd, MONITOR_DEFAULTTONEAREST);
            int MonitorFromApp = Borland.Vcl.Units.MultiMon.MonitorFromWindow(Handle, MONITOR_DEFAULTTONEAREST);
            tagMONITORINFO MonitorInfo = default(tagMONITORINFO);
            TRect R = default(TRect);
            if (MonitorFromActiveForm != MonitorFromApp) {
                MonitorInfo.cbSize = (uint)sizeof(tagMONITORINFO);
                Borland.Vcl.Units.MultiMon.GetMonitorInfo(MonitorFromActiveForm, ref MonitorInfo);
                Borland.Vcl.Units.Windows.GetWindowRect(Handle, out R);
                Borland.Vcl.Units.Windows.SetWindowPos(Handle, 0,
                    MonitorInfo.rcMonitor.Left + (MonitorInfo.rcMonitor.Right - MonitorInfo.rcMonitor.Left) / 2,
                    MonitorInfo.rcMonitor.Top + (MonitorInfo.rcMonitor.Bottom - MonitorInfo.rcMonitor.Top) / 2, 0, 0,
                    SWP_NOSIZE | SWP_NOZORDER | SWP_NOREDRAW | SWP_NOACTIVATE);
            }

            // Other windows are disabled and focus is saved before the box; the finally block
            // re-enables them, reactivates the active window and restores focus even when
            // MessageBox throws.
            object WindowList = Borland.Vcl.Units.Forms.DisableTaskWindows(ActiveWnd);
            int FocusState = Borland.Vcl.Units.Forms.SaveFocusState();
            if (UseRightToLeftReading()) {
                Flags |= MB_RTLREADING;
            }
            int Result;
            try {
                Result = Borland.Vcl.Units.Windows.MessageBox(OwnerWnd, Text, Caption, (uint)Flags);
            } finally {
                if (MonitorFromActiveForm != MonitorFromApp) {
                    Borland.Vcl.Units.Windows.SetWindowPos(Handle, 0, R.Left + (R.Right - R.Left) / 2, R.Top + (R.Bottom - R.Top) / 2, 0, 0,
                        SWP_NOSIZE | SWP_NOZORDER | SWP_NOREDRAW | SWP_NOACTIVATE);
                }
                Borland.Vcl.Units.Forms.EnableTaskWindows(WindowList);
                Borland.Vcl.Units.Windows.SetActiveWindow(ActiveWnd);
                Borland.Vcl.Units.Forms.RestoreFocusState(FocusState);
            }
            return Result;
        }

        /// <summary>
        /// Has no effect when already minimized. Top-most windows are demoted and owned popups
        /// hidden; Restore undoes both.
        /// </summary>
        public void Minimize() {
            if ((int)Borland.Vcl.Units.Windows.IsIconic(Handle) == 0) {
                NormalizeTopMosts();
                Borland.Vcl.Units.Windows.SetActiveWindow(Handle);
                DoShowOwnedPopups(false);
                if ((object)MainForm != null && (ShowMainForm || MainForm.Visible)
                    && (int)Borland.Vcl.Units.Windows.IsWindowEnabled(MainForm.Handle) != 0) {
                    // With a shown, enabled main form, the application window is placed at the
                    // main form's left, top and width with zero height before the default minimize
                    // command runs.
                    Borland.Vcl.Units.Windows.SetWindowPos(Handle, MainForm.Handle, MainForm.Left, MainForm.Top, MainForm.Width, 0, SWP_SHOWWINDOW);
                    Borland.Vcl.Units.Forms.DefWindowProc(Handle, WM_SYSCOMMAND, SC_MINIMIZE, 0);
                } else {
                    Borland.Vcl.Units.Forms.ShowWinNoAnimate(Handle, SW_MINIMIZE);
                }
                if (FOnMinimize != null) {
                    FOnMinimize.Invoke(this);
                }
            }
        }

        /// <summary>
        /// OnModalBegin fires only when the outermost modal loop starts, i.e. when the level goes
        /// from 0 to 1.
        /// </summary>
        public void ModalStarted() {
            FModalLevel++;
            if (FModalLevel == 1 && FOnModalBegin != null) {
                FOnModalBegin.Invoke(this);
            }
        }

        /// <summary>
        /// OnModalEnd fires only when the level returns to 0.
        /// </summary>
        public void ModalFinished() {
            FModalLevel--;
            if (FModalLevel == 0 && FOnModalEnd != null) {
                FOnModalEnd.Invoke(this);
            }
        }

        /// <summary>
        /// Also demotes the main window; used when the application window is disabled.
        /// </summary>
        public void NormalizeAllTopMosts() {
            DoNormalizeTopMosts(true);
        }

        public void NormalizeTopMosts() {
            DoNormalizeTopMosts(false);
        }

        /// <summary>
        /// Drains the queue without idling; returns once ProcessMessage finds no message.
        /// </summary>
        public void ProcessMessages() {
            tagMSG Msg = default(tagMSG);
            while (ProcessMessage(ref Msg)) {
            }
        }

        /// <summary>
        /// Frees the form's slot for reuse; the array is never shrunk.
        /// </summary>
        public void RemovePopupForm(TCustomForm APopupForm) {
            int Count = FPopupForms != null ? FPopupForms.Length : 0;
            for (int I = 0; I < Count; I++) {
                if (object.Equals(FPopupForms[I].Form, APopupForm)) {
                    FPopupForms[I].Form = null;
                    FPopupForms[I].FormID = -1;
                    break;
                }
            }
        }

        /// <summary>
        /// Has no effect unless minimized. It restores the window, recentres the application window
        /// on the screen, shows a main form that is minimized and hidden, restores top-most
        /// windows, reshows the popups hidden by Minimize and refocuses the active control.
        /// </summary>
        public void Restore() {
            if ((int)Borland.Vcl.Units.Windows.IsIconic(Handle) != 0) {
                Borland.Vcl.Units.Windows.SetActiveWindow(Handle);
                if ((object)MainForm != null && (ShowMainForm || MainForm.Visible)
                    && (int)Borland.Vcl.Units.Windows.IsWindowEnabled(MainForm.Handle) != 0) {
                    Borland.Vcl.Units.Forms.DefWindowProc(Handle, WM_SYSCOMMAND, SC_RESTORE, 0);
                } else {
                    Borland.Vcl.Units.Forms.ShowWinNoAnimate(Handle, SW_RESTORE);
                }
                Borland.Vcl.Units.Windows.SetWindowPos(Handle, 0, Borland.Vcl.Units.MultiMon.GetSystemMetrics(SM_CXSCREEN) / 2,
                    Borland.Vcl.Units.MultiMon.GetSystemMetrics(SM_CYSCREEN) / 2, 0, 0, SWP_SHOWWINDOW);
                if ((object)FMainForm != null && FMainForm.FWindowState == TWindowState.wsMinimized && !FMainForm.Visible) {
                    FMainForm.WindowState = TWindowState.wsNormal;
                    FMainForm.Show();
                }
                RestoreTopMosts();
                DoShowOwnedPopups(true);
                if ((object)Borland.Vcl.Units.Forms.Screen.ActiveControl != null) {
                    Borland.Vcl.Units.Windows.SetFocus(Borland.Vcl.Units.Forms.Screen.ActiveControl.Handle);
                }
                if (FOnRestore != null) {
                    FOnRestore.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Each call undoes one DoNormalizeTopMosts call; only the last one makes the saved windows
        /// top-most again and clears the list.
        /// </summary>
        public void RestoreTopMosts() {
            if (Borland.Vcl.Units.Forms.Application.Handle != 0 && FTopMostLevel > 0) {
                FTopMostLevel--;
                if (FTopMostLevel == 0) {
                    for (int I = FTopMostList.Count - 1; I >= 0; I--) {
                        Borland.Vcl.Units.Windows.SetWindowPos((uint)FTopMostList[I], HWND_TOPMOST, 0, 0, 0, 0,
                            SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE | SWP_NOOWNERZORDER);
                    }
                    FTopMostList.Clear();
                }
            }
        }

        /// <summary>
        /// Returns at once when there is no main form. The start-up show command sets the main
        /// form's state, then the loop handles messages until Terminated, and an exception in one
        /// step is reported without ending the loop.
        /// </summary>
        public void Run() {
            FRunning = true;
            try {
                if ((object)FMainForm != null) {
                    int CmdShow = Borland.Vcl.Units.WinUtils.GetCmdShow();
                    if (CmdShow == SW_SHOWMAXIMIZED) {
                        MainForm.WindowState = TWindowState.wsMaximized;
                    } else if (CmdShow == SW_SHOWMINNOACTIVE) {
                        // The field is set directly, so the form's WindowState setter does not run
                        // here.
                        FMainForm.FWindowState = TWindowState.wsMinimized;
                    }
                    if (FShowMainForm) {
                        if (FMainForm.FWindowState == TWindowState.wsMinimized) {
                            Minimize();
                        } else {
                            FMainForm.Visible = true;
                        }
                    }
                    do {
                        try {
                            HandleMessage();
                        } catch (System.Exception E) {
                            HandleRaisedException(E);
                        }
                    } while (!Terminated);
                }
            } finally {
                FRunning = false;
            }
        }

        /// <summary>
        /// Walks the GetBaseException chain and keeps the last non-empty message. A period is
        /// appended when the last character sorts above '.', so "Access denied" becomes "Access
        /// denied." while text ending in '.' or '!' is left as it is.
        /// </summary>
        public void ShowException(System.Exception E) {
            string Str = E.Message;
            while (true) {
                System.Exception B = E.GetBaseException();
                if (object.Equals(B, E)) {
                    break;
                }
                E = B;
                if (!string.IsNullOrEmpty(E.Message)) {
                    Str = E.Message;
                }
            }
            if (!string.IsNullOrEmpty(Str) && Str[Str.Length - 1] > '.') {
                Str += ".";
            }
            MessageBox(Str, GetTitle(), MB_ICONSTOP);
        }

        /// <summary>
        /// Only posts WM_QUIT; the loop ends once ProcessMessage takes it.
        /// </summary>
        public void Terminate() {
            Borland.Vcl.Units.Windows.PostQuitMessage(0);
        }

        /// <summary>
        /// Removes only the first hook equal to the given delegate.
        /// </summary>
        public void UnhookMainWindow(TWindowHook Hook) {
            for (int I = 0; I <= FWindowHooks.Count - 1; I++) {
                TWindowHook Hooked = ((TWindowHook)(FWindowHooks[I]));
                if (((object)(Hooked)).Equals(((object)(Hook)))) {
                    FWindowHooks.Delete(I);
                    break;
                }
            }
        }

        public void UnhookSynchronizeWakeup() {
            Borland.Vcl.Units.Classes.WakeMainThread = null;
        }

        /// <summary>
        /// Returns true only when the OnActionUpdate handler sets the result.
        /// </summary>
        public bool UpdateAction(TBasicAction Action) {
            bool Result = false;
            if (FOnActionUpdate != null) {
                FOnActionUpdate.Invoke(Action, ref Result);
            }
            return Result;
        }

        /// <summary>
        /// Requires a Middle East system locale and exactly bdRightToLeft.
        /// </summary>
        public bool UseRightToLeftAlignment() {
            return Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast && FBiDiMode == TBiDiMode.bdRightToLeft;
        }

        public bool UseRightToLeftReading() {
            return Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast && FBiDiMode != TBiDiMode.bdLeftToRight;
        }

        /// <summary>
        /// Requires a Middle East system locale and either bdRightToLeft or bdRightToLeftNoAlign.
        /// </summary>
        public bool UseRightToLeftScrollBar() {
            return Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast
                && (FBiDiMode == TBiDiMode.bdRightToLeft || FBiDiMode == TBiDiMode.bdRightToLeftNoAlign);
        }

        /// <summary>
        /// A thrown object that is not an Exception is unwrapped from RuntimeWrappedException, and
        /// RaiseObj holds it only while HandleException runs.
        /// </summary>
        private void HandleRaisedException(System.Exception E) {
            Borland.Delphi.Units.System.RaiseObj = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
            HandleException(this);
            Borland.Delphi.Units.System.RaiseObj = null;
        }

        /// <summary>
        /// Passes the message to the default window procedure of the application window and keeps
        /// its result.
        /// </summary>
        private void DoDefault(ref TMessage Message) {
            Message.Result = Borland.Vcl.Units.Forms.DefWindowProc(Handle, (uint)Message.Msg, Message.WParam, Message.LParam);
        }

        /// <summary>
        /// Draws the application icon at the window origin inside a BeginPaint/EndPaint pair.
        /// </summary>
        private void DoPaintIcon() {
            tagPAINTSTRUCT PS;
            uint DC = Borland.Vcl.Units.Windows.BeginPaint(Handle, out PS);
            Borland.Vcl.Units.Windows.DrawIcon(DC, 0, 0, GetIconHandle());
            Borland.Vcl.Units.Windows.EndPaint(Handle, ref PS);
        }

        /// <summary>
        /// Changes visibility only when the window's real state matches the cached AppVisible and
        /// the request differs from it; ShowFlags index 1 shows and 0 hides.
        /// </summary>
        private void SetVisible(bool Value) {
            if (((int)Borland.Vcl.Units.Windows.IsWindowVisible(Handle) != 0) == Borland.Vcl.Units.Forms.AppVisible
                && Borland.Vcl.Units.Forms.AppVisible != Value) {
                Borland.Vcl.Units.Windows.SetWindowPos(Handle, 0, 0, 0, 0, 0, FormsData.ShowFlags[Value ? 1 : 0]);
                Borland.Vcl.Units.Forms.AppVisible = Value;
            }
        }

        private static int GetCursorHeightMargin() {
            return Borland.Vcl.Units.MultiMon.GetSystemMetrics(SM_CYCURSOR);
        }

        /// <summary>
        /// A null class means the default HintWindowClass; the window is recreated only when its
        /// class differs from the requested one.
        /// </summary>
        private void ActivateHintWindowClass(THintWindow.MetaTHintWindow HintClass) {
            if (HintClass == null) {
                HintClass = Borland.Vcl.Units.Forms.HintWindowClass;
            }
            if ((object)FHintWindow == null || !object.Equals(FHintWindow.ClassType(), HintClass)) {
                FHintWindow?.Free();
                FHintWindow = HintClass.Create(this) as THintWindow;
            }
        }

        private int GetMaxHintWidth(string Value) {
            int Result = 0;
            int Len = Value != null ? Value.Length : 0;
            int I = 1;
            if (!string.IsNullOrEmpty(Value) && I <= Len) {
                do {
                    int Start = I;
                    while (I <= Len && Value[I - 1] != '\n' && Value[I - 1] != '\r') {
                        I++;
                    }
                    string Line = Value.Substring(Start - 1, I - Start);
                    int Width = FHintWindow.Canvas.TextWidth(Line);
                    if (Width > Result) {
                        Result = Width;
                    }
                    if (I <= Len && Value[I - 1] == '\r') {
                        I++;
                    }
                    if (I <= Len && Value[I - 1] == '\n') {
                        I++;
                    }
                } while (I <= Len);
            }
            return Result;
        }

        [Browsable(false)]
        public bool Active {
            get { return FActive; }
        }

        [Browsable(false)]
        public int ActionUpdateDelay {
            get { return FActionUpdateDelay; }
            set { FActionUpdateDelay = value; }
        }

        [Browsable(false)]
        public uint ActiveFormHandle {
            get { return GetActiveFormHandle(); }
        }

        [Browsable(false)]
        public bool AllowTesting {
            get { return FAllowTesting; }
            set { FAllowTesting = value; }
        }

        [Browsable(false)]
        public bool AutoDragDocking {
            get { return FAutoDragDocking; }
            set { FAutoDragDocking = value; }
        }

        [Browsable(false)]
        public IHelpSystem HelpSystem {
            get { return FHelpSystem; }
        }

        [Browsable(false)]
        public string CurrentHelpFile {
            get { return GetCurrentHelpFile(); }
        }

        [Browsable(false)]
        public uint DialogHandle {
            get { return GetDialogHandle(); }
            set { SetDialogHandle(value); }
        }

        [Browsable(false)]
        public string ExeName {
            get { return GetExeName(); }
        }

        /// <summary>
        /// Setting this goes through SetHandle, which has no effect once CreateHandle has made the
        /// window.
        /// </summary>
        [Browsable(false)]
        public uint Handle {
            get { return GetHandle(); }
            set { SetHandle(value); }
        }

        [Browsable(false)]
        public string HelpFile {
            get { return FHelpFile; }
            set { FHelpFile = value; }
        }

        [Browsable(false)]
        public string Hint {
            get { return FHint; }
            set { SetHint(value); }
        }

        [Browsable(false)]
        public TColor HintColor {
            get { return FHintColor; }
            set { SetHintColor(value); }
        }

        [Browsable(false)]
        public int HintHidePause {
            get { return FHintHidePause; }
            set { FHintHidePause = value; }
        }

        [Browsable(false)]
        public int HintPause {
            get { return FHintPause; }
            set { FHintPause = value; }
        }

        [Browsable(false)]
        public bool HintShortCuts {
            get { return FHintShortCuts; }
            set { FHintShortCuts = value; }
        }

        [Browsable(false)]
        public int HintShortPause {
            get { return FHintShortPause; }
            set { FHintShortPause = value; }
        }

        /// <summary>
        /// Assigning copies the icon into the existing object through SetIcon.
        /// </summary>
        [Browsable(false)]
        public TIcon Icon {
            get { return FIcon; }
            set { SetIcon(value); }
        }

        [Browsable(false)]
        public TForm MainForm {
            get { return FMainForm; }
        }

        [Browsable(false)]
        public uint MainFormHandle {
            get { return GetMainFormHandle(); }
        }

        [Browsable(false)]
        public int ModalLevel {
            get { return FModalLevel; }
        }

        [Browsable(false)]
        public TPopupMode ModalPopupMode {
            get { return FModalPopupMode; }
            set { FModalPopupMode = value; }
        }

        [Browsable(false)]
        public TBiDiMode BiDiMode {
            get { return FBiDiMode; }
            set { SetBiDiMode(value); }
        }

        [Browsable(false)]
        public string BiDiKeyboard {
            get { return FBiDiKeyboard; }
            set { FBiDiKeyboard = value; }
        }

        [Browsable(false)]
        public string NonBiDiKeyboard {
            get { return FNonBiDiKeyboard; }
            set { FNonBiDiKeyboard = value; }
        }

        [Browsable(false)]
        public uint PopupControlWnd {
            get { return GetPopupControlWnd(); }
        }

        [Browsable(false)]
        public bool ShowHint {
            get { return FShowHint; }
            set { SetShowHint(value); }
        }

        [Browsable(false)]
        public bool ShowMainForm {
            get { return FShowMainForm; }
            set { FShowMainForm = value; }
        }

        [Browsable(false)]
        public bool Terminated {
            get { return FTerminate; }
        }

        /// <summary>
        /// Reads the window caption once the window exists, and the stored value before that.
        /// </summary>
        [Browsable(false)]
        public string Title {
            get { return GetTitle(); }
            set { SetTitle(value); }
        }

        [Browsable(false)]
        public bool UpdateFormatSettings {
            get { return FUpdateFormatSettings; }
            set { FUpdateFormatSettings = value; }
        }

        [Browsable(false)]
        public bool UpdateMetricSettings {
            get { return FUpdateMetricSettings; }
            set { FUpdateMetricSettings = value; }
        }

        /// <summary>
        /// Synchronized locks on the instance, so event reads and writes from other threads are
        /// serialized.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TActionEvent get_OnActionExecute() {
            return FOnActionExecute;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnActionExecute(TActionEvent Value) {
            FOnActionExecute = Value;
        }

        /// <summary>
        /// Each event holds one handler: add replaces the current handler, and remove clears it
        /// only when the same delegate is given.
        /// </summary>
        [Browsable(false)]
        public event TActionEvent OnActionExecute {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnActionExecute(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnActionExecute() == (object)value) {
                    set_OnActionExecute(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TActionEvent get_OnActionUpdate() {
            return FOnActionUpdate;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnActionUpdate(TActionEvent Value) {
            FOnActionUpdate = Value;
        }

        [Browsable(false)]
        public event TActionEvent OnActionUpdate {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnActionUpdate(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnActionUpdate() == (object)value) {
                    set_OnActionUpdate(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnActivate() {
            return FOnActivate;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnActivate(TNotifyEvent Value) {
            FOnActivate = Value;
        }

        [Browsable(false)]
        public event TNotifyEvent OnActivate {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnActivate(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnActivate() == (object)value) {
                    set_OnActivate(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnDeactivate() {
            return FOnDeactivate;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnDeactivate(TNotifyEvent Value) {
            FOnDeactivate = Value;
        }

        [Browsable(false)]
        public event TNotifyEvent OnDeactivate {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnDeactivate(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnDeactivate() == (object)value) {
                    set_OnDeactivate(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TExceptionEvent get_OnException() {
            return FOnException;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnException(TExceptionEvent Value) {
            FOnException = Value;
        }

        [Browsable(false)]
        public event TExceptionEvent OnException {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnException(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnException() == (object)value) {
                    set_OnException(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TGetHandleEvent get_OnGetActiveFormHandle() {
            return FOnGetActiveFormHandle;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnGetActiveFormHandle(TGetHandleEvent Value) {
            FOnGetActiveFormHandle = Value;
        }

        /// <summary>
        /// Its handler is asked first by GetActiveFormHandle; a result of 0 falls back to the
        /// system.
        /// </summary>
        [Browsable(false)]
        public event TGetHandleEvent OnGetActiveFormHandle {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnGetActiveFormHandle(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnGetActiveFormHandle() == (object)value) {
                    set_OnGetActiveFormHandle(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TGetHandleEvent get_OnGetMainFormHandle() {
            return FOnGetMainFormHandle;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnGetMainFormHandle(TGetHandleEvent Value) {
            FOnGetMainFormHandle = Value;
        }

        [Browsable(false)]
        public event TGetHandleEvent OnGetMainFormHandle {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnGetMainFormHandle(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnGetMainFormHandle() == (object)value) {
                    set_OnGetMainFormHandle(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TIdleEvent get_OnIdle() {
            return FOnIdle;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnIdle(TIdleEvent Value) {
            FOnIdle = Value;
        }

        /// <summary>
        /// The handler can clear the wait flag to keep Idle from blocking in WaitMessage.
        /// </summary>
        [Browsable(false)]
        public event TIdleEvent OnIdle {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnIdle(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnIdle() == (object)value) {
                    set_OnIdle(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public THelpEvent get_OnHelp() {
            return FOnHelp;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnHelp(THelpEvent Value) {
            FOnHelp = Value;
        }

        [Browsable(false)]
        public event THelpEvent OnHelp {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnHelp(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnHelp() == (object)value) {
                    set_OnHelp(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnHint() {
            return FOnHint;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnHint(TNotifyEvent Value) {
            FOnHint = Value;
        }

        [Browsable(false)]
        public event TNotifyEvent OnHint {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnHint(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnHint() == (object)value) {
                    set_OnHint(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TMessageEvent get_OnMessage() {
            return FOnMessage;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnMessage(TMessageEvent Value) {
            FOnMessage = Value;
        }

        /// <summary>
        /// Its handler sees each message first in ProcessMessage and can mark it handled.
        /// </summary>
        [Browsable(false)]
        public event TMessageEvent OnMessage {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnMessage(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnMessage() == (object)value) {
                    set_OnMessage(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnMinimize() {
            return FOnMinimize;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnMinimize(TNotifyEvent Value) {
            FOnMinimize = Value;
        }

        [Browsable(false)]
        public event TNotifyEvent OnMinimize {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnMinimize(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnMinimize() == (object)value) {
                    set_OnMinimize(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnModalBegin() {
            return FOnModalBegin;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnModalBegin(TNotifyEvent Value) {
            FOnModalBegin = Value;
        }

        [Browsable(false)]
        public event TNotifyEvent OnModalBegin {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnModalBegin(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnModalBegin() == (object)value) {
                    set_OnModalBegin(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnModalEnd() {
            return FOnModalEnd;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnModalEnd(TNotifyEvent Value) {
            FOnModalEnd = Value;
        }

        [Browsable(false)]
        public event TNotifyEvent OnModalEnd {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnModalEnd(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnModalEnd() == (object)value) {
                    set_OnModalEnd(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnRestore() {
            return FOnRestore;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnRestore(TNotifyEvent Value) {
            FOnRestore = Value;
        }

        [Browsable(false)]
        public event TNotifyEvent OnRestore {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnRestore(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnRestore() == (object)value) {
                    set_OnRestore(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TShowHintEvent get_OnShowHint() {
            return FOnShowHint;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnShowHint(TShowHintEvent Value) {
            FOnShowHint = Value;
        }

        [Browsable(false)]
        public event TShowHintEvent OnShowHint {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnShowHint(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnShowHint() == (object)value) {
                    set_OnShowHint(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TShortCutEvent get_OnShortCut() {
            return FOnShortCut;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnShortCut(TShortCutEvent Value) {
            FOnShortCut = Value;
        }

        /// <summary>
        /// IsShortCut asks this handler before the main form.
        /// </summary>
        [Browsable(false)]
        public event TShortCutEvent OnShortCut {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnShortCut(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnShortCut() == (object)value) {
                    set_OnShortCut(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnShutDown() {
            return FOnShutDown;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnShutDown(TNotifyEvent Value) {
            FOnShutDown = Value;
        }

        /// <summary>
        /// Invoked by ProcessMessage on WM_QUIT, before DoneApplication.
        /// </summary>
        [Browsable(false)]
        public event TNotifyEvent OnShutDown {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnShutDown(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnShutDown() == (object)value) {
                    set_OnShutDown(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TSettingChangeEvent get_OnSettingChange() {
            return FOnSettingChange;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnSettingChange(TSettingChangeEvent Value) {
            FOnSettingChange = Value;
        }

        /// <summary>
        /// Invoked by SettingChange for WM_WININICHANGE; the handler can change the message result.
        /// </summary>
        [Browsable(false)]
        public event TSettingChangeEvent OnSettingChange {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnSettingChange(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((object)get_OnSettingChange() == (object)value) {
                    set_OnSettingChange(null);
                }
            }
        }
    }
}
