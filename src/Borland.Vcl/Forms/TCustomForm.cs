/*
 * Implements a VCL form: a top-level or parented window with a canvas, an icon, a main menu and,
 * for MDI frames, an MDI client window, whose Windows messages are routed to handler methods by
 * message number. Property setters store into the F-prefixed fields and, when a window handle
 * exists, either patch the live window styles or call RecreateWnd so that CreateParams rebuilds
 * the window from those fields. CreateParams chooses the owner window from the popup mode and
 * records popup parent and child links; DestroyHandle, WMDestroy and CreateWnd use these links to
 * tear down and rebuild dependent popup forms together. Focus and activation run through
 * SetFocusedControl, which updates the shared Screen object's active-form and control lists and
 * sends exit and enter messages along the control chain. ShowModal runs its own message loop until
 * ModalResult becomes nonzero, and CloseModal decides whether a requested close may go ahead.
 */
namespace Borland.Vcl
{
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Classes = Borland.Vcl.Units.Classes;
	using Consts = Borland.Vcl.Units.Consts;
	using Controls = Borland.Vcl.Units.Controls;
	using DelphiSystem = Borland.Delphi.Units.System;
	using Forms = Borland.Vcl.Units.Forms;
	using Menus = Borland.Vcl.Units.Menus;
	using Messages = Borland.Vcl.Units.Messages;
	using MultiMon = Borland.Vcl.Units.MultiMon;
	using SysUtils = Borland.Vcl.Units.SysUtils;
	using Types = Borland.Vcl.Units.Types;
	using Windows = Borland.Vcl.Units.Windows;
	using WinUtils = Borland.Vcl.Units.WinUtils;

	///*******************************************************/
	///*                                                     */
	///*       TCustomForm                                   */
	///*                                                     */
	///*******************************************************/

	[Borland.Delphi.TUnitName("Borland.Vcl.Forms")]
	public partial class TCustomForm                           : TScrollingWinControl,
	                                                             IMDIForm,
	                                                             IServiceProvider
	{
		#region Fields

		/// <summary>
		/// Control that should get focus when the form is activated; SetActiveControl validates
		/// before writing it, while SetFocusedControl and SetParent write it directly.
		/// </summary>
		internal TWinControl FActiveControl;
		/// <summary>
		/// Innermost control on the focus chain that has already been sent the enter message;
		/// SetFocusedControl walks it up to a common ancestor and back down to the new control, and
		/// DefocusControl moves it to a parent when a control is removed.
		/// </summary>
		internal TWinControl FFocusedControl;
		internal TBorderIcons FBorderIcons;
		internal TFormBorderStyle FBorderStyle;
		/// <summary>
		/// WMGetMinMaxInfo applies the Constraints limits only while this flag is true and the
		/// component is not reading.
		/// </summary>
		internal Boolean FSizeChanging;
		internal TWindowState FWindowState;
		/// <summary>
		/// Window state remembered by WMShowWindow under status 1 and replayed under status 3;
		/// saIgnore means nothing is pending.
		/// </summary>
		internal TShowAction FShowAction;
		internal Boolean FKeyPreview;
		internal Boolean FActive;
		internal TFormStyle FFormStyle;
		internal TPosition FPosition;
		internal TDefaultMonitor FDefaultMonitor;
		internal TTileMode FTileMode;
		internal Boolean FDropTarget;
		internal TPrintScale FPrintScale;
		internal TControlCanvas FCanvas;
		internal String FHelpFile;
		internal TIcon FIcon;
		/// <summary>
		/// Re-entrancy guard for CMParentBiDiModeChanged, which changes BiDiMode and ParentBiDiMode
		/// and could otherwise be re-entered.
		/// </summary>
		internal Boolean FInCMParentBiDiModeChanged;
		internal TMainMenu FMenu;
		internal TModalResult FModalResult;
		internal IDesignerHook FDesigner;
		/// <summary>
		/// Wrapper around the MDI client window created in CreateWnd for fsMDIForm; null for other
		/// forms, and its Handle is set to 0 by DestroyWindowHandle.
		/// </summary>
		internal THwndWrapper FClientHandle;
		internal TMenuItem FWindowMenu;
		/// <summary>
		/// Design-time screen resolution; 0 means the form is not scaled, which is how GetScaled
		/// and SetScaled encode the Scaled property.
		/// </summary>
		internal Int32 FPixelsPerInch;
		internal TMenuItem FObjectMenuItem;
		internal IOleForm FOleForm;
		/// <summary>
		/// FClientWidth, FClientHeight and FTextHeight hold values captured while the form streams
		/// in; ReadState clears them first and applies them after any scaling.
		/// </summary>
		internal Int32 FClientWidth;
		internal Int32 FClientHeight;
		internal Int32 FTextHeight;
		/// <summary>
		/// Original window procedure of the MDI client, returned by SetWindowLong when CreateWnd
		/// subclasses it; CallDefaultClientProc forwards unhandled messages here.
		/// </summary>
		internal IntPtr FDefClientProc;
		internal TWinControl FActiveOleControl;
		/// <summary>
		/// Border style saved by DoDock when a floating form docks (its border is then forced to
		/// bsNone) and restored when it is undocked.
		/// </summary>
		internal TFormBorderStyle FSavedBorderStyle;
		internal TNotifyEvent FOnActivate;
		internal TCloseEvent FOnClose;
		internal TCloseQueryEvent FOnCloseQuery;
		internal TNotifyEvent FOnDeactivate;
		internal THelpEvent FOnHelp;
		internal TNotifyEvent FOnHide;
		internal TNotifyEvent FOnPaint;
		internal TShortCutEvent FOnShortCut;
		internal TNotifyEvent FOnShow;
		internal TNotifyEvent FOnCreate;
		internal TNotifyEvent FOnDestroy;
		internal Boolean FAlphaBlend;
		internal Byte FAlphaBlendValue;
		/// <summary>
		/// Lazily created list of forms whose windows are owned by this form's window; CreateParams
		/// of each child adds itself, and Notification removes a child when it is freed.
		/// </summary>
		internal TList FPopupChildren;
		internal TPopupMode FPopupMode;
		internal TCustomForm FPopupParent;
		/// <summary>
		/// Forms whose windows must be rebuilt after this form's window is recreated; filled in
		/// WMDestroy and drained in CreateWnd.
		/// </summary>
		internal TList FRecreateChildren;
		/// <summary>
		/// Pairs of popup ID and control window collected by CMPopupHwndDestroy; CreateWnd sends
		/// each control window the new handle and then empties the array.
		/// </summary>
		internal TPopupWnd[] FPopupWnds;
		/// <summary>
		/// The form (FInternalPopupParent) or raw window (FInternalPopupParentWnd) actually used as
		/// owner when the window was last created; SetPopupMode and SetPopupParent reset both so
		/// the next CreateParams computes a fresh owner.
		/// </summary>
		internal TCustomForm FInternalPopupParent;
		internal UInt32 FInternalPopupParentWnd;
		internal Boolean FScreenSnap;
		/// <summary>
		/// Pixel distance within which a dragged edge snaps to the monitor work area in
		/// WMWindowPosChanging; the constructor sets it to 10.
		/// </summary>
		internal Int32 FSnapBuffer;
		internal Boolean FTransparentColor;
		internal TColor FTransparentColorValue;
		/// <summary>
		/// Form state flags: fsModal is set for the duration of ShowModal, fsCreatedMDIChild
		/// changes how DestroyWindowHandle removes the window, and fsVisible makes DoCreate show
		/// the form.
		/// </summary>
		protected internal TFormState FFormState;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Runs the static initializer of the Forms unit type before this class is used, because
		/// the instance constructor reads Forms.Screen and registers with it.
		/// </summary>
		static TCustomForm()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Forms).TypeHandle);
		}

		/// <summary>
		/// Creates a form with fixed defaults rather than streamed ones; Dummy and Marker only tell
		/// this overload apart and are not read.
		/// </summary>
		[Borland.Delphi.TIdentifier("CreateNew")]
		public TCustomForm(Component AOwner, [DefaultParameterValue(0)] Int32 Dummy, [In] [DefaultParameterValue(TCreateNewMarker.Default)] TCreateNewMarker Marker) : base(AOwner)
		{
			ControlStyle = TControlStyle.csAcceptsControls | TControlStyle.csCaptureMouse | TControlStyle.csClickEvents | TControlStyle.csSetCaption | TControlStyle.csDoubleClicks | TControlStyle.csPannable;
			this.Left = 0;
			this.Top = 0;
			this.Width = 320;
			this.Height = 240;
			FIcon = new TIcon();
			// The icon is sized from two system metrics so that the handle GetIconHandle returns
			// matches the size Windows reports for them.
			FIcon.Width = MultiMon.GetSystemMetrics(49);
			FIcon.Height = MultiMon.GetSystemMetrics(50);
			// IconChanged pushes any later change of the icon into the live window.
			FIcon.set_OnChange(new TNotifyEvent(IconChanged));
			FPosition = TPosition.poDefaultPosOnly;
			FCanvas = new TControlCanvas();
			FCanvas.Control = this;
			FBorderIcons = TBorderIcons.biSystemMenu | TBorderIcons.biMinimize | TBorderIcons.biMaximize;
			FBorderStyle = TFormBorderStyle.bsSizeable;
			FWindowState = TWindowState.wsNormal;
			FDefaultMonitor = TDefaultMonitor.dmActiveForm;
			FInCMParentBiDiModeChanged = false;
			// Snapshots the screen resolution, so a new form starts with Scaled true
			// (FPixelsPerInch nonzero).
			FPixelsPerInch = Forms.Screen.PixelsPerInch;
			FPrintScale = TPrintScale.poProportional;
			// Setting the dock-site class to the form's own class is what makes GetFloating return
			// true while HostDockSite is null.
			FloatingDockSiteClass = ClassType() as TWinControl.TWinControlClass;
			FAlphaBlendValue = 255;
			FTransparentColorValue = (TColor) 0;
			// Forms start hidden; Show, ShowModal or DoCreate (through fsVisible) make them
			// visible.
			Visible = false;
			ParentColor = false;
			ParentFont = false;
			Ctl3D = true;
			// Registers with the shared Screen object, whose form list drives MDIChildCount,
			// get_MDIChildren and the duplicate-menu check in SetMenu; Dispose removes it again.
			Forms.Screen.AddForm(this);
			FSnapBuffer = 10;
		}
		#endregion Constructors

		#region Destructors

		/// <summary>
		/// Tears the form down in a fixed order: event and OLE callbacks first while the window
		/// still exists, then menu unmerge, window destruction, removal from Screen, and release of
		/// owned objects.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				Boolean SaveLock = false;
				// When destruction did not start through the component framework, the global
				// namespace writer lock is taken and Destroying is called here; SaveLock remembers
				// this so the finally block releases only a lock taken by this call.
				if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDestroying) == 0)
				{
					SaveLock = true;
					Classes.GlobalNameSpace.AcquireWriterLock(Int32.MaxValue);
					Destroying();
				}
				try
				{
					Forms.Screen.FSaveFocusedList.Remove(this);
					Classes.RemoveFixupReferences(this, "");
					if (FOleForm != null)
					{
						FOleForm.OnDestroy();
					}
					// MDI children are not hidden, because VisibleChanging raises an exception
					// when a visible unparented MDI child is made invisible.
					if (FormStyle != TFormStyle.fsMDIChild)
					{
						Hide();
					}
					// OnDestroy runs before the handle is destroyed, so handlers can still use the
					// window.
					DoDestroy();
					MergeMenu(false);
					if (HandleAllocated())
					{
						DestroyWindowHandle();
					}
					Forms.Screen.RemoveForm(this);
					// FreeAndNil takes a ref object, so each field goes through a local object
					// variable and is written back, leaving the field null.
					object FCanvas_ = FCanvas;
					SysUtils.FreeAndNil(ref FCanvas_);
					FCanvas = FCanvas_ as TControlCanvas;
					object FIcon_ = FIcon;
					SysUtils.FreeAndNil(ref FIcon_);
					FIcon = FIcon_ as TIcon;
					object FPopupChildren_ = FPopupChildren;
					SysUtils.FreeAndNil(ref FPopupChildren_);
					FPopupChildren = FPopupChildren_ as TList;
					object FRecreateChildren_ = FRecreateChildren;
					SysUtils.FreeAndNil(ref FRecreateChildren_);
					FRecreateChildren = FRecreateChildren_ as TList;
					base.Dispose();
				}
				finally
				{
					if (SaveLock)
					{
						Classes.GlobalNameSpace.ReleaseWriterLock();
					}
				}
				// Marks the instance as disposed so a second Dispose call does nothing.
				Disposed_ = true;
			}
		}
		#endregion Destructors

		#region Methods

		/// <summary>
		/// Hands the MDI client the frame menu and window-menu handles (0 for either when not
		/// assigned) and redraws the frame's menu bar only if the frame's current menu differs from
		/// the new one; only MDI frames with a client window do anything.
		/// </summary>
		internal void RefreshMDIMenu()
		{
			if ((FormStyle == TFormStyle.fsMDIForm) && (ClientHandle != 0u))
			{
				UInt32 NewMenu = 0;
				if (Menu != null)
				{
					NewMenu = Menu.Handle;
				}
				UInt32 NewWindowMenu = 0;
				if (WindowMenu != null)
				{
					NewWindowMenu = WindowMenu.Handle;
				}
				Boolean Redraw = !(Windows.GetMenu(Handle) == NewMenu);
				Forms.SendMessage(ClientHandle, 560u, (Int32) NewMenu, (Int32) NewWindowMenu);
				if (Redraw)
				{
					Windows.DrawMenuBar(Handle);
				}
			}
		}

		/// <summary>
		/// Window procedure installed on the MDI client by CreateWnd through MakeObjectInstance; it
		/// paints and erases the client area using the form's own brush and painting, and sends all
		/// other messages to the original client procedure.
		/// </summary>
		internal void ClientWndProc(ref TMessage Message)
		{
			tagPAINTSTRUCT PS = default(tagPAINTSTRUCT);
			switch (Message.Msg)
			{
				case Messages.WM_ERASEBKGND:
					// Erasing fills the form's client rectangle and, for an MDI frame, the client
					// window's own rectangle with the form brush, then returns 1 so the background
					// counts as erased.
					TWMEraseBkgnd Erase = new TWMEraseBkgnd(Message);
					{
						UInt32 DC = Erase.DC;
						TRect R = ClientRect;
						Windows.FillRect(DC, ref R, Brush.Handle);
						if ((FormStyle == TFormStyle.fsMDIForm) && (ClientHandle != 0u))
						{
							TRect ChildRect;
							Windows.GetClientRect(ClientHandle, out ChildRect);
							Windows.FillRect(Erase.DC, ref ChildRect, Brush.Handle);
						}
					}
					Message.Result = 1;
					break;
				// After default processing, the MDI client's edge is shown unless at least one
				// maximized MDI child exists.
				case 63:
					CallDefaultClientProc(this, ref Message);
					if (FFormStyle == TFormStyle.fsMDIForm)
					{
						Forms.ShowMDIClientEdge((Int32) ClientHandle, !((MDIChildCount != 0) && MaximizedMDIChildExist(this)));
					}
					break;
				case Messages.WM_PAINT:
					// When the message carries no DC, painting begins on the client window and the
					// origin is shifted by the client's offset inside the form, so PaintHandler
					// can draw in form coordinates; a client at form point (0,20) gets its origin
					// moved by (0,-20).
					TWMPaint PaintMsg = new TWMPaint(Message);
					UInt32 SaveDC = PaintMsg.DC;
					if (SaveDC == 0u)
					{
						PaintMsg.DC = Windows.BeginPaint(ClientHandle, out PS);
					}
					try
					{
						if (SaveDC == 0u)
						{
							TRect Pos;
							Windows.GetWindowRect(ClientHandle, out Pos);
							Pos.TopLeft = ScreenToClient(Pos.TopLeft);
							Controls.MoveWindowOrg(PaintMsg.DC, -Pos.Left, -Pos.Top);
						}
						// EndPaint in the finally block runs only when this handler called
						// BeginPaint, matching a SaveDC of 0.
						PaintHandler(ref PaintMsg);
					}
					finally
					{
						if (SaveDC == 0u)
						{
							Windows.EndPaint(ClientHandle, ref PS);
						}
					}
					break;
				// Message 132 (the number WMNCHitTest is bound to) goes to the default procedure
				// first, and a result of 1 is replaced by -1.
				case 132:
					CallDefaultClientProc(this, ref Message);
					if (Message.Result == 1)
					{
						Message.Result = -1;
					}
					break;
				default:
					CallDefaultClientProc(this, ref Message);
					break;
			}
		}

		internal TCanvas GetCanvas()
		{
			return FCanvas;
		}

		[return: HWND]
		internal UInt32 GetClientHandle()
		{
			// Returns 0 when the form has no MDI client wrapper, which is how other methods test
			// for an MDI frame with a live client.
			UInt32 Result;
			if (FClientHandle != null)
			{
				Result = FClientHandle.Handle;
			}
			else
			{
				Result = 0u;
			}
			return Result;
		}

		internal TFormStyle GetFormStyle()
		{
			return FFormStyle;
		}

		TFormStyle IMDIForm.GetFormStyle()
		{
			return this.GetFormStyle();
		}

		[return: HICON]
		internal UInt32 GetIconHandle()
		{
			// Falls back to the application's icon when the form's own icon has no handle, so
			// painting and the window icon message get a valid icon.
			UInt32 Result;
			Result = FIcon.Handle;
			if (Result == 0u)
			{
				Result = Forms.Application.GetIconHandle();
			}
			return Result;
		}

		/// <summary>
		/// In the designer with a parent, Left lives in the high 16 bits of DesignInfo, read as a
		/// signed 16-bit value; DesignInfo 0xFFF60014 gives Left -10 here and Top 20 in GetTop.
		/// </summary>
		internal Int32 GetLeft()
		{
			Int32 Result;
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (Parent != null))
			{
				Result = (Int16)(((UInt32) TComponentHelper.get_DesignInfo(this) & 0xFFFF0000u) >> 16);
			}
			else
			{
				Result = base.Left;
			}
			return Result;
		}

		/// <summary>
		/// Looks up the monitor holding the window among Screen's cached monitors; if none matches,
		/// the list is refreshed with GetMonitors and searched once more, and null is returned if
		/// it still does not match. A zero monitor handle raises the last Win32 error.
		/// </summary>
		internal TMonitor GetMonitor()
		{
			Int32 I;
			Int32 MonitorHandle;
			Int32 Greater;
			MonitorHandle = MultiMon.MonitorFromWindow(Handle, 2u);
			if (MonitorHandle == 0)
			{
				SysUtils.RaiseLastWin32Error();
			}
			Greater = Forms.Screen.MonitorCount - 1;
			for (I = 0; I <= Greater; I++)
			{
				if (Forms.Screen.get_Monitors(I).Handle == MonitorHandle)
				{
					return Forms.Screen.get_Monitors(I);
				}
			}
			TMonitor Result = null;
			Forms.Screen.GetMonitors();
			Greater = Forms.Screen.MonitorCount - 1;
			for (I = 0; I <= Greater; I++)
			{
				if (Forms.Screen.get_Monitors(I).Handle == MonitorHandle)
				{
					Result = Forms.Screen.get_Monitors(I);
					break;
				}
			}
			return Result;
		}

		internal Int32 GetPixelsPerInch()
		{
			Int32 Result;
			// An unscaled form (FPixelsPerInch 0) reports the current screen resolution instead of
			// 0.
			Result = FPixelsPerInch;
			if (Result == 0)
			{
				Result = Forms.Screen.PixelsPerInch;
			}
			return Result;
		}

		internal TList GetPopupChildren()
		{
			// Created on first use so forms without popup children carry no list.
			if (FPopupChildren == null)
			{
				FPopupChildren = new TList();
			}
			return FPopupChildren;
		}

		internal TCustomForm GetPopupParent()
		{
			return FPopupParent;
		}

		internal TList GetRecreateChildren()
		{
			if (FRecreateChildren == null)
			{
				FRecreateChildren = new TList();
			}
			return FRecreateChildren;
		}

		internal Boolean GetScaled()
		{
			return FPixelsPerInch != 0;
		}

		internal Int32 GetTextHeight()
		{
			// Height of the text "0" in the canvas font; ReadState compares it with the streamed
			// TextHeight to get the scaling ratio, and WriteTextHeight streams it.
			return Canvas.TextHeight("0");
		}

		internal Int32 GetTop()
		{
			Int32 Result;
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (Parent != null))
			{
				Result = (Int16)(TComponentHelper.get_DesignInfo(this) & 65535);
			}
			else
			{
				Result = base.Top;
			}
			return Result;
		}

		/// <summary>
		/// With new-style controls the window gets the icon message unless it has a dialog border;
		/// otherwise an iconic window is invalidated so WMPaint redraws the icon.
		/// </summary>
		internal void IconChanged(Object Sender)
		{
			if (Controls.NewStyleControls)
			{
				if (HandleAllocated() && BorderStyle != TFormBorderStyle.bsDialog)
				{
					Forms.SendMessage(Handle, Messages.WM_SETICON, 1, (Int32) GetIconHandle());
				}
			}
			else if ((Int32) Windows.IsIconic(Handle) != 0)
			{
				Invalidate();
			}
		}

		internal Boolean IsAutoScrollStored()
		{
			// AutoScroll is streamed only when it differs from what the border implies: true for
			// sizeable borders, false for the rest.
			return IsForm() && (AutoScroll != ((BorderStyle == TFormBorderStyle.bsSizeable) || (BorderStyle == TFormBorderStyle.bsSizeToolWin)));
		}

		internal Boolean IsClientSizeStored()
		{
			// The form streams either its client size or its outer size, never both; the outer
			// size wins when scroll bars are in use.
			return !IsFormSizeStored();
		}

		internal Boolean IsForm()
		{
			return !IsControl;
		}

		internal Boolean IsFormSizeStored()
		{
			return AutoScroll || (HorzScrollBar.Range != 0) || (VertScrollBar.Range != 0);
		}

		internal Boolean IsIconStored()
		{
			return IsForm() && (Icon.Handle != 0u);
		}

		/// <summary>
		/// Merges or unmerges this form's menu with the main form's menu. Nothing happens for modal
		/// forms, for the main form itself, when there is no main menu, or when the main form is an
		/// MDI frame and this form is not an MDI child.
		/// </summary>
		internal void MergeMenu(Boolean MergeState)
		{
			if (((FFormState & TFormState.fsModal) == 0) && (Forms.Application.MainForm != null) && (Forms.Application.MainForm.Menu != null) && !ReferenceEquals(Forms.Application.MainForm, this))
			{
				if ((FormStyle == TFormStyle.fsMDIChild) || (Forms.Application.MainForm.FormStyle != TFormStyle.fsMDIForm))
				{
					TMainMenu NewMenu = null;
					// At design time NewMenu stays null; at runtime the menu takes part only if
					// AutoMerge is set or the form is an MDI child.
					if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
					{
						if ((Menu != null) && (Menu.AutoMerge || (FormStyle == TFormStyle.fsMDIChild)))
						{
							NewMenu = Menu;
						}
					}
					TMainMenu Main = Forms.Application.MainForm.Menu;
					if (MergeState)
					{
						Main.Merge(NewMenu);
					}
					else
					{
						Main.Unmerge(NewMenu);
					}
				}
			}
		}

		internal void ReadIgnoreFontProperty(TReader Reader)
		{
			// A stored true value makes the form follow its parent's font; a false value leaves
			// ParentFont unchanged.
			if (Reader.ReadBoolean())
			{
				ParentFont = true;
			}
		}

		/// <summary>
		/// Consumes the identifier of the ignored OldCreateOrder property so the reader stays
		/// aligned with the stream.
		/// </summary>
		internal void IgnoreIdent(TReader Reader)
		{
			Reader.ReadIdent();
		}

		internal void ReadTextHeight(TReader Reader)
		{
			FTextHeight = Reader.ReadInteger();
		}

		/// <summary>
		/// Records the active state, tells the active OLE control with 1 or 0, and on activation
		/// picks a first focusable control if none is set, merges the menu and moves focus;
		/// deactivation does not unmerge here.
		/// </summary>
		internal void SetActive(Boolean Value)
		{
			FActive = Value;
			if (FActiveOleControl != null)
			{
				FActiveOleControl.Perform(45099u, Value ? 1 : 0, 0);
			}
			if (Value)
			{
				if ((ActiveControl == null) && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0))
				{
					ActiveControl = FindNextControl(null, true, true, false);
				}
				MergeMenu(true);
				SetWindowFocus();
			}
		}

		internal void SetActiveControl(TWinControl Control)
		{
			// Assigning the current control again does nothing.
			if (!object.Equals(FActiveControl, Control))
			{
				if ((Control != null) && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0))
				{
					// Outside the designer the control must not be the form itself and must belong
					// to this form; the CanFocus check is skipped while loading because controls
					// may not be focusable yet (Loaded re-applies it).
					if (object.Equals(Control, this) || !object.Equals(Forms.GetParentForm(Control, true), this) || (((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) && !Control.CanFocus()))
					{
						throw new EInvalidOperation(DelphiSystem.LoadResString(typeof(Consts), "Borland.Vcl.Consts:SCannotFocus"));
					}
				}
				FActiveControl = Control;
				// While loading only the field is stored; focus and ActiveChanged follow when the
				// control is set again in Loaded.
				if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0)
				{
					if (FActive)
					{
						SetWindowFocus();
					}
					ActiveChanged();
				}
			}
		}

		/// <summary>
		/// Stores the icons and, when a handle exists and the form is a runtime window or an
		/// embedded designer form, recomputes the style and extended style through
		/// GetBorderIconStyles and calls SetWindowPos so Windows applies the changed frame.
		/// </summary>
		internal void SetBorderIcons(TBorderIcons Value)
		{
			if (FBorderIcons != Value)
			{
				FBorderIcons = Value;
				if (HandleAllocated())
				{
					if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) || ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (Parent != null))
					{
						UInt32 Style = (UInt32) Windows.GetWindowLong(Handle, -16);
						UInt32 ExStyle = (UInt32) Windows.GetWindowLong(Handle, -20);
						GetBorderIconStyles(ref Style, ref ExStyle);
						Windows.SetWindowLong(Handle, -16, (Int32) Style);
						Windows.SetWindowLong(Handle, -20, (Int32) ExStyle);
						Windows.SetWindowPos(Handle, 0u, 0, 0, 0, 0, 563u);
					}
				}
			}
		}

		internal void SetBorderStyle(TFormBorderStyle Value)
		{
			if (FBorderStyle != Value)
			{
				FBorderStyle = Value;
				// AutoScroll stays on only for sizeable borders; other borders switch it off.
				AutoScroll = AutoScroll && ((FBorderStyle == TFormBorderStyle.bsSizeable) || (FBorderStyle == TFormBorderStyle.bsSizeToolWin));
				if (HandleAllocated())
				{
					if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) || ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (Parent != null))
					{
						UInt32 Style = (UInt32) Windows.GetWindowLong(Handle, -16);
						UInt32 ExStyle = (UInt32) Windows.GetWindowLong(Handle, -20);
						// GetBorderStyles also changes class style bits, so the class long at
						// index -26 is read, updated and written back along with both window style
						// longs.
						UInt32 ClassStyle = Windows.GetClassLong(Handle, -26);
						GetBorderStyles(ref Style, ref ExStyle, ref ClassStyle);
						GetBorderIconStyles(ref Style, ref ExStyle);
						Windows.SetWindowLong(Handle, -16, (Int32) Style);
						Windows.SetWindowLong(Handle, -20, (Int32) ExStyle);
						Windows.SetClassLong(Handle, -26, (Int32) ClassStyle);
						Windows.SetWindowPos(Handle, 0u, 0, 0, 0, 0, 563u);
						Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// While the form state streams in, the value is kept in FClientHeight and flagged with
		/// sfHeight so ReadState can scale it before applying it; SetClientWidth does the same for
		/// width.
		/// </summary>
		internal void SetClientHeight(Int32 Value)
		{
			if ((ControlState & TControlState.csReadingState) != 0)
			{
				FClientHeight = Value;
				ScalingFlags |= TScalingFlags.sfHeight;
			}
			else
			{
				base.ClientHeight = Value;
			}
		}

		internal void SetClientWidth(Int32 Value)
		{
			if ((ControlState & TControlState.csReadingState) != 0)
			{
				FClientWidth = Value;
				ScalingFlags |= TScalingFlags.sfWidth;
			}
			else
			{
				base.ClientWidth = Value;
			}
		}

		internal void SetDesigner(IDesignerHook ADesigner)
		{
			FDesigner = ADesigner;
		}

		/// <summary>
		/// Switching between fsNormal and fsStayOnTop only changes the Z order of the live window;
		/// any other change destroys the handle at runtime so the window is rebuilt with the new
		/// style.
		/// </summary>
		internal void SetFormStyle(TFormStyle Value)
		{
			if (FFormStyle != Value)
			{
				if ((Value == TFormStyle.fsNormal) && (FFormStyle == TFormStyle.fsStayOnTop) || (Value == TFormStyle.fsStayOnTop) && (FFormStyle == TFormStyle.fsNormal))
				{
					FFormStyle = Value;
					if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) && HandleAllocated())
					{
						Windows.SetWindowPos(Handle, FormStyleConsts.HWND_STYLE[(FFormStyle == TFormStyle.fsStayOnTop) ? 1 : 0], 0, 0, 0, 0, 531U);
					}
				}
				else
				{
					// MDI children cannot keep designed positions, so poDesigned becomes
					// poDefault.
					if ((Value == TFormStyle.fsMDIChild) && (Position == TPosition.poDesigned))
					{
						Position = TPosition.poDefault;
					}
					bool ReCreate = !((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0);
					// UpdateRecreatingFlag brackets the destroy-and-rebuild, and the finally block
					// clears it even if rebuilding fails.
					if (ReCreate)
					{
						UpdateRecreatingFlag(true);
					}
					try
					{
						if (ReCreate)
						{
							DestroyHandle();
						}
						TFormStyle SaveFormStyle = FFormStyle;
						FFormStyle = Value;
						// When the MDI frame style is entered or left, a non-3D form takes the
						// colour NormalColor returns for the new style.
						if ((Value == TFormStyle.fsMDIForm) || (SaveFormStyle == TFormStyle.fsMDIForm))
						{
							if (Ctl3D == false)
							{
								Color = NormalColor();
							}
						}
						if (ReCreate)
						{
							UpdateControlState();
						}
						// An MDI child is made visible, since VisibleChanging refuses to hide an
						// unparented MDI child.
						if (Value == TFormStyle.fsMDIChild)
						{
							Visible = true;
						}
					}
					finally
					{
						if (ReCreate)
						{
							UpdateRecreatingFlag(false);
						}
					}
				}
			}
		}

		internal void SetIcon(TIcon Value)
		{
			// The form keeps its own TIcon and copies the picture into it, so the caller's icon
			// stays owned by the caller.
			FIcon.Assign(Value);
		}

		internal void SetLeft(Int32 Value)
		{
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0 && (Parent != null))
			{
				// Keeps the low 16 bits (Top) and replaces the high 16 bits with the new Left;
				// moving the form in the designer switches Position to poDesigned unless it is
				// poDefaultSizeOnly or the form is loading.
				TComponentHelper.set_DesignInfo(this, (TComponentHelper.get_DesignInfo(this) & 65535) | (Value << 16));
				if (((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) && (Position != TPosition.poDefaultSizeOnly))
				{
					Position = TPosition.poDesigned;
				}
			}
			else
			{
				base.Left = Value;
			}
		}

		/// <summary>
		/// Attaches a main menu. A menu already used by another form on Screen raises
		/// SDuplicateMenus; a form or menu that is being destroyed results in no menu; the menu bar
		/// is then set or cleared on the window and merged into the main form when needed.
		/// </summary>
		internal void SetMenu(TMainMenu Value)
		{
			if (Value != null)
			{
				Int32 I;
				Int32 Greater;
				Greater = Forms.Screen.FormCount - 1;
				for (I = 0; I <= Greater; I++)
				{
					if (object.Equals(Forms.Screen.get_Forms(I).Menu, Value) && !object.Equals(Forms.Screen.get_Forms(I), this))
					{
						throw EInvalidOperation.CreateFmt(EInvalidOperation.TCreateFmtMarker.Default, DelphiSystem.LoadResString(typeof(Consts), "Borland.Vcl.Consts:SDuplicateMenus"), new Object[] { Value.Name });
					}
				}
			}
			if (FMenu != null)
			{
				// The old menu forgets this window before the new one is attached.
				FMenu.WindowHandle = 0u;
			}
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDestroying) != 0 || ((Value != null) && (TComponentHelper.get_ComponentState(Value) & TComponentState.csDestroying) != 0))
			{
				Value = null;
			}
			FMenu = Value;
			if (Value != null)
			{
				Value.FreeNotification(this);
			}
			// At runtime a dialog-bordered form shows no menu bar.
			if ((Value != null) && (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) || (BorderStyle != TFormBorderStyle.bsDialog)))
			{
				// The menu goes on this window when it does not merge and the form is no MDI
				// child, or always in the designer; otherwise the window's own menu bar is removed
				// because the menu appears through merging.
				if (!Menu.AutoMerge && (FormStyle != TFormStyle.fsMDIChild) || ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0))
				{
					if (HandleAllocated())
					{
						if (Windows.GetMenu(Handle) != Menu.Handle)
						{
							Windows.SetMenu(Handle, Menu.Handle);
						}
						Value.WindowHandle = Handle;
					}
				}
				else
				{
					if ((FormStyle != TFormStyle.fsMDIChild) && HandleAllocated())
					{
						Windows.SetMenu(Handle, 0u);
					}
				}
			}
			else
			{
				if (HandleAllocated())
				{
					Windows.SetMenu(Handle, 0u);
				}
			}
			if (Active)
			{
				MergeMenu(true);
			}
			RefreshMDIMenu();
			// An embedded designer form reframes the window and forces a non-client repaint
			// (message 133, the number WMNCPaint is bound to) and a paint so the designer-drawn
			// menu updates.
			if ((FDesigner != null) && (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0 && (Parent != null))
			{
				Windows.SetWindowPos(Handle, 0u, 0, 0, 0, 0, 55u);
				Perform(133u, 0, 0);
				Perform(Messages.WM_PAINT, 0, 0);
			}
		}

		internal void SetPixelsPerInch(Int32 Value)
		{
			if (Value != GetPixelsPerInch())
			{
				// Values from 1 to 35 are ignored; 0 turns scaling off. While loading a value is
				// accepted only if FPixelsPerInch is already nonzero, so a form streamed as
				// unscaled stays unscaled.
				if (Value == 0 || Value >= 36)
				{
					if (((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) || FPixelsPerInch != 0)
					{
						FPixelsPerInch = Value;
					}
				}
			}
		}

		internal void SetPosition(TPosition Value)
		{
			if (FPosition != Value)
			{
				FPosition = Value;
				if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
				{
					// Position feeds CreateParams and WndProc, so at runtime the window is
					// recreated for it to take effect.
					RecreateWnd();
				}
			}
		}

		internal void SetPopupMode(TPopupMode Value)
		{
			if (Value != FPopupMode)
			{
				FPopupMode = Value;
				// Switching to pmAuto drops any explicit popup parent; the cached owner is then
				// cleared and the window rebuilt so CreateParams picks the owner again.
				if ((Value == TPopupMode.pmAuto) && (FPopupParent != null))
				{
					PopupParent = null;
				}
				FInternalPopupParent = null;
				FInternalPopupParentWnd = 0u;
				if (HandleAllocated() && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0))
				{
					RecreateWnd();
				}
			}
		}

		internal void SetPopupParent(TCustomForm Value)
		{
			if (!object.Equals(Value, FPopupParent))
			{
				// The free notification moves from the old parent to the new one; any non-null
				// parent forces pmExplicit.
				if (FPopupParent != null)
				{
					FPopupParent.RemoveFreeNotification(this);
				}
				FPopupParent = Value;
				if (Value != null)
				{
					Value.FreeNotification(this);
					FPopupMode = TPopupMode.pmExplicit;
				}
				FInternalPopupParent = null;
				FInternalPopupParentWnd = 0u;
				if (HandleAllocated() && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0))
				{
					RecreateWnd();
				}
			}
		}

		internal void SetScaled(Boolean Value)
		{
			if (Value != GetScaled())
			{
				// Scaled false stores 0; true stores the current screen resolution.
				FPixelsPerInch = 0;
				if (Value)
				{
					FPixelsPerInch = Forms.Screen.PixelsPerInch;
				}
			}
		}

		internal void SetTop(Int32 Value)
		{
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0 && (Parent != null))
			{
				// Keeps the high 16 bits (Left) and replaces the low 16 bits with the new Top.
				TComponentHelper.set_DesignInfo(this, (TComponentHelper.get_DesignInfo(this) & unchecked((Int32) 0xFFFF0000)) | (Value & 65535));
				if (((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) && (Position != TPosition.poDefaultSizeOnly))
				{
					Position = TPosition.poDesigned;
				}
			}
			else
			{
				base.Top = Value;
			}
		}

		/// <summary>
		/// Chooses the control to focus: the active control, else for a parented form the first
		/// tab-stop control, else the form itself; with a designer attached the form itself is
		/// used. The message CMUIActivate is bound to is sent only if focus actually landed there.
		/// </summary>
		internal void SetWindowFocus()
		{
			TWinControl FocusControl;
			if ((FActiveControl != null) && (FDesigner == null))
			{
				FocusControl = FActiveControl;
			}
			else if ((Parent != null) && (FDesigner == null))
			{
				FocusControl = FindNextControl(null, true, true, false);
				if (FocusControl == null)
				{
					FocusControl = this;
				}
			}
			else
			{
				FocusControl = this;
			}
			Windows.SetFocus(FocusControl.Handle);
			if (Windows.GetFocus() == FocusControl.Handle)
			{
				FocusControl.Perform(45097u, 0, 0);
			}
		}

		internal void SetWindowMenu(TMenuItem Value)
		{
			if (!object.Equals(FWindowMenu, Value))
			{
				// The window menu gets a free notification so Notification can clear it, and the
				// MDI client is told about the change.
				FWindowMenu = Value;
				if (Value != null)
				{
					Value.FreeNotification(this);
				}
				RefreshMDIMenu();
			}
		}

		internal void SetObjectMenuItem(TMenuItem Value)
		{
			FObjectMenuItem = Value;
			if (Value != null)
			{
				Value.FreeNotification(this);
				// The object menu item starts disabled.
				Value.Enabled = false;
			}
		}

		internal void SetWindowState(TWindowState Value)
		{
			if (FWindowState != Value)
			{
				FWindowState = Value;
				// Only a visible runtime window is changed here; otherwise the state takes effect
				// through CreateParams or CMShowingChanged.
				if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) && Showing)
				{
					Windows.ShowWindow(Handle, WindowStateConsts.ShowCommands[(Byte) Value]);
				}
			}
		}

		/// <summary>
		/// Moves the form to the monitor chosen by DefaultMonitor when the window currently sits on
		/// another monitor; nothing happens for dmDesktop or without a main form, and AppMon stays
		/// 0 when dmActiveForm has no active form.
		/// </summary>
		internal void SetWindowToMonitor()
		{
			if ((FDefaultMonitor != TDefaultMonitor.dmDesktop) && (Forms.Application.MainForm != null))
			{
				Int32 AppMon = 0;
				if (FDefaultMonitor == TDefaultMonitor.dmMainForm)
				{
					AppMon = Forms.Application.MainForm.Monitor.Handle;
				}
				else if ((FDefaultMonitor == TDefaultMonitor.dmActiveForm) && (Forms.Screen.ActiveCustomForm != null))
				{
					AppMon = Forms.Screen.ActiveCustomForm.Monitor.Handle;
				}
				else if (FDefaultMonitor == TDefaultMonitor.dmPrimary)
				{
					AppMon = Forms.Screen.PrimaryMonitor.Handle;
				}
				Int32 WinMon = Monitor.Handle;
				Int32 I;
				Int32 J;
				Int32 Greater = Forms.Screen.MonitorCount - 1;
				for (I = 0; I <= Greater; I++)
				{
					if ((Forms.Screen.get_Monitors(I).Handle == AppMon) && (AppMon != WinMon))
					{
						Int32 GreaterJ = Forms.Screen.MonitorCount - 1;
						for (J = 0; J <= GreaterJ; J++)
						{
							if (Forms.Screen.get_Monitors(J).Handle == WinMon)
							{
								TMonitor Target = Forms.Screen.get_Monitors(I);
								TMonitor Current = Forms.Screen.get_Monitors(J);
								// For centred positions the form is centred on the target monitor.
								if (FPosition == TPosition.poScreenCenter)
								{
									SetBounds(Target.Left + (Target.Width - Width) / 2, Target.Top + (Target.Height - Height) / 2, Width, Height);
								}
								else if (FPosition == TPosition.poMainFormCenter)
								{
									SetBounds(Target.Left + (Target.Width - Width) / 2, Target.Top + (Target.Height - Height) / 2, Width, Height);
								}
								else
								{
									// Other positions keep the form's offset from the monitor
									// origin and pull it back if it runs past the right or bottom
									// edge: from a monitor at 0 to one at 1920 of width 1920, Left
									// 100 becomes 2020, and Left 1500 with Width 800 becomes 3420,
									// clamped to 3040.
									Int32 NewLeft = Target.Left + Left - Current.Left;
									if (NewLeft + Width > Target.Left + Target.Width)
									{
										NewLeft = Target.Left + Target.Width - Width;
									}
									Int32 NewTop = Target.Top + Top - Current.Top;
									if (NewTop + Height > Target.Top + Target.Height)
									{
										NewTop = Target.Top + Target.Height - Height;
									}
									SetBounds(NewLeft, NewTop, Width, Height);
								}
							}
						}
					}
				}
			}
		}

		internal void WritePixelsPerInch(TWriter Writer)
		{
			// Streams the effective resolution, so an unscaled form writes the current screen
			// value.
			Writer.WriteInteger(GetPixelsPerInch());
		}

		internal void WriteTextHeight(TWriter Writer)
		{
			Writer.WriteInteger(GetTextHeight());
		}

		/// <summary>
		/// clAppWorkSpace for an MDI frame and clWindow otherwise; CMCtl3DChanged and SetFormStyle
		/// use this as the non-3D colour.
		/// </summary>
		internal TColor NormalColor()
		{
			TColor Result = TColor.clWindow;
			if (FormStyle == TFormStyle.fsMDIForm)
			{
				Result = TColor.clAppWorkSpace;
			}
			return Result;
		}

		/// <summary>
		/// A normal window paints through the inherited handler with csCustomPaint set only for
		/// that call; an iconic window just draws the form icon at its origin.
		/// </summary>
		[Borland.Delphi.MessageMethod(Messages.WM_PAINT)]
		public virtual void WMPaint(ref TWMPaint Message)
		{
			tagPAINTSTRUCT PS = default(tagPAINTSTRUCT);
			if ((Int32) Windows.IsIconic(Handle) == 0)
			{
				ControlState |= TControlState.csCustomPaint;
				base.WMPaint(ref Message);
				ControlState = ControlState & ~TControlState.csCustomPaint;
			}
			else
			{
				UInt32 DC = Windows.BeginPaint(Handle, out PS);
				Windows.DrawIcon(DC, 0, 0, GetIconHandle());
				Windows.EndPaint(Handle, ref PS);
			}
		}

		[Borland.Delphi.MessageMethod(133)]
		public virtual void WMNCPaint(ref TWMNCPaint Message)
		{
			// An embedded designer form has its menu painted by the designer after the frame is
			// drawn.
			base.WMNCPaint(ref Message);
			if ((FDesigner != null) && (Parent != null))
			{
				FDesigner.PaintMenu();
			}
		}

		[Borland.Delphi.MessageMethod(Messages.WM_ERASEBKGND)]
		public virtual void WMEraseBkgnd(ref TWMEraseBkgnd Message)
		{
			// An iconic window retags the message as 39, the number WMIconEraseBkgnd is bound to,
			// before default processing.
			if ((Int32) Windows.IsIconic(Handle) == 0)
			{
				base.WMEraseBkgnd(ref Message);
			}
			else
			{
				Message.Msg = 39u;
				Object Msg = Message;
				DefaultHandler(ref Msg);
				Message = Msg as TWMEraseBkgnd;
			}
		}

		[Borland.Delphi.MessageMethod(39)]
		public virtual void WMIconEraseBkgnd(ref TWMEraseBkgnd Message)
		{
			// An MDI child outside the designer fills its client area with the main form's brush.
			if (FormStyle == TFormStyle.fsMDIChild)
			{
				if ((FormStyle == TFormStyle.fsMDIChild) && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0))
				{
					UInt32 DC = Message.DC;
					TRect R = ClientRect;
					Windows.FillRect(DC, ref R, Forms.Application.MainForm.Brush.Handle);
				}
				else
				{
					Object Msg = Message;
					DefaultHandler(ref Msg);
					Message = Msg as TWMEraseBkgnd;
				}
			}
		}

		[Borland.Delphi.MessageMethod(55)]
		public virtual void WMQueryDragIcon(ref TWMNoParams Message)
		{
			// Answers with the form icon or the application icon.
			Message.Result = (Int32) GetIconHandle();
		}

		[Borland.Delphi.MessageMethod(129)]
		public virtual void WMNCCreate(ref TWMNCCreate Message)
		{
			// Default processing runs first so the window exists before the menu is attached and,
			// at runtime, the system menu is adjusted to the border settings.
			Object Msg = Message;
			DefaultHandler(ref Msg);
			Message = Msg as TWMNCCreate;
			SetMenu(FMenu);
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
			{
				ModifySystemMenu(this);
			}
		}

		[Borland.Delphi.MessageMethod(132)]
		public virtual void WMNCHitTest(ref TWMPosition Message)
		{
			// An embedded designer form skips the inherited hit testing and uses the default
			// handler.
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (Parent != null))
			{
				Object Msg = Message;
				DefaultHandler(ref Msg);
				Message = Msg as TWMPosition;
			}
			else
			{
				base.WMNCHitTest(ref Message);
			}
		}

		[Borland.Delphi.MessageMethod(161)]
		public virtual void WMNCLButtonDown(ref TWMNCHitMessage Message)
		{
			// For hit-test code 2 on a dockable runtime window that is not iconic, the window is
			// repositioned by SetWindowPos, message 162 is posted to itself with the same
			// parameters, and an active form starts a drag whose immediacy depends on Floating.
			if ((Message.HitTest == 2) && (DragKind == TDragKind.dkDock) && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) && ((Int32) Windows.IsIconic(Handle) == 0))
			{
				Windows.SetWindowPos(Handle, 0u, 0, 0, 0, 0, 7u);
				Windows.PostMessage(Handle, 162u, Messages.UnwrapMessage(Message).WParam, Messages.UnwrapMessage(Message).LParam);
				if (Active)
				{
					BeginDrag(!Floating, -1);
				}
			}
			else
			{
				base.WMNCLButtonDown(ref Message);
			}
		}

		[Borland.Delphi.MessageMethod(Messages.WM_DESTROY)]
		public virtual void WMDestroy(ref TWMNoParams Message)
		{
			// Before the window dies, popup children that still have handles are listed for
			// recreation, since destroying this window destroys the windows it owns.
			if (FPopupChildren != null)
			{
				Int32 I;
				Int32 Greater = FPopupChildren.Count - 1;
				for (I = 0; I <= Greater; I++)
				{
					if ((FPopupChildren[I] as TCustomForm).HandleAllocated())
					{
						GetRecreateChildren().Add(FPopupChildren[I]);
					}
				}
			}
			if (FInternalPopupParent != null)
			{
				// A form owned through FInternalPopupParent registers itself once in that parent's
				// recreate list, provided the parent lists it as a popup child.
				if ((FInternalPopupParent.GetRecreateChildren().IndexOf(this) < 0) && (FInternalPopupParent.GetPopupChildren().IndexOf(this) > -1))
				{
					FInternalPopupParent.GetRecreateChildren().Add(this);
				}
			}
			else
			{
				// A form owned by a foreign window other than the application window sends that
				// owner a TPopupFormInfo in unmanaged memory, via message 45128 (the number
				// CMPopupHwndDestroy is bound to); the memory is freed right after the synchronous
				// send.
				UInt32 OwnerWnd = GetOwnerWindow();
				if ((OwnerWnd != 0u) && (OwnerWnd != Forms.Application.Handle))
				{
					TPopupFormInfo Info = default(TPopupFormInfo);
					Info.PopupID = Forms.Application.AddPopupForm(this);
					Info.PopupWnd = WindowHandle;
					Info.IsPopup = FInternalPopupParentWnd != 0u;
					IntPtr InfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TPopupFormInfo)));
					try
					{
						Marshal.StructureToPtr(Info, InfoPtr, false);
						Forms.SendMessage(OwnerWnd, 45128u, (Int32) InfoPtr, (Int32) Forms.Application.PopupControlWnd);
					}
					finally
					{
						Marshal.FreeHGlobal(InfoPtr);
					}
				}
				FInternalPopupParentWnd = 0u;
			}
			if (Controls.NewStyleControls)
			{
				Forms.SendMessage(Handle, Messages.WM_SETICON, 1, 0);
			}
			// The menu is detached from the window so it does not go down with it.
			if ((FMenu != null) && (FormStyle != TFormStyle.fsMDIChild))
			{
				Windows.SetMenu(Handle, 0u);
				FMenu.WindowHandle = 0u;
			}
			base.WMDestroy(ref Message);
		}

		[Borland.Delphi.MessageMethod(273)]
		public virtual void WMCommand(ref TWMCommand Message)
		{
			// A command with a control handle or one not claimed by the main menu goes to the
			// inherited handler.
			if ((Message.Ctl != 0u) || (Menu == null) || !Menu.DispatchCommand(Message.ItemID))
			{
				base.WMCommand(ref Message);
			}
		}

		[Borland.Delphi.MessageMethod(279)]
		public virtual void WMInitMenuPopup(ref TWMInitMenuPopup Message)
		{
			if (FMenu != null)
			{
				FMenu.DispatchPopup(Message.MenuPopup);
			}
		}

		[Borland.Delphi.MessageMethod(288)]
		public virtual void WMMenuChar(ref TWMMenuChar Message)
		{
			if (Menu != null)
			{
				Menu.ProcessMenuChar(Message);
				// A result of 0 from the menu means no item matched the character, so default
				// processing runs.
				if (Message.Result == 0)
				{
					Object Msg = Message;
					DefaultHandler(ref Msg);
					Message = Msg as TWMMenuChar;
				}
			}
			else
			{
				Object Msg = Message;
				DefaultHandler(ref Msg);
				Message = Msg as TWMMenuChar;
			}
		}

		[Borland.Delphi.MessageMethod(287)]
		public virtual void WMMenuSelect(ref TWMMenuSelect Message)
		{
			if (FMenu != null)
			{
				TMenuItem MenuItem = null;
				// MenuFlag 65535 with IDItem 0 is treated as no item and clears the hint; when
				// flag bit 16 is set, IDItem is a submenu position turned into a handle with
				// GetSubMenu and searched by handle.
				if ((Message.MenuFlag != 65535) || (Message.IDItem != 0))
				{
					TFindItemKind FindKind = TFindItemKind.fkCommand;
					Int32 ID = Message.IDItem;
					if ((Message.MenuFlag & 16) != 0)
					{
						FindKind = TFindItemKind.fkHandle;
						ID = (Int32) Windows.GetSubMenu(Message.Menu, ID);
					}
					MenuItem = FMenu.FindItem(ID, FindKind);
				}
				if (MenuItem != null)
				{
					Forms.Application.Hint = Controls.GetLongHint(MenuItem.Hint);
				}
				else
				{
					Forms.Application.Hint = "";
				}
			}
		}

		[Borland.Delphi.MessageMethod(Messages.WM_ACTIVATE)]
		public virtual void WMActivate(ref TWMActivate Message)
		{
			// At runtime an MDI frame does not track activation here; its children activate
			// through WMMDIActivate.
			if ((FormStyle != TFormStyle.fsMDIForm) || ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0))
			{
				SetActive(Message.Active != 0);
			}
		}

		[Borland.Delphi.MessageMethod(Messages.WM_CLOSE)]
		public virtual void WMClose(ref TWMNoParams Message)
		{
			Close();
		}

		[Borland.Delphi.MessageMethod(Messages.WM_QUERYENDSESSION)]
		public virtual void WMQueryEndSession(ref TWMQueryEndSession Message)
		{
			// Returns 1 only when CloseQuery agrees.
			Message.Result = CloseQuery() ? 1 : 0;
		}

		[Borland.Delphi.MessageMethod(Messages.WM_SYSCOMMAND)]
		public virtual void WMSysCommand(ref TWMSysCommand Message)
		{
			// The low four bits of CmdType are masked off. Command 61472 on the main form goes to
			// the application window procedure; command 61456 is withheld from an aligned,
			// non-minimized runtime form, and all others go to the inherited handler.
			if (((Message.CmdType & 65520) == 61472) && object.Equals(Forms.Application.MainForm, this))
			{
				TMessage Msg = Message.OriginalMessage;
				Forms.Application.WndProc(ref Msg);
			}
			else if (((Message.CmdType & 65520) != 61456) || ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) || (Align == TAlign.alNone) || (WindowState == TWindowState.wsMinimized))
			{
				base.WMSysCommand(ref Message);
			}
			// After commands 61472 and 61728, an aligned runtime form realigns.
			if (((Message.CmdType & 65520) == 61472) || ((Message.CmdType & 65520) == 61728))
			{
				if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) && (Align != TAlign.alNone))
				{
					RequestAlign();
				}
			}
		}

		[Borland.Delphi.MessageMethod(Messages.WM_SHOWWINDOW)]
		public virtual void WMShowWindow(ref TWMShowWindow Message)
		{
			switch (Message.Status)
			{
				// Status 1 records whether the window was minimized, maximized or normal; status 3
				// replays the recorded state once and resets it to saIgnore.
				case 1:
					if ((Int32) Windows.IsIconic(Handle) != 0)
					{
						FShowAction = TShowAction.saMinimize;
					}
					else if ((Int32) Windows.IsZoomed(Handle) != 0)
					{
						FShowAction = TShowAction.saMaximize;
					}
					else
					{
						FShowAction = TShowAction.saRestore;
					}
					Object Msg = Message;
					DefaultHandler(ref Msg);
					Message = Msg as TWMShowWindow;
					break;
				case 3:
					if (FShowAction != TShowAction.saIgnore)
					{
						Windows.ShowWindow(Handle, ShowActionConsts.ShowCommands[(Byte) FShowAction - 1]);
						FShowAction = TShowAction.saIgnore;
					}
					break;
				default:
					Object DefaultMsg = Message;
					DefaultHandler(ref DefaultMsg);
					Message = DefaultMsg as TWMShowWindow;
					break;
			}
		}

		[Borland.Delphi.MessageMethod(546)]
		public virtual void WMMDIActivate(ref TWMMDIActivate Message)
		{
			Object Msg = Message;
			DefaultHandler(ref Msg);
			Message = Msg as TWMMDIActivate;
			if (FormStyle == TFormStyle.fsMDIChild)
			{
				// Default processing runs first; an MDI child is active if it is the window named
				// as newly active, and on activation the main form realizes its palette when it
				// has csPalette set.
				Boolean IsActive = Message.ActiveWnd == Handle;
				SetActive(IsActive);
				if (IsActive && ((Forms.Application.MainForm.ControlState & TControlState.csPalette) != 0))
				{
					((TCustomForm) Forms.Application.MainForm).PaletteChanged(true);
				}
			}
		}

		[Borland.Delphi.MessageMethod(40)]
		public virtual void WMNextDlgCtl(ref TWMNextDlgCtl Message)
		{
			// A nonzero low word of Handle means CtlFocus is a window handle to focus; otherwise
			// CtlFocus 0 moves forward and any other value backward.
			if ((Int16) Message.Handle != 0)
			{
				Windows.SetFocus((UInt32) Message.CtlFocus);
			}
			else
			{
				SelectNext(FActiveControl, Message.CtlFocus == 0, true);
			}
		}

		[Borland.Delphi.MessageMethod(529)]
		public virtual void WMEnterMenuLoop(ref TMessage Message)
		{
			// Controls are told to cancel any mouse capture before the menu loop starts.
			SendCancelMode(null);
			Object Msg = Message;
			DefaultHandler(ref Msg);
			Message = Msg as TMessage;
		}

		/// <summary>
		/// Resolves help for a control or a menu and sends it to the application; nothing happens
		/// in the designer.
		/// </summary>
		[Borland.Delphi.MessageMethod(83)]
		public virtual void WMHelp(ref TWMHelp Message)
		{
			Int32 ContextID = 0;
			THelpType HType = default(THelpType);
			String Keyword = null;
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
			{
				TPoint Pt;
				tagHELPINFO Info = Message.HelpInfo;
				// Context type 1 is a control: its parents are walked to the first one with a
				// context or keyword, and with none the request is dropped.
				if (Info.iContextType == 1)
				{
					TWinControl Control = Controls.FindControl((UInt32) Info.hItemHandle);
					while ((Control != null) && !ControlHasHelp(Control))
					{
						Control = Control.Parent;
					}
					if (Control == null)
					{
						return;
					}
					GetHelpInfo(Control, ref HType, ref ContextID, ref Keyword);
					Pt = Control.ClientToScreen(Types.Point(0, 0));
				}
				else
				{
					// Otherwise the main menu is asked first and the popup menu only if that
					// returns 0.
					HType = THelpType.htContext;
					ContextID = GetMenuHelpContext(ref Message, FMenu);
					if (ContextID == 0)
					{
						ContextID = GetMenuHelpContext(ref Message, PopupMenu);
					}
					Pt = ClientToScreen(Types.Point(0, 0));
				}
				// With a help border icon, context help goes through two raw help commands, the
				// first carrying the screen point; otherwise context or keyword help goes through
				// the application helpers.
				if (((BorderIcons & TBorderIcons.biHelp) != 0) && (HType == THelpType.htContext))
				{
					Forms.Application.HelpCommand(13, WinUtils.PointToLParam(Pt));
					Forms.Application.HelpCommand(8, ContextID);
				}
				else if (HType == THelpType.htContext)
				{
					Forms.Application.HelpContext((THelpContext) ContextID);
				}
				else if (HType == THelpType.htKeyword)
				{
					Forms.Application.HelpKeyword(Keyword);
				}
			}
		}

		[Borland.Delphi.MessageMethod(36)]
		public virtual void WMGetMinMaxInfo(ref TWMGetMinMaxInfo Message)
		{
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csReading) == 0) && FSizeChanging)
			{
				TSizeConstraints SizeConstraints = Constraints;
				tagMINMAXINFO MinMaxInfo = Message.MinMaxInfo;
				// Each nonzero constraint overrides the matching track size, ConstrainedResize can
				// adjust them further, and the structure is written back since MinMaxInfo is a
				// copy.
				if ((UInt32) SizeConstraints.MinWidth > 0u)
				{
					MinMaxInfo.ptMinTrackSize.X = (Int32) SizeConstraints.MinWidth;
				}
				if ((UInt32) SizeConstraints.MinHeight > 0u)
				{
					MinMaxInfo.ptMinTrackSize.Y = (Int32) SizeConstraints.MinHeight;
				}
				if ((UInt32) SizeConstraints.MaxWidth > 0u)
				{
					MinMaxInfo.ptMaxTrackSize.X = (Int32) SizeConstraints.MaxWidth;
				}
				if ((UInt32) SizeConstraints.MaxHeight > 0u)
				{
					MinMaxInfo.ptMaxTrackSize.Y = (Int32) SizeConstraints.MaxHeight;
				}
				ConstrainedResize(ref MinMaxInfo.ptMinTrackSize.X, ref MinMaxInfo.ptMinTrackSize.Y, ref MinMaxInfo.ptMaxTrackSize.X, ref MinMaxInfo.ptMaxTrackSize.Y);
				Message.MinMaxInfo = MinMaxInfo;
			}
			Object Msg = Message;
			DefaultHandler(ref Msg);
			Message = Msg as TWMGetMinMaxInfo;
		}

		[Borland.Delphi.MessageMethod(26)]
		public virtual void WMSettingChange(ref TMessage Message)
		{
			base.WMWinIniChange(ref Message);
			// WParam 47 triggers a realign.
			if (Message.WParam == 47)
			{
				RequestAlign();
			}
		}

		/// <summary>
		/// With ScreenSnap on, a pure move (size unchanged, position not 0,0) snaps each edge
		/// within FSnapBuffer pixels of the monitor work area to it. The non-short-circuit OR makes
		/// all four edges run; with buffer 10, x 7 snaps to a left edge of 0, and x 1115 with Width
		/// 800 snaps to 1120 against a right edge of 1920.
		/// </summary>
		[Borland.Delphi.MessageMethod(70)]
		public virtual void WMWindowPosChanging(ref TWMWindowPosMsg Message)
		{
			tagWINDOWPOS WindowPos = Message.WindowPos;
			if (FScreenSnap)
			{
				if ((Parent == null) || ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0))
				{
					if ((WindowPos.x != 0) || (WindowPos.y != 0))
					{
						if ((WindowPos.cx == Width) && (WindowPos.cy == Height))
						{
							TRect WorkArea = Monitor.WorkareaRect;
							Boolean Snapped = SnapEdge(this, ref WindowPos.x, WorkArea.Left, 0);
							Snapped = SnapEdge(this, ref WindowPos.y, WorkArea.Top, 0) | Snapped;
							Snapped = SnapEdge(this, ref WindowPos.x, WorkArea.Right, Width) | Snapped;
							Snapped = SnapEdge(this, ref WindowPos.y, WorkArea.Bottom, Height) | Snapped;
							if (Snapped)
							{
								Message.WindowPos = WindowPos;
							}
						}
					}
				}
			}
			base.WMWindowPosChanging(ref Message);
		}

		[Borland.Delphi.MessageMethod(131)]
		public virtual void WMNCCalcSize(ref TWMNCCalcSize Message)
		{
			base.WMNCCalcSize(ref Message);
			// An embedded designer form with menu items reserves a band one system-metric high at
			// the top for the menu that the designer paints in WMNCPaint.
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (Parent != null) && (Menu != null) && (Menu.Items != null) && (Menu.Items.Count > 0))
			{
				tagNCCALCSIZE_PARAMS Params = Message.CalcSize_Params;
				Params.rgrc0.Top = Params.rgrc0.Top + MultiMon.GetSystemMetrics(15);
				Message.CalcSize_Params = Params;
			}
		}

		[Borland.Delphi.MessageMethod(Messages.CM_ACTIVATE)]
		public virtual void CMActivate(ref TMessage Message)
		{
			Activate();
		}

		[Borland.Delphi.MessageMethod(Messages.CM_DEACTIVATE)]
		public virtual void CMDeactivate(ref TMessage Message)
		{
			Deactivate();
		}

		[Borland.Delphi.MessageMethod(45079)]
		public virtual void CMAppSysCommand(ref TMessage Message)
		{
			// Application system-key handling applies only when the form has no menu bar of its
			// own (designer, MDI child, no menu, or an auto-merged menu); Result 1 reports that
			// the application handled it.
			Message.Result = 0;
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) || (FormStyle == TFormStyle.fsMDIChild) || (Menu == null) || Menu.AutoMerge)
			{
				TWMSysCommand SysCommand = new TWMSysCommand(Message);
				SendCancelMode(null);
				if (Controls.SendAppMessage(45079u, SysCommand.CmdType, SysCommand.Key) != 0)
				{
					Message.Result = 1;
				}
			}
		}

		[Borland.Delphi.MessageMethod(45116)]
		public virtual void CMBiDiModeChanged(ref TMessage Message)
		{
			base.CMBiDiModeChanged(ref Message);
			if (HandleAllocated())
			{
				// Three extended style bits are cleared and AddBiDiModeExStyle sets them again
				// from the new mode; owned menus are then told that the parent's mode changed.
				UInt32 ExStyle = (UInt32) (Windows.GetWindowLong(Handle, -20) & ~4096 & ~8192 & ~16384);
				AddBiDiModeExStyle(ref ExStyle);
				Windows.SetWindowLong(Handle, -20, (Int32) ExStyle);
			}
			Int32 I;
			Int32 Greater;
			Greater = TComponentHelper.get_ComponentCount(this) - 1;
			for (I = 0; I <= Greater; I++)
			{
				if (TComponentHelper.get_Components(this, I) is TMenu)
				{
					(TComponentHelper.get_Components(this, I) as TMenu).ParentBiDiModeChanged();
				}
			}
		}

		[Borland.Delphi.MessageMethod(45061)]
		public virtual void CMDialogKey(ref TWMKey Message)
		{
			Boolean Handled = false;
			// Nothing is handled while the Alt key is down. Code 9 without Ctrl moves through the
			// tab order, backward when Shift is held; codes 37 to 40 move within the active
			// control's parent, forward for 39 and 40, and are marked handled even with no active
			// control.
			if (Windows.GetKeyState(Windows.VK_MENU) >= 0)
			{
				switch (Message.CharCode)
				{
					case 9:
						if (Windows.GetKeyState(Windows.VK_CONTROL) >= 0)
						{
							SelectNext(FActiveControl, (Windows.GetKeyState(Windows.VK_SHIFT) >= 0), true);
							Message.Result = 1;
							Handled = true;
						}
						break;
					case 37:
					case 38:
					case 39:
					case 40:
						if (FActiveControl != null)
						{
							((IWinControl) FActiveControl.Parent).SelectNext(FActiveControl, (Message.CharCode == 39) || (Message.CharCode == 40), false);
							Message.Result = 1;
						}
						Handled = true;
						break;
				}
			}
			if (!Handled)
			{
				base.CMDialogKey(ref Message);
			}
		}

		[Borland.Delphi.MessageMethod(Messages.CM_COLORCHANGED)]
		public virtual void CMColorChanged(ref TMessage Message)
		{
			base.CMColorChanged(ref Message);
			// The canvas brush follows the form colour.
			if (FCanvas != null)
			{
				FCanvas.Brush.Color = Color;
			}
		}

		[Borland.Delphi.MessageMethod(45072)]
		public virtual void CMCtl3DChanged(ref TMessage Message)
		{
			base.CMCtl3DChanged(ref Message);
			// Turning 3D on swaps the plain colour for clBtnFace, and turning it off swaps
			// clBtnFace back, leaving any other chosen colour alone.
			if (Ctl3D)
			{
				if (Color == NormalColor())
				{
					Color = TColor.clBtnFace;
				}
			}
			else if (Color == TColor.clBtnFace)
			{
				Color = NormalColor();
			}
		}

		[Borland.Delphi.MessageMethod(Messages.CM_FONTCHANGED)]
		public virtual void CMFontChanged(ref TMessage Message)
		{
			base.CMFontChanged(ref Message);
			if (FCanvas != null)
			{
				// The canvas font follows the form font.
				FCanvas.Font = Font;
			}
		}

		[Borland.Delphi.MessageMethod(45077)]
		public virtual void CMMenuChanged(ref TMessage Message)
		{
			// Refreshes the MDI menus and re-attaches the menu so the window picks up menu
			// changes.
			RefreshMDIMenu();
			SetMenu(FMenu);
		}

		[Borland.Delphi.MessageMethod(45085)]
		public virtual void CMIconChanged(ref TMessage Message)
		{
			// Only a form without its own icon reacts, because it shows the application icon.
			if (FIcon.Handle == 0u)
			{
				IconChanged(null);
			}
		}

		[Borland.Delphi.MessageMethod(45089)]
		public virtual void CMRelease(ref TMessage Message)
		{
			// Runs from the message posted by Release, so the form is freed after the message that
			// asked for it has been handled.
			Free();
		}

		[Borland.Delphi.MessageMethod(Messages.CM_SHOWINGCHANGED)]
		public virtual void CMShowingChanged(ref TMessage Message)
		{
			// Showing runs OnShow, centres the form for positions from poScreenCenter upward, then
			// shows the window in FWindowState; hiding runs OnHide and hides the window.
			if (Showing)
			{
				DoShow();
				if (FPosition >= TPosition.poScreenCenter)
				{
					TCustomForm CenterForm = null;
					// The area defaults to the form's monitor; it is the desktop for
					// poDesktopCenter and the main form or owner form for their modes when that
					// form exists and is not this one.
					TRect Area = Monitor.BoundsRect;
					switch (FPosition)
					{
						case TPosition.poDesktopCenter:
							Area = Forms.Screen.DesktopRect;
							break;
						case TPosition.poMainFormCenter:
							CenterForm = Forms.Application.MainForm;
							break;
						case TPosition.poOwnerFormCenter:
							CenterForm = TComponentHelper.get_Owner(this) as TCustomForm;
							break;
					}
					if ((CenterForm != null) && !object.Equals(CenterForm, this))
					{
						Area = CenterForm.BoundsRect;
					}
					// Centres inside the area: an area from 0 to 1920 and Width 800 gives Left
					// 560.
					SetBounds(Area.Left + (Area.Right - Area.Left - Width) / 2, Area.Top + (Area.Bottom - Area.Top - Height) / 2, Width, Height);
				}
				Windows.ShowWindow(Handle, WindowStateConsts.ShowCommands[(Byte) FWindowState]);
			}
			else
			{
				DoHide();
				Windows.ShowWindow(Handle, 0);
			}
		}

		[Borland.Delphi.MessageMethod(Messages.CM_TEXTCHANGED)]
		public virtual void CMTextChanged(ref TMessage Message)
		{
			base.CMTextChanged(ref Message);
			// A caption change on an MDI child sends the main form's MDI client message 564.
			if ((FormStyle == TFormStyle.fsMDIChild) && (Forms.Application.MainForm != null) && (Forms.Application.MainForm.ClientHandle != 0u))
			{
				Forms.SendMessage(Forms.Application.MainForm.ClientHandle, 564u, 0, 0);
			}
		}

		[Borland.Delphi.MessageMethod(45097)]
		public virtual void CMUIActivate(ref object Message)
		{
			DefaultHandler(ref Message);
		}

		[Borland.Delphi.MessageMethod(45117)]
		public virtual void CMParentBiDiModeChanged(ref TMessage Message)
		{
			if (!FInCMParentBiDiModeChanged)
			{
				FInCMParentBiDiModeChanged = true;
				try
				{
					// The mode is copied from the parent, or from the application when there is no
					// parent, and ParentBiDiMode is then set back to true so the form keeps
					// following that source.
					if (ParentBiDiMode)
					{
						if (Parent == null)
						{
							BiDiMode = Forms.Application.BiDiMode;
						}
						else
						{
							BiDiMode = Parent.BiDiMode;
						}
						ParentBiDiMode = true;
					}
				}
				finally
				{
					FInCMParentBiDiModeChanged = false;
				}
			}
		}

		[Borland.Delphi.MessageMethod(45320)]
		public virtual void CMParentFontChanged(ref TCMParentFontChanged Message)
		{
			if (ParentFont)
			{
				// A nonzero WParam means the message carries the font to copy; otherwise a freshly
				// created default font is copied and then freed.
				if (Message.WParam != 0)
				{
					Font.Assign(Message.Font);
				}
				else
				{
					TFont NewFont = new TFont();
					try
					{
						Font.Assign(NewFont);
					}
					finally
					{
						NewFont.Free();
					}
				}
			}
		}

		[Borland.Delphi.MessageMethod(45128)]
		public virtual void CMPopupHwndDestroy(ref TCMPopupHWndDestroy Message)
		{
			TPopupFormInfo Info = Message.PopupFormInfo;
			// A window that still belongs to a control here and was a popup is skipped; otherwise
			// its ID and control window are appended so CreateWnd can send them the new handle.
			if ((Controls.FindControl(Info.PopupWnd) != null) && Message.PopupFormInfo.IsPopup)
			{
				return;
			}
			Int32 Index = (FPopupWnds != null) ? FPopupWnds.Length : 0;
			Array.Resize(ref FPopupWnds, Index + 1);
			FPopupWnds[Index].ID = Message.PopupFormInfo.PopupID;
			FPopupWnds[Index].ControlWnd = Message.PopupControlWnd;
		}

		[Borland.Delphi.MessageMethod(45124)]
		public virtual void CMIsShortCut(ref TWMKey Message)
		{
			// Result 1 when IsShortCut handled the key, else 0.
			if (IsShortCut(ref Message))
			{
				Message.Result = 1;
			}
			else
			{
				Message.Result = 0;
			}
		}

		[Borland.Delphi.MessageMethod(45125)]
		public virtual void CMUpdateActions(ref TMessage Message)
		{
			UpdateActions();
		}

		/// <summary>
		/// Offers an action to the active control, then the form, then every visible control in
		/// depth-first order; designer or hidden forms return false.
		/// </summary>
		internal Boolean ActionExecute(TBasicAction Action)
		{
			TActionExecuteFrame Frame = default(TActionExecuteFrame);
			Frame.Action = Action;
			Boolean Result;
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) || (!Showing))
			{
				Result = false;
			}
			else
			{
				Result = (ActionExecuteTarget(ref Frame, ActiveControl) || ActionExecuteTarget(ref Frame, this) || ActionExecuteContainer(ref Frame, this));
			}
			return Result;
		}

		internal Boolean ActionUpdate(TBasicAction Action)
		{
			TActionUpdateFrame Frame = default(TActionUpdateFrame);
			Frame.Action = Action;
			Boolean Result;
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) || (!Showing))
			{
				Result = false;
			}
			else
			{
				Result = (ActionUpdateTarget(ref Frame, ActiveControl) || ActionUpdateTarget(ref Frame, this) || ActionUpdateContainer(ref Frame, this));
			}
			return Result;
		}

		/// <summary>
		/// Turns layered-window behaviour on or off at runtime when the system supports it and a
		/// handle exists; bit 524288 of the extended style is added only if missing, then colour
		/// key and alpha are set with flags chosen by which features are on.
		/// </summary>
		internal void SetLayeredAttribs()
		{
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) && Forms.SupportsLayeredWindowAttributes && HandleAllocated())
			{
				Int32 ExStyle = Windows.GetWindowLong(Handle, -20);
				if (FAlphaBlend || FTransparentColor)
				{
					if ((ExStyle & 524288) == 0)
					{
						Windows.SetWindowLong(Handle, -20, ExStyle | 524288);
					}
					Windows.SetLayeredWindowAttributes((Int32) Handle, (UInt32) Borland.Vcl.Units.Graphics.ColorToRGB(FTransparentColorValue), FAlphaBlendValue, (UInt32) (LayeredAttribConsts.cUseAlpha[FAlphaBlend ? 1 : 0] | LayeredAttribConsts.cUseColorKey[FTransparentColor ? 1 : 0]));
				}
				else
				{
					// With both features off the bit is removed and the window fully redrawn.
					Windows.SetWindowLong(Handle, -20, ExStyle & ~524288);
					Windows.RedrawWindow(Handle, IntPtr.Zero, 0U, 1157U);
				}
			}
		}

		internal void SetAlphaBlend([In] Boolean Value)
		{
			// Each of these four setters changes the field and reapplies layering only when the
			// value actually changes.
			if (FAlphaBlend != Value)
			{
				FAlphaBlend = Value;
				SetLayeredAttribs();
			}
		}

		internal void SetAlphaBlendValue([In] Byte Value)
		{
			if (FAlphaBlendValue != Value)
			{
				FAlphaBlendValue = Value;
				SetLayeredAttribs();
			}
		}

		internal void SetTransparentColor([In] Boolean Value)
		{
			if (FTransparentColor != Value)
			{
				FTransparentColor = Value;
				SetLayeredAttribs();
			}
		}

		internal void SetTransparentColorValue([In] TColor Value)
		{
			if (FTransparentColorValue != Value)
			{
				FTransparentColorValue = Value;
				SetLayeredAttribs();
			}
		}

		/// <summary>
		/// Puts the layered bit into the creation parameters so a new window starts layered without
		/// a later style change.
		/// </summary>
		internal void InitAlphaBlending(ref TCreateParams Params)
		{
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0 && Forms.SupportsLayeredWindowAttributes)
			{
				if (FAlphaBlend || FTransparentColor)
				{
					Params.ExStyle = Params.ExStyle | 524288u;
				}
			}
		}

		/// <summary>
		/// Falls back to the form itself when the requested type is assignable from its runtime
		/// type, then to the designer.
		/// </summary>
		protected override object GetService(Type AType)
		{
			object Result = base.GetService(AType);
			if (Result == null)
			{
				if (AType.IsAssignableFrom(GetType()))
				{
					Result = this;
				}
				else if (FDesigner != null)
				{
					Result = FDesigner.GetService(AType);
				}
			}
			return Result;
		}

		protected internal virtual void Activate()
		{
			// Activation messages run down the chain of the active control before the OnActivate
			// event.
			Forms.DoNestedActivation(Messages.CM_ACTIVATE, ActiveControl, this);
			if (FOnActivate != null)
			{
				FOnActivate.Invoke(this);
			}
		}

		protected internal virtual void ActiveChanged()
		{
		}

		/// <summary>
		/// After aligned controls take their space, the MDI client window is sized to the remaining
		/// rectangle, and an MDI frame's client is invalidated.
		/// </summary>
		protected internal override void AlignControls(TControl AControl, ref TRect Rect)
		{
			base.AlignControls(AControl, ref Rect);
			if (ClientHandle != 0u)
			{
				Windows.SetWindowPos(ClientHandle, 1u, Rect.Left, Rect.Top, Rect.Right - Rect.Left, Rect.Bottom - Rect.Top, 20u);
				TRect Rect_;
				if ((FormStyle == TFormStyle.fsMDIForm) && ((Int32) Windows.GetClientRect(ClientHandle, out Rect_) != 0))
				{
					Windows.InvalidateRect(ClientHandle, IntPtr.Zero, (Borland.Delphi.LongBool) (-1));
				}
			}
		}

		protected internal override void BeginAutoDrag()
		{
		}

		/// <summary>
		/// Scales scroll bars, constraints, child controls, client size (only when the client size
		/// is the streamed one) and font size by M/D with MulDiv; from 96 to 120, ClientWidth 400
		/// becomes 500.
		/// </summary>
		protected internal override void ChangeScale(Int32 M, Int32 D)
		{
			ScaleScrollBars(M, D);
			ScaleConstraints(M, D);
			ScaleControls(M, D);
			if (IsClientSizeStored())
			{
				// The height is read before ClientWidth changes, so it scales from its original
				// value.
				Int32 OldClientHeight = ClientHeight;
				ClientWidth = Windows.MulDiv(ClientWidth, M, D);
				ClientHeight = Windows.MulDiv(OldClientHeight, M, D);
			}
			Font.Size = Windows.MulDiv(Font.Size, M, D);
		}

		/// <summary>
		/// Called from the ShowModal loop once ModalResult is set: a refused or caNone close resets
		/// ModalResult to 0 so the loop continues, caFree releases the form, and caHide lets the
		/// loop end.
		/// </summary>
		protected internal void CloseModal()
		{
			try
			{
				TCloseAction CloseAction = TCloseAction.caNone;
				if (CloseQuery())
				{
					CloseAction = TCloseAction.caHide;
					DoClose(ref CloseAction);
				}
				switch (CloseAction)
				{
					case TCloseAction.caNone:
						ModalResult = (TModalResult) 0;
						break;
					case TCloseAction.caFree:
						Release();
						break;
				}
			}
			catch (Exception E)
			{
				// Any exception also resets ModalResult to 0 and is reported through the
				// application, so the modal loop continues.
				Object ExceptionObject = (E is RuntimeWrappedException) ? ((RuntimeWrappedException) E).WrappedException : E;
				DelphiSystem.RaiseObj = ExceptionObject;
				ModalResult = (TModalResult) 0;
				Forms.Application.HandleException(this);
				DelphiSystem.RaiseObj = null;
			}
		}

		protected internal override void CreateParams(ref TCreateParams Params)
		{
			base.CreateParams(ref Params);
			InitAlphaBlending(ref Params);
			// Only a form with no parent control and no parent window chooses an owner window.
			if (Parent == null && ParentWindow == 0u)
			{
				TCustomForm WindowParent = null;
				TPopupMode PopupMode;
				// Designer forms use pmExplicit, modal forms with pmNone use pmAuto, fsNormal
				// forms use their own mode, and other styles use pmNone.
				if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0)
				{
					PopupMode = TPopupMode.pmExplicit;
				}
				else if (((FormState & TFormState.fsModal) != 0) && (FPopupMode == TPopupMode.pmNone))
				{
					PopupMode = TPopupMode.pmAuto;
				}
				else if (FormStyle == TFormStyle.fsNormal)
				{
					PopupMode = FPopupMode;
				}
				else
				{
					PopupMode = TPopupMode.pmNone;
				}
				// Without a cached owner, pmNone uses the application window.
				if (FInternalPopupParent == null && FInternalPopupParentWnd == 0u)
				{
					switch (PopupMode)
					{
						case TPopupMode.pmNone:
							Params.WndParent = Forms.Application.Handle;
							break;
						case TPopupMode.pmAuto:
							// pmAuto takes the active form's window but drops it if it is iconic,
							// hidden or disabled, replaces a tool window (extended style bit 128)
							// through GetNonToolWindowPopupParent, and falls back to the
							// application window.
							Params.WndParent = Forms.Application.ActiveFormHandle;
							if (Params.WndParent != 0u)
							{
								if (((Int32) Windows.IsIconic(Params.WndParent) != 0) || ((Int32) Windows.IsWindowVisible(Params.WndParent) == 0) || ((Int32) Windows.IsWindowEnabled(Params.WndParent) == 0))
								{
									Params.WndParent = 0u;
								}
							}
							if ((Params.WndParent != 0u) && (Windows.GetWindowLong(Params.WndParent, -20) & 128) == 128)
							{
								Params.WndParent = Forms.GetNonToolWindowPopupParent(Params.WndParent);
							}
							if ((Params.WndParent != 0u) && (Forms.Screen.ActiveForm != null) && (Forms.Screen.ActiveForm.WindowHandle == Params.WndParent))
							{
								WindowParent = Forms.Screen.ActiveForm;
							}
							else if (Params.WndParent == 0u)
							{
								Params.WndParent = Forms.Application.Handle;
							}
							break;
						case TPopupMode.pmExplicit:
							// pmExplicit uses the popup parent's window at runtime, otherwise the
							// main form's window, and falls back to the application window.
							if ((FPopupParent != null) && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0))
							{
								Params.WndParent = FPopupParent.Handle;
								WindowParent = FPopupParent;
							}
							else
							{
								Params.WndParent = Forms.Application.MainFormHandle;
							}
							if ((Params.WndParent != 0u) && (Forms.Application.MainForm != null) && (Forms.Application.MainForm.WindowHandle == Params.WndParent))
							{
								WindowParent = Forms.Application.MainForm;
							}
							else if (Params.WndParent == 0u)
							{
								Params.WndParent = Forms.Application.Handle;
							}
							break;
					}
				}
				else if (FInternalPopupParentWnd != 0u)
				{
					Params.WndParent = FInternalPopupParentWnd;
				}
				else
				{
					WindowParent = FInternalPopupParent;
					Params.WndParent = FInternalPopupParent.Handle;
				}
				// When the owner is a form, this form joins its popup children and asks it to be
				// notified on free, so its Notification removes this form from the list; a
				// non-application owner window is cached instead.
				if (WindowParent != null)
				{
					if (WindowParent.PopupChildren.IndexOf(this) < 0)
					{
						WindowParent.PopupChildren.Add(this);
					}
					FreeNotification(WindowParent);
					FInternalPopupParent = WindowParent;
				}
				else if (Params.WndParent != Forms.Application.Handle)
				{
					FInternalPopupParentWnd = Params.WndParent;
				}
				Params.Style = Params.Style & 3221028863u;
			}
			// The class style is replaced with a fixed value before GetBorderStyles adds more
			// bits.
			Params.WindowClass.style = 8u;
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (Parent == null))
			{
				Params.Style = Params.Style | 13565952u;
			}
			else
			{
				if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) || (Parent == null))
				{
					// Runtime and top-level designer windows with poDefault or poDefaultPosOnly
					// get int.MinValue for X and Y.
					switch (FPosition)
					{
						case TPosition.poDefault:
						case TPosition.poDefaultPosOnly:
							Params.X = int.MinValue;
							Params.Y = int.MinValue;
							break;
					}
				}
				GetBorderStyles(ref Params.Style, ref Params.ExStyle, ref Params.WindowClass.style);
				TFormBorderStyle SaveBorderStyle = FBorderStyle;
				// MDI children with no border or a dialog border are treated as sizeable.
				if (FormStyle == TFormStyle.fsMDIChild)
				{
					if (SaveBorderStyle == TFormBorderStyle.bsNone || SaveBorderStyle == TFormBorderStyle.bsDialog)
					{
						SaveBorderStyle = TFormBorderStyle.bsSizeable;
					}
				}
				// Sizeable borders with poDefault or poDefaultSizeOnly get int.MinValue for Width
				// and Height.
				if (SaveBorderStyle == TFormBorderStyle.bsSizeable || SaveBorderStyle == TFormBorderStyle.bsSizeToolWin)
				{
					if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) || (Parent == null))
					{
						switch (FPosition)
						{
							case TPosition.poDefault:
							case TPosition.poDefaultSizeOnly:
								Params.Width = int.MinValue;
								Params.Height = int.MinValue;
								break;
						}
					}
				}
				// Border styles ordered below bsDialog get a style bit for a minimized or
				// maximized start at runtime; dialog and later styles are forced back to wsNormal.
				if ((byte) SaveBorderStyle < (byte) (TFormBorderStyle.bsDialog))
				{
					if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
					{
						if (FWindowState == TWindowState.wsMinimized)
						{
							Params.Style = Params.Style | 536870912u;
						}
						else if (FWindowState == TWindowState.wsMaximized)
						{
							Params.Style = Params.Style | 16777216u;
						}
					}
				}
				else
				{
					FWindowState = TWindowState.wsNormal;
				}
				if ((TComponentHelper.get_ComponentState(this) & TComponentState.csInline) != 0)
				{
					Params.Style = Params.Style & 4282384383u;
				}
				if (FormStyle == TFormStyle.fsMDIChild)
				{
					// MDI children use the system MDI child procedure as the window's default
					// procedure.
					Params.WndProc = new TFNWndProc(Windows.DefMDIChildProc);
				}
				GetBorderIconStyles(ref Params.Style, ref Params.ExStyle);
			}
		}

		/// <summary>
		/// Completes window creation: sets the icon, builds the MDI client for MDI frames or the Z
		/// order for stay-on-top forms, rebuilds listed popup children, and hands the new handle to
		/// controls that held this form as a popup.
		/// </summary>
		protected internal override void CreateWnd()
		{
			base.CreateWnd();
			if (Controls.NewStyleControls)
			{
				if (BorderStyle != TFormBorderStyle.bsDialog)
				{
					Forms.SendMessage(Handle, Messages.WM_SETICON, 1, (Int32) GetIconHandle());
				}
				else
				{
					Forms.SendMessage(Handle, Messages.WM_SETICON, 1, 0);
				}
			}
			Int32 I;
			Int32 Greater;
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
			{
				tagCLIENTCREATESTRUCT Ccs = default(tagCLIENTCREATESTRUCT);
				switch (FormStyle)
				{
					case TFormStyle.fsMDIForm:
						// Child windows are numbered from 65280 and the window menu handle goes
						// into the client creation data.
						Ccs.idFirstChild = 65280u;
						Ccs.hWindowMenu = 0;
						if (FWindowMenu != null)
						{
							Ccs.hWindowMenu = (Int32) FWindowMenu.Handle;
						}
						FClientHandle = new TMDIClientWindow(FHandle);
						FClientHandle.Handle = Windows.CreateWindowEx(512u, "MDICLIENT", "", 1446182913u, 0, 0, ClientWidth, ClientHeight, Handle, 0u, WinUtils.HInstance(), ref Ccs);
						// The client is subclassed: ClientWndProc becomes its procedure and the
						// old one is kept in FDefClientProc.
						FClientHandle.FObjInstance = WinUtils.MakeObjectInstance(new TWndMethod(ClientWndProc));
						FDefClientProc = Windows.SetWindowLong(ClientHandle, -4, FClientHandle.FObjInstance);
						break;
					case TFormStyle.fsStayOnTop:
						Windows.SetWindowPos(Handle, UInt32.MaxValue, 0, 0, 0, 0, 19u);
						break;
				}
			}
			// Children listed by WMDestroy rebuild their windows under the new owner, then the
			// list is cleared.
			if (FRecreateChildren != null)
			{
				Greater = FRecreateChildren.Count - 1;
				for (I = 0; I <= Greater; I++)
				{
					(FRecreateChildren[I] as TCustomForm).UpdateControlState();
				}
				FRecreateChildren.Clear();
			}
			Greater = ((FPopupWnds != null) ? FPopupWnds.Length : 0) - 1;
			for (I = 0; I <= Greater; I++)
			{
				// Each recorded control window receives message 45129 with its popup ID and the
				// new handle, after which the array is emptied.
				Forms.SendMessage(FPopupWnds[I].ControlWnd, 45129u, FPopupWnds[I].ID, (Int32) WindowHandle);
			}
			FPopupWnds = new TPopupWnd[0];
		}

		protected internal virtual void Deactivate()
		{
			// Deactivation messages run down the active control's chain before OnDeactivate.
			Forms.DoNestedActivation(Messages.CM_DEACTIVATE, ActiveControl, this);
			if (FOnDeactivate != null)
			{
				FOnDeactivate.Invoke(this);
			}
		}

		protected internal override void DefineProperties(TFiler Filer)
		{
			base.DefineProperties(Filer);
			// PixelsPerInch is write-only, TextHeight is read and written, and the two legacy
			// properties are only read; the first two are streamed only for forms, not for forms
			// used as controls.
			Filer.DefineProperty("PixelsPerInch", null, new TWriterProc(WritePixelsPerInch), !IsControl);
			Filer.DefineProperty("TextHeight", new TReaderProc(ReadTextHeight), new TWriterProc(WriteTextHeight), !IsControl);
			Filer.DefineProperty("IgnoreFontProperty", new TReaderProc(ReadIgnoreFontProperty), null, false);
			Filer.DefineProperty("OldCreateOrder", new TReaderProc(IgnoreIdent), null, false);
		}

		/// <summary>
		/// Popup children lose their handles first, carrying the recreating flag when this form is
		/// being recreated, and then thread windows owned by this handle are enumerated and
		/// destroyed, with 1 passed while recreating.
		/// </summary>
		protected internal override void DestroyHandle()
		{
			if (WindowHandle != 0u)
			{
				Int32 I;
				Int32 Greater;
				if (FPopupChildren != null)
				{
					Greater = FPopupChildren.Count - 1;
					for (I = 0; I <= Greater; I++)
					{
						if ((ControlState & TControlState.csRecreating) != 0)
						{
							(FPopupChildren[I] as TCustomForm).UpdateRecreatingFlag(true);
						}
						try
						{
							(FPopupChildren[I] as TCustomForm).DestroyHandle();
						}
						finally
						{
							if ((ControlState & TControlState.csRecreating) != 0)
							{
								(FPopupChildren[I] as TCustomForm).UpdateRecreatingFlag(false);
							}
						}
					}
				}
				TFindPopupControlWnd PopupFinder = new TFindPopupControlWnd();
				PopupFinder.FOwner = WindowHandle;
				Windows.EnumThreadWindows(Windows.GetCurrentThreadId(), new TFNWndEnumProc(PopupFinder.DestroyPopupWindow), ((ControlState & TControlState.csRecreating) != 0)
																														? 1
																														: 0);
			}
			base.DestroyHandle();
		}

		protected internal override void DestroyWindowHandle()
		{
			// An MDI child created by the frame is removed by asking the MDI client with message
			// 545; in both cases the client handle wrapper is then zeroed.
			if ((FFormState & TFormState.fsCreatedMDIChild) != 0)
			{
				Forms.SendMessage(Forms.Application.MainForm.ClientHandle, 545u, (Int32) Handle, 0);
			}
			else
			{
				base.DestroyWindowHandle();
			}
			if (FClientHandle != null)
			{
				FClientHandle.Handle = 0u;
			}
		}

		protected internal virtual void DoClose(ref TCloseAction Action)
		{
			if (FOnClose != null)
			{
				FOnClose.Invoke(this, ref Action);
			}
		}

		/// <summary>
		/// OnCreate exceptions go to HandleCreateException, which rethrows when it returns false; a
		/// form flagged fsVisible is then shown.
		/// </summary>
		protected internal virtual void DoCreate()
		{
			if (FOnCreate != null)
			{
				try
				{
					FOnCreate.Invoke(this);
				}
				catch (Exception E)
				{
					Object ExceptionObject = (E is RuntimeWrappedException) ? ((RuntimeWrappedException) E).WrappedException : E;
					DelphiSystem.RaiseObj = ExceptionObject;
					if (!HandleCreateException())
					{
						throw;
					}
					DelphiSystem.RaiseObj = null;
				}
			}
			if ((FFormState & TFormState.fsVisible) != 0)
			{
				Visible = true;
			}
		}

		/// <summary>
		/// OnDestroy exceptions are reported and swallowed so destruction goes on.
		/// </summary>
		protected internal virtual void DoDestroy()
		{
			if (FOnDestroy != null)
			{
				try
				{
					FOnDestroy.Invoke(this);
				}
				catch (Exception E)
				{
					Object ExceptionObject = (E is RuntimeWrappedException) ? ((RuntimeWrappedException) E).WrappedException : E;
					DelphiSystem.RaiseObj = ExceptionObject;
					Forms.Application.HandleException(this);
					DelphiSystem.RaiseObj = null;
				}
			}
		}

		protected internal virtual void DoHide()
		{
			if (FOnHide != null)
			{
				FOnHide.Invoke(this);
			}
		}

		protected internal virtual void DoShow()
		{
			if (FOnShow != null)
			{
				FOnShow.Invoke(this);
			}
		}

		/// <summary>
		/// Clears the icon-related style bits, then derives the allowed icons from the border: none
		/// for bsNone, system menu and help for dialogs, system menu only for tool windows.
		/// </summary>
		protected internal virtual void GetBorderIconStyles(ref UInt32 Style, ref UInt32 ExStyle)
		{
			Style = Style & 4294246399u;
			ExStyle = ExStyle & 4294966271u;
			TFormBorderStyle LBorderStyle = FBorderStyle;
			if (FormStyle == TFormStyle.fsMDIChild)
			{
				if (LBorderStyle == TFormBorderStyle.bsNone || LBorderStyle == TFormBorderStyle.bsDialog)
				{
					LBorderStyle = TFormBorderStyle.bsSizeable;
				}
			}
			TBorderIcons LBorderIcons = FBorderIcons;
			switch (LBorderStyle)
			{
				case TFormBorderStyle.bsNone:
					LBorderIcons = 0;
					break;
				case TFormBorderStyle.bsDialog:
					LBorderIcons &= TBorderIcons.biSystemMenu | TBorderIcons.biHelp;
					break;
				case TFormBorderStyle.bsToolWindow:
				case TFormBorderStyle.bsSizeToolWin:
					LBorderIcons &= TBorderIcons.biSystemMenu;
					break;
			}
			// Minimize and maximize bits are set only for none, single and sizeable borders, and
			// an MDI child also needs the system menu for them.
			if ((LBorderStyle == TFormBorderStyle.bsNone) || (LBorderStyle == TFormBorderStyle.bsSingle) || (LBorderStyle == TFormBorderStyle.bsSizeable))
			{
				if ((FormStyle != TFormStyle.fsMDIChild) || ((LBorderIcons & TBorderIcons.biSystemMenu) != 0))
				{
					if ((LBorderIcons & TBorderIcons.biMinimize) != 0)
					{
						Style = Style | 131072u;
					}
					if ((LBorderIcons & TBorderIcons.biMaximize) != 0)
					{
						Style = Style | 65536u;
					}
				}
			}
			if ((LBorderIcons & TBorderIcons.biSystemMenu) != 0)
			{
				Style = Style | 524288u;
			}
			if ((LBorderIcons & TBorderIcons.biHelp) != 0)
			{
				ExStyle = ExStyle | 1024u;
			}
		}

		/// <summary>
		/// Clears the border-related bits of all three style values, then sets those matching the
		/// effective border, treating an MDI child without border or with a dialog border as
		/// sizeable.
		/// </summary>
		protected internal virtual void GetBorderStyles(ref UInt32 Style, ref UInt32 ExStyle, ref UInt32 ClassStyle)
		{
			Style = Style & 2134638463u;
			ExStyle = ExStyle & 4294966910u;
			ClassStyle = ClassStyle & 4294957055u;
			TFormBorderStyle LBorderStyle = FBorderStyle;
			if (FormStyle == TFormStyle.fsMDIChild)
			{
				if (LBorderStyle == TFormBorderStyle.bsNone || LBorderStyle == TFormBorderStyle.bsDialog)
				{
					LBorderStyle = TFormBorderStyle.bsSizeable;
				}
			}
			switch (LBorderStyle)
			{
				case TFormBorderStyle.bsNone:
					// A borderless top-level window gets the high style bit; a parented one does
					// not.
					if ((Parent == null) && (ParentWindow == 0u))
					{
						Style = Style | 2147483648u;
					}
					break;
				case TFormBorderStyle.bsSingle:
				case TFormBorderStyle.bsToolWindow:
					Style = Style | 12582912u;
					break;
				case TFormBorderStyle.bsSizeable:
				case TFormBorderStyle.bsSizeToolWin:
					Style = Style | 12845056u;
					break;
				case TFormBorderStyle.bsDialog:
					// Dialogs get the high style bit too unless embedded in the designer, plus
					// extended and class bits, with two extra style bits when new-style controls
					// are off.
					if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (Parent != null))
					{
						Style = Style | 12582912u;
					}
					else
					{
						Style = Style | 2147483648u | 12582912u;
					}
					ExStyle = ExStyle | 1u | 256u;
					if (!Controls.NewStyleControls)
					{
						Style = Style | 4194304u | 128u;
					}
					ClassStyle = ClassStyle | 8u | 2048u | 8192u;
					break;
			}
			// Tool-window borders add extended bit 128 except on MDI children.
			if (((LBorderStyle == TFormBorderStyle.bsToolWindow) || (LBorderStyle == TFormBorderStyle.bsSizeToolWin)) && (FormStyle != TFormStyle.fsMDIChild))
			{
				ExStyle = ExStyle | 128u;
			}
		}

		protected internal override TRect GetClientRect()
		{
			TRect Result;
			// For an iconic window the client size is derived from the window size minus the
			// frame: if AdjustWindowRectEx turns an empty rectangle into (-4,-23,4,4), a 200 by
			// 150 window gives a 192 by 123 client area.
			if ((Int32) Windows.IsIconic(Handle) != 0)
			{
				Windows.SetRect(out Result, 0, 0, 0, 0);
				Windows.AdjustWindowRectEx(ref Result, (UInt32) Windows.GetWindowLong(Handle, -16), (Borland.Delphi.LongBool) (-(((Menu != null)) ? 1 : 0)), (UInt32) Windows.GetWindowLong(Handle, -20));
				Windows.SetRect(out Result, 0, 0, Width - Result.Right + Result.Left, Height - Result.Bottom + Result.Top);
			}
			else
			{
				Result = base.GetClientRect();
			}
			return Result;
		}

		protected internal override Boolean GetFloating()
		{
			// True only while undocked and while the dock-site class is still the form's own
			// class, as the constructor sets it.
			return (HostDockSite == null) && object.Equals(FloatingDockSiteClass, ClassType());
		}

		[return: HWND]
		protected internal virtual UInt32 GetOwnerWindow()
		{
			UInt32 Result;
			if (WindowHandle != 0u)
			{
				// Returns 0 when no handle exists.
				Result = Windows.GetWindow(WindowHandle, 4u);
			}
			else
			{
				Result = 0u;
			}
			return Result;
		}

		protected internal virtual Boolean HandleCreateException()
		{
			Forms.Application.HandleException(this);
			// Reports the OnCreate exception and returns true so DoCreate swallows it; overrides
			// can return false to rethrow.
			return true;
		}

		protected internal override void Loaded()
		{
			base.Loaded();
			if (ActiveControl != null)
			{
				if ((Parent == null) || ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0))
				{
					// The field is cleared first so SetActiveControl sees a change and applies
					// focus; a control that cannot be focused is left unset.
					TWinControl Control = ActiveControl;
					FActiveControl = null;
					if (Control.CanFocus())
					{
						SetActiveControl(Control);
					}
				}
			}
		}

		protected internal override void Notification(Component AComponent, TOperation Operation)
		{
			base.Notification(AComponent, Operation);
			switch (Operation)
			{
				case TOperation.opInsert:
					// Outside loading, the first main menu owned by the form becomes its menu if
					// none is set.
					if (((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) && (Menu == null) && object.Equals(TComponentHelper.get_Owner(AComponent), this) && (AComponent is TMainMenu))
					{
						Menu = AComponent as TMainMenu;
					}
					break;
				case TOperation.opRemove:
					// A freed component is removed from every reference the form holds, including
					// the popup lists, so no dangling reference survives.
					if (object.Equals(Menu, AComponent))
					{
						Menu = null;
					}
					if (object.Equals(WindowMenu, AComponent))
					{
						WindowMenu = null;
					}
					if (object.Equals(ObjectMenuItem, AComponent))
					{
						ObjectMenuItem = null;
					}
					if (object.Equals(PopupParent, AComponent))
					{
						PopupParent = null;
					}
					Int32 Index;
					if (FPopupChildren != null)
					{
						Index = FPopupChildren.IndexOf(AComponent);
						if (Index >= 0)
						{
							FPopupChildren.Delete(Index);
							TComponentHelper.RemoveFreeNotification(AComponent, this);
						}
					}
					if (FRecreateChildren != null)
					{
						Index = FRecreateChildren.IndexOf(AComponent);
						if (Index >= 0)
						{
							FRecreateChildren.Delete(Index);
							TComponentHelper.RemoveFreeNotification(AComponent, this);
						}
					}
					if (object.Equals(FInternalPopupParent, AComponent))
					{
						FInternalPopupParent = null;
					}
					break;
			}
			if (FDesigner != null)
			{
				((IDesignerNotify) FDesigner).Notification(AComponent, Operation);
			}
		}

		/// <summary>
		/// Fires OnPaint; PaintWindow calls this only when no designer is attached.
		/// </summary>
		protected internal virtual void Paint()
		{
			if (FOnPaint != null)
			{
				FOnPaint.Invoke(this);
			}
		}

		protected internal override void PaintWindow([HDC] UInt32 DC)
		{
			// The canvas is locked and bound to the DC only for the paint; the nested finally
			// blocks unbind and unlock even if painting fails.
			FCanvas.Lock();
			try
			{
				FCanvas.Handle = DC;
				try
				{
					if (FDesigner != null)
					{
						FDesigner.PaintGrid();
					}
					else
					{
						Paint();
					}
				}
				finally
				{
					FCanvas.Handle = 0u;
				}
			}
			finally
			{
				FCanvas.Unlock();
			}
		}

		/// <summary>
		/// The active MDI child realizes its palette first, then the others until one succeeds in
		/// the foreground; the frame's own palette is handled only if no child did so in the
		/// foreground.
		/// </summary>
		protected internal override Boolean PaletteChanged(Boolean Foreground)
		{
			Boolean Result = false;
			TForm ActiveChild = ActiveMDIChild;
			if (ActiveChild != null)
			{
				Result = ((TCustomForm) ActiveChild).PaletteChanged(Foreground);
			}
			Int32 I;
			Int32 Greater = MDIChildCount - 1;
			for (I = 0; I <= Greater; I++)
			{
				if (Foreground & Result)
				{
					return Result;
				}
				TForm Child = get_MDIChildren(I);
				if (!object.Equals(ActiveChild, Child))
				{
					Result = ((TCustomForm) Child).PaletteChanged(Foreground) | Result;
				}
			}
			if (!(Foreground & Result))
			{
				Result = base.PaletteChanged(Foreground);
			}
			return Result;
		}

		/// <summary>
		/// Alignment is suspended while the form streams in, then the streamed text height is
		/// compared with the current one and, if they differ, scroll bars, constraints, controls,
		/// client size and design size are scaled by that ratio.
		/// </summary>
		protected internal override void ReadState(TReader Reader)
		{
			DisableAlign();
			try
			{
				FClientWidth = 0;
				FClientHeight = 0;
				FTextHeight = 0;
				Boolean DidScale = false;
				base.ReadState(Reader);
				if ((FPixelsPerInch != 0) && (FTextHeight > 0))
				{
					// With sfFont set and a different screen resolution, the font height is first
					// converted to the current resolution.
					if (((ScalingFlags & TScalingFlags.sfFont) != 0) && (FPixelsPerInch != Forms.Screen.PixelsPerInch))
					{
						Font.Height = Windows.MulDiv(Font.Height, Forms.Screen.PixelsPerInch, FPixelsPerInch);
					}
					FPixelsPerInch = Forms.Screen.PixelsPerInch;
					Int32 NewTextHeight = GetTextHeight();
					// With a streamed TextHeight of 13 and a font that now measures 16,
					// ClientWidth 390 becomes MulDiv(390, 16, 13) = 480.
					if (FTextHeight != NewTextHeight)
					{
						DidScale = true;
						ScaleScrollBars(NewTextHeight, FTextHeight);
						ScaleConstraints(NewTextHeight, FTextHeight);
						ScaleControls(NewTextHeight, FTextHeight);
						if ((ScalingFlags & TScalingFlags.sfWidth) != 0)
						{
							FClientWidth = Windows.MulDiv(FClientWidth, NewTextHeight, FTextHeight);
						}
						if ((ScalingFlags & TScalingFlags.sfHeight) != 0)
						{
							FClientHeight = Windows.MulDiv(FClientHeight, NewTextHeight, FTextHeight);
						}
						if ((ScalingFlags & TScalingFlags.sfDesignSize) != 0)
						{
							FDesignSize.X = Windows.MulDiv(FDesignSize.X, NewTextHeight, FTextHeight);
							FDesignSize.Y = Windows.MulDiv(FDesignSize.Y, NewTextHeight, FTextHeight);
						}
					}
				}
				// Only positive streamed client sizes are applied.
				if (FClientWidth > 0)
				{
					base.ClientWidth = FClientWidth;
				}
				if (FClientHeight > 0)
				{
					base.ClientHeight = FClientHeight;
				}
				ScalingFlags = 0;
				// Without scaling, a 1:1 pass still runs over scroll bars and controls.
				if (!DidScale)
				{
					ScaleScrollBars(1, 1);
					ScaleControls(1, 1);
				}
				// Sends the message CMParentBiDiModeChanged is bound to so the form picks up its
				// parent's mode.
				Perform(45117u, 0, 0);
			}
			finally
			{
				EnableAlign();
			}
		}

		protected internal override void RequestAlign()
		{
			// Top-level forms are aligned by Screen; parented forms use the inherited logic at
			// runtime only.
			if (Parent == null)
			{
				Forms.Screen.AlignForm(this);
			}
			else if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
			{
				base.RequestAlign();
			}
		}

		protected internal override void SetChildOrder(Component Child, Int32 Order)
		{
			if (Child is TControl)
			{
				base.SetChildOrder(Child, Order);
			}
			else
			{
				// Non-control components are ordered among the components that have no parent, so
				// Order is first made relative by subtracting ControlCount.
				Order = Order - ControlCount;
				Int32 J = -1;
				Int32 I;
				Int32 Greater = TComponentHelper.get_ComponentCount(this) - 1;
				for (I = 0; I <= Greater; I++)
				{
					if (!(DelphiSystem.GetClassHelper(TComponentHelper.get_Components(this, I), typeof(TComponentHelper)) as TComponentHelperInstance).HasParent())
					{
						J++;
						if (J == Order)
						{
							TComponentHelper.set_ComponentIndex(Child, I);
							break;
						}
					}
				}
			}
		}

		protected internal override void SetParentBiDiMode(Boolean Value)
		{
			if (ParentBiDiMode != Value)
			{
				base.SetParentBiDiMode(Value);
				if (Parent == null)
				{
					// A top-level form re-reads its mode from the application at once.
					Perform(45117u, 0, 0);
				}
			}
		}

		protected internal override void DoDock(TWinControl NewDockSite, ref TRect ARect)
		{
			if (!ReferenceEquals(NewDockSite, HostDockSite))
			{
				// A floating form that docks keeps its border style and becomes borderless;
				// undocking restores the saved style.
				if ((NewDockSite == null) || Floating)
				{
					if (NewDockSite == null)
					{
						FBorderStyle = FSavedBorderStyle;
					}
					else
					{
						FSavedBorderStyle = BorderStyle;
						FBorderStyle = TFormBorderStyle.bsNone;
					}
				}
			}
			base.DoDock(NewDockSite, ref ARect);
		}

		protected internal override void SetParent(TWinControl AParent)
		{
			if (!ReferenceEquals(Parent, AParent) && !ReferenceEquals(AParent, this))
			{
				// Giving a top-level form a parent destroys its handle so the window is rebuilt as
				// a child; the recreating flag brackets the change.
				bool ReCreate = Parent == null;
				if (ReCreate)
				{
					UpdateRecreatingFlag(true);
				}
				try
				{
					if (ReCreate)
					{
						DestroyHandle();
					}
					if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
					{
						FActiveControl = null;
					}
					FFocusedControl = null;
					base.SetParent(AParent);
					// A form that ends up without a parent rebuilds as a top-level window.
					if (Parent == null)
					{
						UpdateControlState();
					}
				}
				finally
				{
					if (ReCreate)
					{
						UpdateRecreatingFlag(false);
					}
				}
			}
		}

		/// <summary>
		/// At runtime while showing, updates the form's action, then those of visible top-level
		/// menu items, then every action client control.
		/// </summary>
		protected internal virtual void UpdateActions()
		{
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) && Showing)
			{
				InitiateAction();
				if (Menu != null)
				{
					TMenuItem MenuItem;
					Int32 NumItems = Menu.Items.Count;
					Int32 I;
					for (I = 0; I <= NumItems - 1; I++)
					{
						MenuItem = Menu.Items[I];
						if (MenuItem.Visible)
						{
							MenuItem.InitiateAction();
						}
					}
				}
				TraverseClients(this);
			}
		}

		protected internal unsafe void UpdateWindowState()
		{
			tagWINDOWPLACEMENT P = default(tagWINDOWPLACEMENT);
			if (HandleAllocated())
			{
				// Reads showCmd from the window placement: 2 becomes wsMinimized, 3 wsMaximized,
				// anything else wsNormal.
				P.length = ((UInt32) sizeof(tagWINDOWPLACEMENT));
				Windows.GetWindowPlacement(Handle, out P);
				switch (P.showCmd)
				{
					case 2:
						FWindowState = TWindowState.wsMinimized;
						break;
					case 3:
						FWindowState = TWindowState.wsMaximized;
						break;
					default:
						FWindowState = TWindowState.wsNormal;
						break;
				}
			}
		}

		protected internal override void ValidateRename(Component AComponent, [In] String CurName, [In] String NewName)
		{
			base.ValidateRename(AComponent, CurName, NewName);
			if (FDesigner != null)
			{
				// The designer can veto a rename after the inherited check passes.
				FDesigner.ValidateRename(AComponent, CurName, NewName);
			}
		}

		protected internal override void VisibleChanging()
		{
			// Hiding a visible MDI child that has no parent raises SMDIChildNotVisible.
			if ((FormStyle == TFormStyle.fsMDIChild) && Visible && (Parent == null))
			{
				throw new EInvalidOperation(DelphiSystem.LoadResString(typeof(Consts), "Borland.Vcl.Consts:SMDIChildNotVisible"));
			}
		}

		/// <summary>
		/// Pre-processes several messages before the inherited handling; branches that return skip
		/// the inherited handler completely.
		/// </summary>
		protected internal override void WndProc(ref TMessage Message)
		{
			switch (Message.Msg)
			{
				case Messages.WM_ACTIVATE:
				case Messages.WM_SETFOCUS:
				case Messages.WM_KILLFOCUS:
					// Focus and activation messages are dropped while Forms.FocusMessages is
					// false.
					if (!Forms.FocusMessages)
					{
						return;
					}
					// Focus on the form is passed to the active MDI child or the active control,
					// and the message ends there.
					if ((Message.Msg == Messages.WM_SETFOCUS) && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0))
					{
						UInt32 FocusHandle = 0u;
						if (FormStyle == TFormStyle.fsMDIForm)
						{
							if (ActiveMDIChild != null)
							{
								FocusHandle = ActiveMDIChild.Handle;
							}
						}
						else if ((FActiveControl != null) && !object.Equals(FActiveControl, this))
						{
							FocusHandle = FActiveControl.Handle;
						}
						if (FocusHandle != 0u)
						{
							Windows.SetFocus(FocusHandle);
							return;
						}
					}
					break;
				case 43:
					{
						tagDRAWITEMSTRUCT DrawItem = new TWMDrawItem(Message).DrawItemStruct;
						// Owner-drawn items with CtlType 1 that match a menu command are drawn
						// with the screen menu font on a temporary canvas, and the DC state is
						// saved and restored around it.
						if ((DrawItem.CtlType == 1u) && (Menu != null))
						{
							TMenuItem MenuItem = Menu.FindItem((Int32) DrawItem.itemID, TFindItemKind.fkCommand);
							if (MenuItem != null)
							{
								TCanvas ItemCanvas = new TControlCanvas();
								try
								{
									Int32 SaveIndex = Windows.SaveDC(DrawItem.hDC);
									try
									{
										ItemCanvas.Handle = DrawItem.hDC;
										ItemCanvas.Font = Forms.Screen.MenuFont;
										Menus.DrawMenuItem(MenuItem, ItemCanvas, DrawItem.rcItem, (TOwnerDrawState)(UInt16) DelphiSystem.ConvertSet(DrawItem.itemState, 2, 0, 4, 0));
									}
									finally
									{
										ItemCanvas.Handle = 0u;
										Windows.RestoreDC(DrawItem.hDC, SaveIndex);
									}
								}
								finally
								{
									ItemCanvas.Free();
								}
								return;
							}
						}
					}
					break;
				case 44:
					{
						TWMMeasureItem MeasureMsg = new TWMMeasureItem(Message);
						tagMEASUREITEMSTRUCT MeasureItem = MeasureMsg.MeasureItemStruct;
						// Owner-drawn measurement uses the window DC and the menu font, then
						// writes the size the item reports back into the message.
						if ((MeasureItem.CtlType == 1u) && (Menu != null))
						{
							TMenuItem MenuItem = Menu.FindItem((Int32) MeasureItem.itemID, TFindItemKind.fkCommand);
							if (MenuItem != null)
							{
								UInt32 DC = Windows.GetWindowDC(Handle);
								try
								{
									TCanvas ItemCanvas = new TControlCanvas();
									try
									{
										Int32 SaveIndex = Windows.SaveDC(DC);
										try
										{
											ItemCanvas.Handle = DC;
											ItemCanvas.Font = Forms.Screen.MenuFont;
											Int32 ItemHeight = (Int32) MeasureItem.itemHeight;
											Int32 ItemWidth = (Int32) MeasureItem.itemWidth;
											((IMenuItem) MenuItem).MeasureItem(ItemCanvas, ref ItemWidth, ref ItemHeight);
											MeasureItem.itemHeight = (UInt32) ItemHeight;
											MeasureItem.itemWidth = (UInt32) ItemWidth;
										}
										finally
										{
											ItemCanvas.Handle = 0u;
											Windows.RestoreDC(DC, SaveIndex);
										}
									}
									finally
									{
										ItemCanvas.Free();
									}
								}
								finally
								{
									Windows.ReleaseDC(Handle, DC);
								}
								MeasureMsg.MeasureItemStruct = MeasureItem;
								return;
							}
						}
					}
					break;
				case 45127:
					{
						// Walks up from the given window to the first one that belongs to a
						// control, then focuses it on its form unless it is already active there
						// or its form is another form that is currently the active one.
						UInt32 Wnd = (UInt32) Message.WParam;
						TWinControl Control = null;
						while ((Wnd != 0u) && (Control == null))
						{
							Control = Controls.FindControl(Wnd);
							Wnd = Windows.GetParent(Wnd);
						}
						if (Control != null)
						{
							TCustomForm Form = Forms.GetParentForm(Control, false);
							if (!object.Equals(FActiveControl, Control) && (object.Equals(Form, this) || !object.Equals(Form, Forms.Screen.FActiveCustomForm)))
							{
								Form.SetFocusedControl(Control);
							}
						}
					}
					break;
				case 45083:
					// Docked forms receive deactivate and activate through these two messages, the
					// same numbers SetFocusedControl sends on exit and enter.
					if (HostDockSite != null)
					{
						Deactivate();
					}
					break;
				case 45082:
					if (HostDockSite != null)
					{
						Activate();
					}
					break;
				case 70:
					// Only while loading at runtime: default positions add flag bit 2 (unless
					// maximized) and default sizes on sizeable borders add flag bit 1 to the
					// pending position change.
					if ((TComponentHelper.get_ComponentState(this) & (TComponentState.csLoading | TComponentState.csDesigning)) == TComponentState.csLoading)
					{
						TWMWindowPosMsg PosMsg = new TWMWindowPosMsg(Message);
						tagWINDOWPOS WindowPos = PosMsg.WindowPos;
						Boolean Changed = false;
						if (((Position == TPosition.poDefault) || (Position == TPosition.poDefaultPosOnly)) && (WindowState != TWindowState.wsMaximized))
						{
							WindowPos.flags = WindowPos.flags | 2u;
							Changed = true;
						}
						if ((Position == TPosition.poDefault) || (Position == TPosition.poDefaultSizeOnly))
						{
							if ((BorderStyle == TFormBorderStyle.bsSizeable) || (BorderStyle == TFormBorderStyle.bsSizeToolWin))
							{
								WindowPos.flags = WindowPos.flags | 1u;
								Changed = true;
							}
						}
						if (Changed)
						{
							PosMsg.WindowPos = WindowPos;
						}
					}
					break;
				default:
					// When the taskbar is recreated, the form re-sends a set of internal
					// notifications to itself.
					if (Message.Msg == Forms.RM_TaskbarCreated)
					{
						Perform(45093u, 0, 0);
						Perform(45092u, 0, 0);
						Perform(45109u, 0, 0);
						Perform(45065u, 0, 0);
						Perform(45320u, 0, 0);
						Perform(45117u, 0, 0);
					}
					break;
			}
			base.WndProc(ref Message);
		}

		protected internal override void Resizing(TWindowState State)
		{
			// The state is recorded only at runtime outside recreation; minimizing skips the
			// realign.
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) && ((ControlState & TControlState.csRecreating) == 0))
			{
				FWindowState = State;
			}
			if (State != TWindowState.wsMinimized)
			{
				RequestAlign();
			}
			if (FOleForm != null)
			{
				FOleForm.OnResize();
			}
		}

		/// <summary>
		/// Returns the I-th MDI child in Screen's form order, or null when out of range or not an
		/// MDI frame with a client; all fsMDIChild forms on Screen are counted.
		/// </summary>
		protected internal TForm get_MDIChildren(Int32 I)
		{
			if ((FormStyle == TFormStyle.fsMDIForm) && (ClientHandle != 0u))
			{
				Int32 J;
				Int32 Greater = Forms.Screen.FormCount - 1;
				for (J = 0; J <= Greater; J++)
				{
					TForm Form = Forms.Screen.get_Forms(J);
					if (Form.FormStyle == TFormStyle.fsMDIChild)
					{
						I--;
						if (I < 0)
						{
							return Form;
						}
					}
				}
			}
			return null;
		}

		public void Close()
		{
			// A modal form only sets ModalResult to 2, which ends the ShowModal loop and leaves
			// the rest to CloseModal.
			if ((FFormState & TFormState.fsModal) != 0)
			{
				ModalResult = (TModalResult) 2;
			}
			else if (CloseQuery())
			{
				TCloseAction CloseAction;
				// MDI children minimize by default when they have a minimize icon, else do
				// nothing; other forms hide, and OnClose can change the action.
				if (FormStyle == TFormStyle.fsMDIChild)
				{
					if ((BorderIcons & TBorderIcons.biMinimize) != 0)
					{
						CloseAction = TCloseAction.caMinimize;
					}
					else
					{
						CloseAction = TCloseAction.caNone;
					}
				}
				else
				{
					CloseAction = TCloseAction.caHide;
				}
				DoClose(ref CloseAction);
				if (CloseAction != TCloseAction.caNone)
				{
					// Any action other than caNone on the main form ends the application.
					if (object.Equals(Forms.Application.MainForm, this))
					{
						Forms.Application.Terminate();
					}
					else if (CloseAction == TCloseAction.caHide)
					{
						Hide();
					}
					else if (CloseAction == TCloseAction.caMinimize)
					{
						WindowState = TWindowState.wsMinimized;
					}
					else
					{
						Release();
					}
				}
			}
		}

		public virtual Boolean CloseQuery()
		{
			Boolean Result;
			// An MDI frame asks its children first and returns false at the first refusal without
			// running its own OnCloseQuery.
			if (FormStyle == TFormStyle.fsMDIForm)
			{
				Result = false;
				Int32 I;
				Int32 Greater = MDIChildCount - 1;
				for (I = 0; I <= Greater; I++)
				{
					if (!get_MDIChildren(I).CloseQuery())
					{
						return Result;
					}
				}
			}
			Result = true;
			if (FOnCloseQuery != null)
			{
				FOnCloseQuery.Invoke(this, ref Result);
			}
			return Result;
		}

		public override void DefaultHandler(ref Object Message)
		{
			// An MDI frame sends default processing through the frame procedure with the client
			// handle, except message 5, which goes to the plain default procedure.
			if (ClientHandle != 0u)
			{
				TMessage msg = Messages.UnwrapMessage(Message);
				{
					if (msg.Msg == 5)
					{
						msg.Result = Forms.DefWindowProc(Handle, (UInt32) msg.Msg, msg.WParam, msg.LParam);
					}
					else
					{
						msg.Result = Windows.DefFrameProc(Handle, ClientHandle, (UInt32) msg.Msg, msg.WParam, msg.LParam);
					}
				}
			}
			else
			{
				base.DefaultHandler(ref Message);
			}
		}

		public void DefocusControl(TWinControl Control, bool Removing)
		{
			// When a control is removed, the focus chain moves to its parent if it held the
			// focused control, and the active control is cleared if it lies inside.
			if (Removing && Control.ContainsControl(FFocusedControl))
			{
				FFocusedControl = Control.Parent;
			}
			if (Control.ContainsControl(FActiveControl))
			{
				SetActiveControl(null);
			}
		}

		public override void Dock(TWinControl NewDockSite, TRect ARect)
		{
			TWinControl PrevParent = Parent;
			TWinControl PrevHostDockSite = HostDockSite;
			base.Dock(NewDockSite, ARect);
			// Staying under the same parent but changing host dock site rebuilds the window.
			if ((Parent != null) && object.Equals(Parent, PrevParent) && !object.Equals(PrevHostDockSite, HostDockSite))
			{
				RecreateWnd();
			}
		}

		/// <summary>
		/// Focuses the window only if the form was not active; an active form moves focus through
		/// SetActiveControl.
		/// </summary>
		public void FocusControl(TWinControl Control)
		{
			Boolean WasActive = FActive;
			SetActiveControl(Control);
			if (!WasActive)
			{
				SetFocus();
			}
		}

		public override void GetChildren(TGetChildProc Proc, Component Root)
		{
			base.GetChildren(Proc, Root);
			// When streaming this form as root, owned components without a parent are listed after
			// the controls.
			if (object.Equals(Root, this))
			{
				Int32 I;
				Int32 Greater = TComponentHelper.get_ComponentCount(this) - 1;
				for (I = 0; I <= Greater; I++)
				{
					Component OwnedComponent = TComponentHelper.get_Components(this, I);
					if (!(DelphiSystem.GetClassHelper(OwnedComponent, typeof(TComponentHelper)) as TComponentHelperInstance).HasParent())
					{
						Proc.Invoke(OwnedComponent);
					}
				}
			}
		}

		public override IDesignerNotify GetRootDesigner()
		{
			IDesignerNotify Result;
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (FDesigner != null))
			{
				Result = FDesigner;
			}
			else
			{
				Result = null;
			}
			return Result;
		}

		public TBitmap GetFormImage()
		{
			uint MemDC;
			TBitmap Result;
			int Flags;
			// Flags become -1 when style bit 8388608 is set and 0 otherwise, and are passed twice
			// to PaintTo.
			Flags = ((Windows.GetWindowLong(Handle, -16) & 8388608) != 0)
						  ? -1
						  : 0;
			// Paints the client area into a memory bitmap compatible with the screen and copies it
			// into a new TBitmap; the memory DC, old bitmap selection and screen bitmap are
			// released in the finally block.
			uint ScreenDC = Windows.GetDC(0u);
			uint ScreenBmp = Windows.CreateCompatibleBitmap(ScreenDC, ClientWidth, ClientHeight);
			Windows.ReleaseDC(0u, ScreenDC);
			MemDC = Windows.CreateCompatibleDC(0u);
			uint OldBitmap = Windows.SelectObject(MemDC, ScreenBmp);
			try
			{
				PaintTo(MemDC, Flags, Flags);
				Result = new TBitmap();
				Result.Width = ClientWidth;
				Result.Height = ClientHeight;
				Windows.BitBlt(Result.Canvas.Handle, 0, 0, ClientWidth, ClientHeight, MemDC, 0, 0, 13369376u);
			}
			finally
			{
				Windows.SelectObject(MemDC, OldBitmap);
				Windows.DeleteDC(MemDC);
				Windows.DeleteObject(ScreenBmp);
			}
			return Result;
		}

		public void Hide()
		{
			Visible = false;
		}

		public virtual Boolean IsShortCut(ref TWMKey Message)
		{
			// OnShortCut runs first, then a menu attached to a window, then action lists among the
			// owned components.
			Boolean Result = false;
			if (FOnShortCut != null)
			{
				FOnShortCut.Invoke(ref Message, ref Result);
			}
			Result = Result || ((Menu != null) && (Menu.WindowHandle != 0u) && Menu.IsShortCut(ref Message)) || DispatchShortCut(ref Message, this);
			return Result;
		}

		/// <summary>
		/// Keeps the form on a monitor (its own by default) by moving it, never resizing. The left
		/// test uses the original Left, so with a monitor from 0 to 1920, Width 2000 and Left -50
		/// the form ends at 0, while Left 100 ends at -80.
		/// </summary>
		public void MakeFullyVisible([DefaultParameterValue(null)] TMonitor AMonitor)
		{
			if (AMonitor == null)
			{
				AMonitor = Monitor;
			}
			Int32 ALeft = Left;
			Int32 ATop = Top;
			if (Left + Width > AMonitor.Left + AMonitor.Width)
			{
				ALeft = AMonitor.Left + AMonitor.Width - Width;
			}
			if (Left < AMonitor.Left)
			{
				ALeft = AMonitor.Left;
			}
			if (Top + Height > AMonitor.Top + AMonitor.Height)
			{
				ATop = AMonitor.Top + AMonitor.Height - Height;
			}
			if (Top < AMonitor.Top)
			{
				ATop = AMonitor.Top;
			}
			SetBounds(ALeft, ATop, Width, Height);
		}

		public override void MouseWheelHandler(ref TMessage Message)
		{
			// Wheel messages go to the focused control first.
			if (FFocusedControl != null)
			{
				Message.Result = FFocusedControl.Perform(45123u, Message.WParam, Message.LParam);
			}
			else
			{
				base.MouseWheelHandler(ref Message);
			}
		}

		/// <summary>
		/// Makes a raw window the owner, rebuilding the window now if it has a handle.
		/// </summary>
		public void RecreateAsPopup([HWND] UInt32 AWindowHandle)
		{
			FInternalPopupParentWnd = AWindowHandle;
			FInternalPopupParent = null;
			if (HandleAllocated())
			{
				RecreateWnd();
			}
			else
			{
				UpdateControlState();
			}
		}

		public void Release()
		{
			// Posts message 45089 (the number CMRelease is bound to), so the form frees itself
			// later from its own message queue.
			Windows.PostMessage(Handle, 45089u, 0, 0);
		}

		public void SendCancelMode(TControl Sender)
		{
			// The active control receives a cancel-mode message naming the sender, and an MDI
			// frame passes it on to its active child.
			if (Active && (ActiveControl != null))
			{
				TCMCancelMode CancelMode = new TCMCancelMode();
				CancelMode.Sender = Sender;
				ActiveControl.Perform(45316u, 0, CancelMode.OriginalMessage.LParam);
				object CancelMode_ = CancelMode;
				SysUtils.FreeAndNil(ref CancelMode_);
				CancelMode = CancelMode_ as TCMCancelMode;
			}
			if ((FormStyle == TFormStyle.fsMDIForm) && (ActiveMDIChild != null))
			{
				ActiveMDIChild.SendCancelMode(Sender);
			}
		}

		public override void SetFocus()
		{
			// An already active form is left alone; otherwise a hidden or disabled form cannot be
			// focused and raises SCannotFocus.
			if (!FActive)
			{
				if (!Visible || !Enabled)
				{
					throw new EInvalidOperation(DelphiSystem.LoadResString(typeof(Consts), "Borland.Vcl.Consts:SCannotFocus"));
				}
				SetWindowFocus();
			}
		}

		/// <summary>
		/// Makes Control the focused control: updates this form's active control and Screen's
		/// active form and control lists, sends deactivate to the previously focused form and
		/// activate to this one, then exit messages up to a common ancestor and enter messages down
		/// to Control. Returns false if any of those sends fails or Control is already being
		/// focused.
		/// </summary>
		public virtual Boolean SetFocusedControl(TWinControl Control)
		{
			Boolean Result = false;
			UInt32 FocusHandle;
			TWinControl TempControl;
			Forms.FocusCount++;
			if (FDesigner == null)
			{
				if (!object.Equals(Control, this))
				{
					FActiveControl = Control;
				}
				else
				{
					FActiveControl = null;
				}
			}
			// This form and the control move to the front of Screen's most-recently-used lists.
			Forms.Screen.FActiveControl = Control;
			Forms.Screen.FActiveCustomForm = this;
			Forms.Screen.FCustomForms.Remove(this);
			Forms.Screen.FCustomForms.Insert(0, this);
			if (this is TForm)
			{
				Forms.Screen.FActiveForm = this as TForm;
				Forms.Screen.FForms.Remove(this);
				Forms.Screen.FForms.Insert(0, this);
			}
			else
			{
				Forms.Screen.FActiveForm = null;
			}
			// The csFocusing flag stops re-entry for the same control while messages are being
			// sent.
			if ((Control.ControlState & TControlState.csFocusing) == 0)
			{
				Control.ControlState = Control.ControlState | TControlState.csFocusing;
				try
				{
					if (!object.Equals(Forms.Screen.FFocusedForm, this))
					{
						if (Forms.Screen.FFocusedForm != null)
						{
							FocusHandle = Forms.Screen.FFocusedForm.Handle;
							Forms.Screen.FFocusedForm = null;
							if (!Forms.SendFocusMessage(FocusHandle, Messages.CM_DEACTIVATE))
							{
								DelphiSystem.RaiseObj = null;
								return Result;
							}
						}
						Forms.Screen.FFocusedForm = this;
						if (!Forms.SendFocusMessage(Handle, Messages.CM_ACTIVATE))
						{
							DelphiSystem.RaiseObj = null;
							return Result;
						}
					}
					if (FFocusedControl == null)
					{
						FFocusedControl = this;
					}
					if (!object.Equals(FFocusedControl, Control))
					{
						// Climbs from the last entered control until it contains the new one,
						// sending the exit message to each control it leaves.
						while ((FFocusedControl != null) && !FFocusedControl.ContainsControl(Control))
						{
							FocusHandle = FFocusedControl.Handle;
							FFocusedControl = FFocusedControl.Parent;
							if (!Forms.SendFocusMessage(FocusHandle, 45083))
							{
								DelphiSystem.RaiseObj = null;
								return Result;
							}
						}
						// Then descends one level at a time from the common ancestor to Control,
						// sending the enter message at each step.
						while (!object.Equals(FFocusedControl, Control))
						{
							TempControl = Control;
							while (!object.Equals(TempControl.Parent, FFocusedControl))
							{
								TempControl = TempControl.Parent;
							}
							FFocusedControl = TempControl;
							if (!Forms.SendFocusMessage(TempControl.Handle, 45082))
							{
								DelphiSystem.RaiseObj = null;
								return Result;
							}
						}
						// Scrolling ancestors bring the control into view at runtime.
						TempControl = Control.Parent;
						if ((TComponentHelper.get_ComponentState(Control) & TComponentState.csDesigning) == 0)
						{
							while (TempControl != null)
							{
								if (TempControl is TScrollingWinControl)
								{
									(TempControl as TScrollingWinControl).AutoScrollInView(Control);
								}
								TempControl = TempControl.Parent;
							}
						}
						FocusChanged(Control);
						// An active OLE control that is not the new focus is told to give up its
						// state.
						if ((FActiveOleControl != null) && !object.Equals(FActiveOleControl, Control))
						{
							FActiveOleControl.Perform(45098u, 0, 0);
						}
					}
				}
				finally
				{
					Control.ControlState = Control.ControlState & ~TControlState.csFocusing;
				}
				Forms.Screen.UpdateLastActive();
				Result = true;
			}
			return Result;
		}

		public void Show()
		{
			Visible = true;
			BringToFront();
		}

		/// <summary>
		/// Runs a nested message loop until ModalResult becomes nonzero or the application
		/// terminates, with other task windows disabled; the finally blocks hide the form,
		/// re-enable the windows, restore the previously active window and clear fsModal in that
		/// order.
		/// </summary>
		public virtual Int32 ShowModal()
		{
			Int32 Result;
			Forms.Application.ModalStarted();
			try
			{
				FFormState = FFormState | TFormState.fsModal;
				UInt32 ActiveWindow = Windows.GetActiveWindow();
				Object WindowList = Forms.DisableTaskWindows(0u);
				try
				{
					ModalResult = (TModalResult) 0;
					Show();
					try
					{
						do
						{
							// Terminating the application ends the loop with ModalResult 2; a
							// nonzero result goes through CloseModal, which may reset it to 0 so
							// the loop continues.
							Forms.Application.HandleMessage();
							if (Forms.Application.Terminated)
							{
								ModalResult = (TModalResult) 2;
							}
							else if (ModalResult != (TModalResult) 0)
							{
								CloseModal();
							}
						}
						while (ModalResult == (TModalResult) 0);
						Result = (Int32) ModalResult;
					}
					finally
					{
						Hide();
					}
				}
				finally
				{
					Forms.EnableTaskWindows(WindowList);
					if (ActiveWindow != 0u)
					{
						Windows.SetActiveWindow(ActiveWindow);
					}
				}
			}
			finally
			{
				FFormState = FFormState & ~TFormState.fsModal;
				Forms.Application.ModalFinished();
			}
			return Result;
		}

		public virtual Boolean WantChildKey(TControl Child, ref TMessage Message)
		{
			return false;
		}

		private static void CallDefaultClientProc([In] TCustomForm Self, [In] ref TMessage Message)
		{
			// Forwards a message to the MDI client's original procedure and stores its result.
			Message.Result = Forms.CallWindowProc(Self.FDefClientProc, Self.ClientHandle, (UInt32) Message.Msg, Message.WParam, Message.LParam);
		}

		private static Boolean MaximizedMDIChildExist([In] TCustomForm Self)
		{
			Int32 I;
			Int32 Greater = Self.MDIChildCount - 1;
			for (I = 0; I <= Greater; I++)
			{
				if (Self.get_MDIChildren(I).WindowState == TWindowState.wsMaximized)
				{
					return true;
				}
			}
			return false;
		}

		private static void ModifySystemMenu([In] TCustomForm Self)
		{
			// Adjusts the system menu only for bordered, non-MDI-child windows with a system menu:
			// dialogs lose a set of items, other forms gray the items whose icons are missing.
			if ((Self.FBorderStyle != TFormBorderStyle.bsNone) && ((Self.FBorderIcons & TBorderIcons.biSystemMenu) != 0) && (Self.FormStyle != TFormStyle.fsMDIChild))
			{
				UInt32 SysMenu = Windows.GetSystemMenu(Self.Handle, (Borland.Delphi.LongBool) 0);
				if (Self.FBorderStyle == TFormBorderStyle.bsDialog)
				{
					Windows.DeleteMenu(SysMenu, 61744u, 0u);
					Windows.DeleteMenu(SysMenu, 7u, 1024u);
					Windows.DeleteMenu(SysMenu, 5u, 1024u);
					Windows.DeleteMenu(SysMenu, 61488u, 0u);
					Windows.DeleteMenu(SysMenu, 61472u, 0u);
					Windows.DeleteMenu(SysMenu, 61440u, 0u);
					Windows.DeleteMenu(SysMenu, 61728u, 0u);
				}
				else
				{
					if ((Self.FBorderIcons & TBorderIcons.biMinimize) == 0)
					{
						Windows.EnableMenuItem(SysMenu, 61472u, 1u);
					}
					if ((Self.FBorderIcons & TBorderIcons.biMaximize) == 0)
					{
						Windows.EnableMenuItem(SysMenu, 61488u, 1u);
					}
				}
			}
		}

		private static Int32 GetMenuHelpContext([In] ref TWMHelp Message, TMenu Menu)
		{
			// Looks up by item ID first and falls back to the item handle; 0 means no help
			// context.
			Int32 Result = 0;
			if (Menu != null)
			{
				Result = (Int32) Menu.GetHelpContext(Message.HelpInfo.iCtrlId, true);
				if (Result == 0)
				{
					Result = (Int32) Menu.GetHelpContext(Message.HelpInfo.hItemHandle, false);
				}
			}
			return Result;
		}

		/// <summary>
		/// A control has help when its type is context with a nonzero context, or keyword with a
		/// non-empty keyword.
		/// </summary>
		private static Boolean ControlHasHelp([In] TWinControl Control)
		{
			Boolean Result = false;
			if ((Control.HelpType == THelpType.htContext) && ((Int32) Control.HelpContext != 0))
			{
				Result = true;
			}
			else if ((Control.HelpType == THelpType.htKeyword) && (DelphiSystem.StringCompare(Control.HelpKeyword, "") != 0))
			{
				Result = true;
			}
			return Result;
		}

		private static void GetHelpInfo([In] TWinControl Control, ref THelpType HType, ref Int32 ContextID, ref String Keyword)
		{
			if (Control.HelpType == THelpType.htContext)
			{
				HType = THelpType.htContext;
				ContextID = (Int32) Control.HelpContext;
			}
			else
			{
				HType = THelpType.htKeyword;
				Keyword = Control.HelpKeyword;
			}
		}

		/// <summary>
		/// Snaps Edge when Edge plus SnapDistance is within FSnapBuffer pixels of SnapToEdge,
		/// returning true only if Edge actually changed; with buffer 10, SnapToEdge 1920 and
		/// SnapDistance 800, an Edge of 1115 becomes 1120.
		/// </summary>
		private static Boolean SnapEdge([In] TCustomForm Self, ref Int32 Edge, Int32 SnapToEdge, [DefaultParameterValue(0)] Int32 SnapDistance)
		{
			Boolean Result = false;
			if (Math.Abs(Edge + SnapDistance - SnapToEdge) < Self.FSnapBuffer)
			{
				Int32 NewEdge = SnapToEdge - SnapDistance;
				if (NewEdge != Edge)
				{
					Edge = NewEdge;
					Result = true;
				}
			}
			return Result;
		}

		/// <summary>
		/// Updates actions of visible action-client controls, recursing only through showing
		/// containers.
		/// </summary>
		private static void TraverseClients(TWinControl Container)
		{
			if (Container.Showing)
			{
				Int32 I;
				Int32 Greater = Container.ControlCount - 1;
				for (I = 0; I <= Greater; I++)
				{
					TControl Control = Container.get_Controls(I);
					if (((Control.ControlStyle & TControlStyle.csActionClient) != 0) && Control.Visible)
					{
						Control.InitiateAction();
					}
					if (Control is TWinControl)
					{
						TraverseClients(Control as TWinControl);
					}
				}
			}
		}

		private static Boolean ActionExecuteTarget([In] ref TActionExecuteFrame Frame, TControl Control)
		{
			return (Control != null) && Control.ExecuteAction(Frame.Action);
		}

		private static Boolean ActionExecuteContainer([In] ref TActionExecuteFrame Frame, TWinControl Container)
		{
			if (Container.Showing)
			{
				Int32 I;
				Int32 Greater = Container.ControlCount - 1;
				for (I = 0; I <= Greater; I++)
				{
					TControl Control = Container.get_Controls(I);
					// A control is tried if visible; because && binds tighter than ||, containers
					// are searched even when not visible, but the recursive call stops at
					// containers that are not showing.
					if (Control.Visible && ActionExecuteTarget(ref Frame, Control) || (Control is TWinControl) && ActionExecuteContainer(ref Frame, Control as TWinControl))
					{
						return true;
					}
				}
			}
			return false;
		}

		private static Boolean ActionUpdateTarget([In] ref TActionUpdateFrame Frame, TControl Control)
		{
			return (Control != null) && Control.UpdateAction(Frame.Action);
		}

		private static Boolean ActionUpdateContainer([In] ref TActionUpdateFrame Frame, TWinControl Container)
		{
			if (Container.Showing)
			{
				Int32 I;
				Int32 Greater = Container.ControlCount - 1;
				for (I = 0; I <= Greater; I++)
				{
					TControl Control = Container.get_Controls(I);
					if (Control.Visible && ActionUpdateTarget(ref Frame, Control) || (Control is TWinControl) && ActionUpdateContainer(ref Frame, Control as TWinControl))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Asks action lists directly and searches every other owned component's own components
		/// recursively; the first one that handles the key stops the search.
		/// </summary>
		private static Boolean DispatchShortCut([In] ref TWMKey Message, [In] Component Owner)
		{
			Boolean Result = false;
			Int32 I;
			Int32 Greater = TComponentHelper.get_ComponentCount(Owner) - 1;
			for (I = 0; I <= Greater; I++)
			{
				Component Item = TComponentHelper.get_Components(Owner, I);
				if (Item is TCustomActionList)
				{
					if ((Item as TCustomActionList).IsShortCut(ref Message))
					{
						Result = true;
						break;
					}
				}
				else
				{
					Result = DispatchShortCut(ref Message, Item);
					if (Result)
					{
						break;
					}
				}
			}
			return Result;
		}
		#endregion Methods

		#region Properties

		protected internal TForm ActiveMDIChild
		{
			get
			{
				TForm Result = null;
				if ((FormStyle == TFormStyle.fsMDIForm) && (ClientHandle != 0u))
				{
					// Asks the MDI client with message 553 for the active child window and maps it
					// back to a form.
					Result = Controls.FindControl((UInt32) Forms.SendMessage(ClientHandle, 553u, 0, 0)) as TForm;
				}
				return Result;
			}
		}

		protected internal Int32 MDIChildCount
		{
			get
			{
				// Counts every fsMDIChild form on Screen, not only those inside this frame's
				// client.
				Int32 Result = 0;
				if ((FormStyle == TFormStyle.fsMDIForm) && (ClientHandle != 0u))
				{
					Int32 I;
					Int32 Greater = Forms.Screen.FormCount - 1;
					for (I = 0; I <= Greater; I++)
					{
						if (Forms.Screen.get_Forms(I).FormStyle == TFormStyle.fsMDIChild)
						{
							Result++;
						}
					}
				}
				return Result;
			}
		}

		protected internal System.Boolean AlphaBlend
		{
			get
			{
				return FAlphaBlend;
			}
			[param: In()]
			set
			{
				SetAlphaBlend(value);
			}
		}

		protected internal System.Byte AlphaBlendValue
		{
			get
			{
				return FAlphaBlendValue;
			}
			[param: In()]
			set
			{
				SetAlphaBlendValue(value);
			}
		}

		protected internal TBorderIcons BorderIcons
		{
			get
			{
				return FBorderIcons;
			}
			set
			{
				SetBorderIcons(value);
			}
		}

		/// <summary>
		/// The stored_ functions below control streaming; most stream a property only for real
		/// forms, not for forms used as controls.
		/// </summary>
		protected internal System.Boolean stored_BorderIcons()
		{
			return IsForm();
		}

		protected internal new System.Boolean AutoScroll
		{
			get
			{
				return base.AutoScroll;
			}
			set
			{
				base.AutoScroll = value;
			}
		}

		protected internal System.Boolean stored_AutoScroll()
		{
			return IsAutoScrollStored();
		}

		[HWND()]
		protected internal UInt32 ClientHandle
		{
			[return: HWND()]
			get
			{
				return GetClientHandle();
			}
		}

		protected internal new System.Int32 ClientHeight
		{
			get
			{
				return base.ClientHeight;
			}
			set
			{
				SetClientHeight(value);
			}
		}

		protected internal System.Boolean stored_ClientHeight()
		{
			return IsClientSizeStored();
		}

		protected internal new System.Int32 ClientWidth
		{
			get
			{
				return base.ClientWidth;
			}
			set
			{
				SetClientWidth(value);
			}
		}

		protected internal System.Boolean stored_ClientWidth()
		{
			return IsClientSizeStored();
		}

		protected internal System.Boolean TransparentColor
		{
			get
			{
				return FTransparentColor;
			}
			[param: In()]
			set
			{
				SetTransparentColor(value);
			}
		}

		protected internal TColor TransparentColorValue
		{
			get
			{
				return FTransparentColorValue;
			}
			[param: In()]
			set
			{
				SetTransparentColorValue(value);
			}
		}

		protected internal new System.Boolean Ctl3D
		{
			get
			{
				return base.Ctl3D;
			}
			set
			{
				base.Ctl3D = value;
			}
		}

		protected internal new System.Boolean stored_Ctl3D()
		{
			return base.stored_Ctl3D();
		}

		protected internal TDefaultMonitor DefaultMonitor
		{
			get
			{
				return FDefaultMonitor;
			}
			set
			{
				FDefaultMonitor = value;
			}
		}

		protected internal System.Boolean stored_DefaultMonitor()
		{
			return IsForm();
		}

		protected internal TFormStyle FormStyle
		{
			get
			{
				return GetFormStyle();
			}
			set
			{
				SetFormStyle(value);
			}
		}

		protected internal System.Boolean stored_FormStyle()
		{
			return IsForm();
		}

		protected internal new TControlScrollBar HorzScrollBar
		{
			get
			{
				return base.HorzScrollBar;
			}
			set
			{
				base.HorzScrollBar = value;
			}
		}

		protected internal System.Boolean stored_HorzScrollBar()
		{
			return IsForm();
		}

		protected internal TIcon Icon
		{
			get
			{
				return FIcon;
			}
			set
			{
				SetIcon(value);
			}
		}

		protected internal System.Boolean stored_Icon()
		{
			return IsIconStored();
		}

		protected internal TMenuItem ObjectMenuItem
		{
			get
			{
				return FObjectMenuItem;
			}
			set
			{
				SetObjectMenuItem(value);
			}
		}

		protected internal System.Boolean stored_ObjectMenuItem()
		{
			return IsForm();
		}

		protected internal System.Int32 PixelsPerInch
		{
			get
			{
				return GetPixelsPerInch();
			}
			set
			{
				SetPixelsPerInch(value);
			}
		}

		protected internal System.Boolean stored_PixelsPerInch()
		{
			// Never streamed as a normal property because DefineProperties writes PixelsPerInch
			// itself.
			return false;
		}

		protected internal new System.Boolean ParentFont
		{
			get
			{
				return base.ParentFont;
			}
			set
			{
				base.ParentFont = value;
			}
		}

		protected internal new TPopupMenu PopupMenu
		{
			get
			{
				return base.PopupMenu;
			}
			set
			{
				base.PopupMenu = value;
			}
		}

		protected internal System.Boolean stored_PopupMenu()
		{
			return IsForm();
		}

		protected internal TList PopupChildren
		{
			get
			{
				return GetPopupChildren();
			}
		}

		protected internal TPosition Position
		{
			get
			{
				return FPosition;
			}
			set
			{
				SetPosition(value);
			}
		}

		protected internal System.Boolean stored_Position()
		{
			return IsForm();
		}

		protected internal TPrintScale PrintScale
		{
			get
			{
				return FPrintScale;
			}
			set
			{
				FPrintScale = value;
			}
		}

		protected internal System.Boolean stored_PrintScale()
		{
			return IsForm();
		}

		protected internal System.Boolean Scaled
		{
			get
			{
				return GetScaled();
			}
			set
			{
				SetScaled(value);
			}
		}

		protected internal System.Boolean stored_Scaled()
		{
			return IsForm();
		}

		protected internal TTileMode TileMode
		{
			get
			{
				return FTileMode;
			}
			set
			{
				FTileMode = value;
			}
		}

		protected internal new TControlScrollBar VertScrollBar
		{
			get
			{
				return base.VertScrollBar;
			}
			set
			{
				base.VertScrollBar = value;
			}
		}

		protected internal System.Boolean stored_VertScrollBar()
		{
			return IsForm();
		}

		protected internal new System.Boolean Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				SetVisible(value);
			}
		}

		protected internal new System.Boolean stored_Visible()
		{
			return base.stored_Visible();
		}

		protected internal TMenuItem WindowMenu
		{
			get
			{
				return FWindowMenu;
			}
			set
			{
				SetWindowMenu(value);
			}
		}

		protected internal System.Boolean stored_WindowMenu()
		{
			return IsForm();
		}

		[Browsable(false)]
		public System.Boolean Active
		{
			get
			{
				return FActive;
			}
		}

		public TWinControl ActiveControl
		{
			get
			{
				return FActiveControl;
			}
			set
			{
				SetActiveControl(value);
			}
		}

		public System.Boolean stored_ActiveControl()
		{
			return IsForm();
		}

		[Browsable(false)]
		public new TBasicAction Action
		{
			get
			{
				return base.Action;
			}
			set
			{
				base.Action = value;
			}
		}

		[Browsable(false)]
		public TWinControl ActiveOleControl
		{
			get
			{
				return FActiveOleControl;
			}
			set
			{
				FActiveOleControl = value;
			}
		}

		public TFormBorderStyle BorderStyle
		{
			get
			{
				return FBorderStyle;
			}
			set
			{
				SetBorderStyle(value);
			}
		}

		public System.Boolean stored_BorderStyle()
		{
			return IsForm();
		}

		[Browsable(false)]
		public TCanvas Canvas
		{
			get
			{
				return GetCanvas();
			}
		}

		public new String Caption
		{
			[return: TCaption]
			get
			{
				return base.Caption;
			}
			[param: In()]
			[param: TCaption]
			set
			{
				base.Caption = value;
			}
		}

		public System.Boolean stored_Caption()
		{
			return IsForm();
		}

		public new TColor Color
		{
			get
			{
				return base.Color;
			}
			set
			{
				base.Color = value;
			}
		}

		public new System.Boolean stored_Color()
		{
			return base.stored_Color();
		}

		[Browsable(false)]
		public IDesignerHook Designer
		{
			get
			{
				return FDesigner;
			}
			set
			{
				SetDesigner(value);
			}
		}

		[Browsable(false)]
		public System.Boolean DropTarget
		{
			get
			{
				return FDropTarget;
			}
			set
			{
				FDropTarget = value;
			}
		}

		public new TFont Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}

		public new System.Boolean stored_Font()
		{
			return base.stored_Font();
		}

		[Browsable(false)]
		public TFormState FormState
		{
			get
			{
				return FFormState;
			}
		}

		public new System.Int32 Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}

		public System.Boolean stored_Height()
		{
			return IsFormSizeStored();
		}

		[Browsable(false)]
		public String HelpFile
		{
			get
			{
				return FHelpFile;
			}
			set
			{
				FHelpFile = value;
			}
		}

		public System.Boolean KeyPreview
		{
			get
			{
				return FKeyPreview;
			}
			set
			{
				FKeyPreview = value;
			}
		}

		public System.Boolean stored_KeyPreview()
		{
			return IsForm();
		}

		public TMainMenu Menu
		{
			get
			{
				return FMenu;
			}
			set
			{
				SetMenu(value);
			}
		}

		public System.Boolean stored_Menu()
		{
			return IsForm();
		}

		[Browsable(false)]
		public TModalResult ModalResult
		{
			get
			{
				return FModalResult;
			}
			set
			{
				FModalResult = value;
			}
		}

		[Browsable(false)]
		public TMonitor Monitor
		{
			get
			{
				return GetMonitor();
			}
		}

		[Browsable(false)]
		public IOleForm OleFormObject
		{
			get
			{
				return FOleForm;
			}
			set
			{
				FOleForm = value;
			}
		}

		[Browsable(false)]
		public TPopupMode PopupMode
		{
			get
			{
				return FPopupMode;
			}
			set
			{
				SetPopupMode(value);
			}
		}

		[Browsable(false)]
		public TCustomForm PopupParent
		{
			get
			{
				return GetPopupParent();
			}
			set
			{
				SetPopupParent(value);
			}
		}

		[Browsable(false)]
		public System.Boolean ScreenSnap
		{
			get
			{
				return FScreenSnap;
			}
			set
			{
				FScreenSnap = value;
			}
		}

		[Browsable(false)]
		public System.Int32 SnapBuffer
		{
			get
			{
				return FSnapBuffer;
			}
			set
			{
				FSnapBuffer = value;
			}
		}

		public new System.Int32 Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

		public System.Boolean stored_Width()
		{
			return IsFormSizeStored();
		}

		public TWindowState WindowState
		{
			get
			{
				return FWindowState;
			}
			set
			{
				SetWindowState(value);
			}
		}

		public System.Boolean stored_WindowState()
		{
			return IsForm();
		}

		[Browsable(true)]
		public new System.Int32 Left
		{
			get
			{
				return GetLeft();
			}
			set
			{
				SetLeft(value);
			}
		}

		[Browsable(true)]
		public new System.Int32 Top
		{
			get
			{
				return GetTop();
			}
			set
			{
				SetTop(value);
			}
		}
		#endregion Properties

		#region Events

		/// <summary>
		/// Each event below holds at most one handler: add replaces it, and remove clears it only
		/// when it is the same one.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal TNotifyEvent get_OnActivate()
		{
			return FOnActivate;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnActivate(TNotifyEvent Value)
		{
			FOnActivate = Value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnActivate()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal event TNotifyEvent OnActivate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnActivate(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnActivate() == (Object) value)
				{
					set_OnActivate(null);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TCanResizeEvent get_OnCanResize()
		{
			return base.get_OnCanResize();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnCanResize(TCanResizeEvent Value)
		{
			base.set_OnCanResize(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnCanResize()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TCanResizeEvent OnCanResize
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnCanResize += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnCanResize -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TNotifyEvent get_OnClick()
		{
			return base.get_OnClick();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnClick(TNotifyEvent Value)
		{
			base.set_OnClick(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnClick()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TNotifyEvent OnClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnClick += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnClick -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal TCloseEvent get_OnClose()
		{
			return FOnClose;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnClose(TCloseEvent Value)
		{
			FOnClose = Value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnClose()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal event TCloseEvent OnClose
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnClose(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnClose() == (Object) value)
				{
					set_OnClose(null);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal TCloseQueryEvent get_OnCloseQuery()
		{
			return FOnCloseQuery;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnCloseQuery(TCloseQueryEvent Value)
		{
			FOnCloseQuery = Value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnCloseQuery()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal event TCloseQueryEvent OnCloseQuery
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnCloseQuery(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnCloseQuery() == (Object) value)
				{
					set_OnCloseQuery(null);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal TNotifyEvent get_OnCreate()
		{
			return FOnCreate;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnCreate(TNotifyEvent Value)
		{
			FOnCreate = Value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnCreate()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal event TNotifyEvent OnCreate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnCreate(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnCreate() == (Object) value)
				{
					set_OnCreate(null);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TNotifyEvent get_OnDblClick()
		{
			return base.get_OnDblClick();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnDblClick(TNotifyEvent Value)
		{
			base.set_OnDblClick(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnDblClick()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TNotifyEvent OnDblClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnDblClick += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnDblClick -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal TNotifyEvent get_OnDestroy()
		{
			return FOnDestroy;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnDestroy(TNotifyEvent Value)
		{
			FOnDestroy = Value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnDestroy()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal event TNotifyEvent OnDestroy
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnDestroy(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnDestroy() == (Object) value)
				{
					set_OnDestroy(null);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal TNotifyEvent get_OnDeactivate()
		{
			return FOnDeactivate;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnDeactivate(TNotifyEvent Value)
		{
			FOnDeactivate = Value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnDeactivate()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal event TNotifyEvent OnDeactivate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnDeactivate(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnDeactivate() == (Object) value)
				{
					set_OnDeactivate(null);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TDragDropEvent get_OnDragDrop()
		{
			return base.get_OnDragDrop();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnDragDrop(TDragDropEvent Value)
		{
			base.set_OnDragDrop(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnDragDrop()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TDragDropEvent OnDragDrop
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnDragDrop += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnDragDrop -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TDragOverEvent get_OnDragOver()
		{
			return base.get_OnDragOver();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnDragOver(TDragOverEvent Value)
		{
			base.set_OnDragOver(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnDragOver()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TDragOverEvent OnDragOver
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnDragOver += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnDragOver -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal THelpEvent get_OnHelp()
		{
			return FOnHelp;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnHelp(THelpEvent Value)
		{
			FOnHelp = Value;
		}

		[Browsable(false)]
		protected internal event THelpEvent OnHelp
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnHelp(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnHelp() == (Object) value)
				{
					set_OnHelp(null);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal TNotifyEvent get_OnHide()
		{
			return FOnHide;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnHide(TNotifyEvent Value)
		{
			FOnHide = Value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnHide()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal event TNotifyEvent OnHide
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnHide(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnHide() == (Object) value)
				{
					set_OnHide(null);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TKeyEvent get_OnKeyDown()
		{
			return base.get_OnKeyDown();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnKeyDown(TKeyEvent Value)
		{
			base.set_OnKeyDown(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnKeyDown()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TKeyEvent OnKeyDown
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnKeyDown += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnKeyDown -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TKeyPressEvent get_OnKeyPress()
		{
			return base.get_OnKeyPress();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnKeyPress(TKeyPressEvent Value)
		{
			base.set_OnKeyPress(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnKeyPress()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TKeyPressEvent OnKeyPress
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnKeyPress += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnKeyPress -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TKeyEvent get_OnKeyUp()
		{
			return base.get_OnKeyUp();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnKeyUp(TKeyEvent Value)
		{
			base.set_OnKeyUp(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnKeyUp()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TKeyEvent OnKeyUp
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnKeyUp += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnKeyUp -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TMouseActivateEvent get_OnMouseActivate()
		{
			return base.get_OnMouseActivate();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnMouseActivate(TMouseActivateEvent Value)
		{
			base.set_OnMouseActivate(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnMouseActivate()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TMouseActivateEvent OnMouseActivate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnMouseActivate += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnMouseActivate -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TMouseEvent get_OnMouseDown()
		{
			return base.get_OnMouseDown();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnMouseDown(TMouseEvent Value)
		{
			base.set_OnMouseDown(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnMouseDown()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TMouseEvent OnMouseDown
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnMouseDown += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnMouseDown -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TMouseMoveEvent get_OnMouseMove()
		{
			return base.get_OnMouseMove();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnMouseMove(TMouseMoveEvent Value)
		{
			base.set_OnMouseMove(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnMouseMove()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TMouseMoveEvent OnMouseMove
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnMouseMove += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnMouseMove -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TMouseEvent get_OnMouseUp()
		{
			return base.get_OnMouseUp();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnMouseUp(TMouseEvent Value)
		{
			base.set_OnMouseUp(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnMouseUp()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TMouseEvent OnMouseUp
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnMouseUp += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnMouseUp -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal TNotifyEvent get_OnPaint()
		{
			return FOnPaint;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnPaint(TNotifyEvent Value)
		{
			FOnPaint = Value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnPaint()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal event TNotifyEvent OnPaint
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnPaint(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnPaint() == (Object) value)
				{
					set_OnPaint(null);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new TNotifyEvent get_OnResize()
		{
			return base.get_OnResize();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal new void set_OnResize(TNotifyEvent Value)
		{
			base.set_OnResize(Value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnResize()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal new event TNotifyEvent OnResize
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				base.OnResize += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				base.OnResize -= value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal TShortCutEvent get_OnShortCut()
		{
			return FOnShortCut;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnShortCut(TShortCutEvent Value)
		{
			FOnShortCut = Value;
		}

		[Browsable(false)]
		protected internal event TShortCutEvent OnShortCut
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnShortCut(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnShortCut() == (Object) value)
				{
					set_OnShortCut(null);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal TNotifyEvent get_OnShow()
		{
			return FOnShow;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal void set_OnShow(TNotifyEvent Value)
		{
			FOnShow = Value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal System.Boolean stored_OnShow()
		{
			return IsForm();
		}

		[Browsable(false)]
		protected internal event TNotifyEvent OnShow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnShow(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((Object) get_OnShow() == (Object) value)
				{
					set_OnShow(null);
				}
			}
		}
		#endregion Events

		#region Nested types

		/// <summary>
		/// Class reference for the form, used to create instances by class; its single Instance is
		/// built in the static constructor.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class TCustomFormClass : TScrollingWinControl.TScrollingWinControlClass
		{
			public static TCustomForm.TCustomFormClass Instance;

			public TCustomFormClass()
			{
				FInstanceTypeHandle = typeof(TCustomForm).TypeHandle;
				FClassParent = TScrollingWinControl.TScrollingWinControlClass.Instance;
			}

			static TCustomFormClass()
			{
				Instance = new TCustomForm.TCustomFormClass();
				RuntimeHelpers.RunClassConstructor(typeof(TCustomForm).TypeHandle);
			}

			public override object CreateInstance(Component AOwner)
			{
				return new TCustomForm(AOwner);
			}

			/// <summary>
			/// Creates a form through the CreateNew-style constructor.
			/// </summary>
			public virtual object CreateNewInstance(Component AOwner, [DefaultParameterValue(0)] Int32 Dummy, [In] [DefaultParameterValue(TCreateNewMarker.Default)] TCreateNewMarker Marker)
			{
				return new TCustomForm(AOwner, Dummy, Marker);
			}
		}

		/// <summary>
		/// Only tells the CreateNew-style constructor apart from other overloads.
		/// </summary>
		public enum TCreateNewMarker : byte
		{
			Default = 0,
		}
		#endregion Nested types
	}
}
