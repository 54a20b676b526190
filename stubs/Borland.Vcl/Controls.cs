// Stand-in for the VCL.NET Controls unit: TControl and TWinControl as far as the project's VCL files
// and a form's life need them. A TWinControl's window is made by the host (Windows unit stand-in);
// the window procedure turns messages into TMessage objects and hands them to WndProc, which reaches
// the [MessageMethod] handlers through TObjectHelper.Dispatch. Written from the project's call sites;
// it is not Borland's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Delphi;
using Forms = Borland.Vcl.Units.Forms;
using Messages = Borland.Vcl.Units.Messages;
using Windows = Borland.Vcl.Units.Windows;

namespace Borland.Vcl
{
	public partial class TControl : Component, IDisposable
	{
		protected internal bool Disposed_;
		internal TWinControl FParent;
		internal int FLeft, FTop, FWidth, FHeight;
		internal bool FVisible = true, FEnabled = true, FParentColor = true, FParentFont = true, FParentBiDiMode = true;
		internal bool FShowHint, FCtl3D = true, FAutoSize;
		internal string FText = "", FHint = "", FHelpKeyword = "";
		internal TColor FColor = TColor.clBtnFace;
		internal TFont FFont = new TFont();
		internal TBiDiMode FBiDiMode;
		internal TAlign FAlign;
		internal TDragKind FDragKind;
		internal THelpType FHelpType;
		internal THelpContext FHelpContext;
		internal TBasicAction FAction;
		internal TPopupMenu FPopupMenu;
		internal TSizeConstraints FConstraints;
		internal TWndMethod FWindowProc;
		internal TWinControl.TWinControlClass FFloatingDockSiteClass;
		internal TNotifyEvent FOnClick, FOnDblClick, FOnResize;
		internal TCanResizeEvent FOnCanResize;
		internal TDragDropEvent FOnDragDrop;
		internal TDragOverEvent FOnDragOver;
		internal TMouseActivateEvent FOnMouseActivate;
		internal TMouseEvent FOnMouseDown, FOnMouseUp;
		internal TMouseMoveEvent FOnMouseMove;
		internal TMouseWheelEvent FOnMouseWheel;
		public TControlState ControlState;
		public TControlStyle ControlStyle = TControlStyle.csCaptureMouse | TControlStyle.csClickEvents | TControlStyle.csSetCaption | TControlStyle.csDoubleClicks;
		public TScalingFlags ScalingFlags;

		public TControl(Component AOwner)
		{
			TComponentHelper.Create(this, AOwner);
			FWindowProc = WndProc;
			FConstraints = new TSizeConstraints(this);
		}

		public virtual void Dispose()
		{
			if (Disposed_) return;
			Destroying();
			Forms.Application.ControlDestroyed(this);
			if (FParent != null) FParent.RemoveControl(this);
			TComponentHelper.Destroy(this);
			base.Dispose();
			Disposed_ = true;
		}

		public void Free() { TObjectHelper.Free(this); }
		public TClass ClassType() { return TObjectHelper.ClassType(this); }
		public void Destroying() { TComponentHelper.Destroying(this); }
		public void FreeNotification(Component AComponent) { TComponentHelper.FreeNotification(this, AComponent); }
		public void RemoveFreeNotification(Component AComponent) { TComponentHelper.RemoveFreeNotification(this, AComponent); }
		public virtual bool HasParent() { return true; }
		public virtual bool ExecuteAction(TBasicAction Action) { return TComponentHelper.ExecuteAction(this, Action); }
		public virtual bool UpdateAction(TBasicAction Action) { return TComponentHelper.UpdateAction(this, Action); }
		/// <summary>
		/// Does nothing here. VCL's InitiateAction updates the control's action link when it has
		/// one.
		/// </summary>
		public virtual void InitiateAction() { }
		public virtual IDesignerNotify GetRootDesigner() { return TPersistentHelper.GetRootDesigner(this); }
		public virtual void Dock(TWinControl NewDockSite, TRect ARect) { TRect R = ARect; DoDock(NewDockSite, ref R); }
		/// <summary>Dragging and docking are not stood in for: no drag starts.</summary>
		public void BeginDrag(bool Immediate, int Threshold) { }
		protected internal virtual void BeginAutoDrag() { BeginDrag(false, -1); }
		protected internal virtual void DoDock(TWinControl NewDockSite, ref TRect ARect) { Parent = NewDockSite; }
		protected internal virtual void DefineProperties(TFiler Filer) { TComponentHelper.DefineProperties(this, Filer); }
		protected internal virtual void Loaded() { TComponentHelper.Loaded(this); }
		protected internal virtual void ReadState(TReader Reader) { TComponentHelper.ReadState(this, Reader); }
		protected internal virtual void ValidateRename(Component AComponent, string CurName, string NewName) { TComponentHelper.ValidateRename(this, AComponent, CurName, NewName); }
		protected internal virtual void Notification(Component AComponent, TOperation Operation) { TComponentHelper.Notification(this, AComponent, Operation); }
		protected internal virtual bool PaletteChanged(bool Foreground) { return false; }
		protected internal virtual bool GetFloating() { return false; }
		protected internal virtual void RequestAlign() { if (FParent != null) FParent.Realign(); }
		protected internal virtual void VisibleChanging() { }
		protected internal virtual void ChangeScale(int M, int D) { if (M != D) SetBounds(Windows.MulDiv(FLeft, M, D), Windows.MulDiv(FTop, M, D), Windows.MulDiv(FWidth, M, D), Windows.MulDiv(FHeight, M, D)); }
		protected internal void ScaleConstraints(int M, int D) { FConstraints.Scale(M, D); }
		protected internal virtual void ConstrainedResize(ref int MinWidth, ref int MinHeight, ref int MaxWidth, ref int MaxHeight) { }
		protected internal virtual void Resize() { if (FOnResize != null) FOnResize(this); }
		protected internal virtual void Click() { if (FOnClick != null) FOnClick(this); }
		protected internal virtual void DblClick() { if (FOnDblClick != null) FOnDblClick(this); }
		protected internal virtual void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y) { if (FOnMouseDown != null) FOnMouseDown(this, Button, Shift, X, Y); }
		protected internal virtual void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y) { if (FOnMouseUp != null) FOnMouseUp(this, Button, Shift, X, Y); }
		protected internal virtual void MouseMove(TShiftState Shift, int X, int Y) { if (FOnMouseMove != null) FOnMouseMove(this, Shift, X, Y); }
		public virtual bool UseRightToLeftAlignment() { return Units.SysUtils.SysLocale.MiddleEast && FBiDiMode == TBiDiMode.bdRightToLeft; }

		protected internal virtual void SetParentBiDiMode(bool Value)
		{
			if (FParentBiDiMode == Value) return;
			FParentBiDiMode = Value;
			if (Value && FParent != null) BiDiMode = FParent.BiDiMode;
		}

		protected internal virtual void SetParent(TWinControl AParent)
		{
			if (FParent == AParent) return;
			if (FParent != null) FParent.RemoveControl(this);
			if (AParent != null) AParent.InsertControl(this);
		}

		protected internal virtual void SetVisible(bool Value)
		{
			if (FVisible == Value) return;
			VisibleChanging();
			FVisible = Value;
			Perform(Messages.CM_VISIBLECHANGED, Value ? 1 : 0, 0);
			RequestAlign();
		}

		/// <summary>
		/// In this stub the new bounds are stored and the parent repainted, and nothing more: size
		/// constraints are not checked, and no realign or Resize follows. VCL's TControl.SetBounds
		/// also applies the constraints, asks the parent to realign and calls Resize when the
		/// control is not loading.
		/// </summary>
		public virtual void SetBounds(int ALeft, int ATop, int AWidth, int AHeight)
		{
			FLeft = ALeft;
			FTop = ATop;
			FWidth = AWidth;
			FHeight = AHeight;
			Invalidate();
		}

		public int Left { get { return FLeft; } set { SetBounds(value, FTop, FWidth, FHeight); } }
		public int Top { get { return FTop; } set { SetBounds(FLeft, value, FWidth, FHeight); } }
		public int Width { get { return FWidth; } set { SetBounds(FLeft, FTop, value, FHeight); } }
		public int Height { get { return FHeight; } set { SetBounds(FLeft, FTop, FWidth, value); } }
		public TRect BoundsRect { get { return Units.Types.Rect(FLeft, FTop, FLeft + FWidth, FTop + FHeight); } }
		protected internal virtual TRect GetClientRect() { return Units.Types.Rect(0, 0, FWidth, FHeight); }
		public TRect ClientRect { get { return GetClientRect(); } }
		public int ClientWidth { get { return ClientRect.Right; } set { SetBounds(FLeft, FTop, FWidth - ClientWidth + value, FHeight); } }
		public int ClientHeight { get { return ClientRect.Bottom; } set { SetBounds(FLeft, FTop, FWidth, FHeight - ClientHeight + value); } }

		/// <summary>The screen position of the client area's top left corner.</summary>
		public virtual TPoint ClientOrigin
		{
			get
			{
				TPoint Result = FParent != null ? FParent.ClientOrigin : default(TPoint);
				Result.X += FLeft;
				Result.Y += FTop;
				return Result;
			}
		}

		public TPoint ClientToScreen(TPoint Point) { TPoint O = ClientOrigin; return Units.Types.Point(Point.X + O.X, Point.Y + O.Y); }
		public TPoint ScreenToClient(TPoint Point) { TPoint O = ClientOrigin; return Units.Types.Point(Point.X - O.X, Point.Y - O.Y); }

		public TWinControl Parent { get { return FParent; } set { SetParent(value); } }
		public bool Visible { get { return FVisible; } set { SetVisible(value); } }
		/// <summary>
		/// Read-only in this stub, unlike VCL, where Enabled can also be set and the control is
		/// told of the change.
		/// </summary>
		public bool Enabled { get { return FEnabled; } }
		public string Caption
		{
			get { return FText; }
			set
			{
				if (FText == value) return;
				FText = value ?? "";
				if (this is TWinControl && ((TWinControl)this).FHandle != 0) Windows.SetWindowText(((TWinControl)this).FHandle, FText);
				Perform(Messages.CM_TEXTCHANGED, 0, 0);
			}
		}
		public string Hint { get { return FHint; } }
		public TColor Color { get { return FColor; } set { if (FColor != value) { FColor = value; FParentColor = false; Perform((uint)Messages.CM_COLORCHANGED, 0, 0); } } }
		public bool stored_Color() { return !FParentColor; }
		public TFont Font { get { return FFont; } set { FFont.Assign(value); FParentFont = false; Perform((uint)Messages.CM_FONTCHANGED, 0, 0); } }
		public bool stored_Font() { return !FParentFont; }
		/// <summary>
		/// Setting it here only stores the flag. In VCL, setting ParentColor to true also takes the
		/// parent's color again.
		/// </summary>
		public bool ParentColor { get { return FParentColor; } set { FParentColor = value; } }
		/// <summary>
		/// Only the flag is stored, unlike VCL, where setting it to true takes the parent's font
		/// again.
		/// </summary>
		public bool ParentFont { get { return FParentFont; } set { FParentFont = value; } }
		public bool ParentBiDiMode { get { return FParentBiDiMode; } set { SetParentBiDiMode(value); } }
		public TBiDiMode BiDiMode { get { return FBiDiMode; } set { if (FBiDiMode != value) { FBiDiMode = value; FParentBiDiMode = false; Perform(0xB03C, 0, 0); } } }
		public bool Ctl3D { get { return FCtl3D; } set { if (FCtl3D != value) { FCtl3D = value; Perform(0xB010, 0, 0); } } }
		public bool stored_Ctl3D() { return true; }
		public bool stored_Visible() { return true; }
		public bool ShowHint { get { return FShowHint; } }
		public bool AutoSize { get { return FAutoSize; } }
		public TAlign Align { get { return FAlign; } set { FAlign = value; RequestAlign(); } }
		public TDragKind DragKind { get { return FDragKind; } }
		public THelpType HelpType { get { return FHelpType; } }
		public THelpContext HelpContext { get { return FHelpContext; } }
		public string HelpKeyword { get { return FHelpKeyword; } }
		public TBasicAction Action { get { return FAction; } set { FAction = value; } }
		public TPopupMenu PopupMenu { get { return FPopupMenu; } set { FPopupMenu = value; } }
		public TSizeConstraints Constraints { get { return FConstraints; } }
		public bool Floating { get { return GetFloating(); } }
		/// <summary>
		/// Always null in this stub, because no docking is stood in for. In VCL it gives the dock
		/// site the control is docked in.
		/// </summary>
		public TWinControl HostDockSite { get { return null; } }
		public bool IsControl { get; }
		public TWinControl.TWinControlClass FloatingDockSiteClass { get { return FFloatingDockSiteClass; } set { FFloatingDockSiteClass = value; } }
		public TWndMethod get_WindowProc() { return FWindowProc; }

		/// <summary>
		/// Repaints the parent's whole window. VCL invalidates only the control's own rectangle on
		/// its parent.
		/// </summary>
		public virtual void Invalidate() { if (FParent != null) FParent.Invalidate(); }

		/// <summary>Puts the control in front of its siblings, and its window on top.</summary>
		public void BringToFront()
		{
			if (FParent != null && FParent.FControls.Remove(this)) FParent.FControls.Add(this);
			TWinControl W = this as TWinControl;
			if (W != null && W.FHandle != 0) Windows.SetWindowPos(W.FHandle, 0, 0, 0, 0, 0, 0x13);
		}

		/// <summary>Sends a message to the control's window procedure and returns its result.</summary>
		public int Perform(uint Msg, int WParam, int LParam)
		{
			TMessage Message = new TMessage(Msg, WParam, LParam);
			FWindowProc(ref Message);
			return Message.Result;
		}

		public int Perform(uint Msg, TCMObjectMsg Message)
		{
			Message.Msg = Msg;
			TMessage M = Message;
			FWindowProc(ref M);
			return Message.Result;
		}

		/// <summary>Hands the message to its [MessageMethod] handler, else to DefaultHandler.</summary>
		protected internal virtual void WndProc(ref TMessage Message)
		{
			object M = Message;
			TObjectHelper.Dispatch(this, ref M);
		}

		public virtual void DefaultHandler(ref object Message) { }

		protected void Default(TMessage Message)
		{
			object M = Message;
			DefaultHandler(ref M);
		}

		public virtual void MouseWheelHandler(ref TMessage Message)
		{
			TCustomForm Form = Forms.GetParentForm(this, true);
			if (Form != null && Form != this) Form.MouseWheelHandler(ref Message);
			else Message.Result = Perform(45123u, Message.WParam, Message.LParam);
		}

		/// <summary>OnMouseWheel: true when it took the turn.</summary>
		protected internal virtual bool DoMouseWheel(TShiftState Shift, int WheelDelta, TPoint MousePos)
		{
			// Only OnMouseWheel is offered the turn. In VCL, a turn that OnMouseWheel leaves
			// unhandled goes on to DoMouseWheelDown or DoMouseWheelUp, which fire OnMouseWheelDown
			// and OnMouseWheelUp; this stub never does that.
			bool Result = false;
			if (FOnMouseWheel != null) FOnMouseWheel(this, Shift, WheelDelta, MousePos, ref Result);
			return Result;
		}

		internal static TShiftState KeysToShiftState(int Keys)
		{
			TShiftState Result = 0;
			if ((Keys & 4) != 0) Result |= TShiftState.ssShift;
			if ((Keys & 8) != 0) Result |= TShiftState.ssCtrl;
			if ((Keys & 1) != 0) Result |= TShiftState.ssLeft;
			if ((Keys & 2) != 0) Result |= TShiftState.ssRight;
			if ((Keys & 0x10) != 0) Result |= TShiftState.ssMiddle;
			if (Windows.GetKeyState(Windows.VK_MENU) < 0) Result |= TShiftState.ssAlt;
			return Result;
		}

		private void DoMouseDown(TWMMouse Message, TMouseButton Button, TShiftState Shift)
		{
			// Only csClicked is kept here; the mouse is not captured. In VCL, a left press on a
			// control whose style holds csCaptureMouse also captures the mouse.
			if (Button == TMouseButton.mbLeft && (ControlStyle & TControlStyle.csClickEvents) != 0) ControlState |= TControlState.csClicked;
			if ((Shift & TShiftState.ssDouble) != 0) DblClick();
			MouseDown(Button, KeysToShiftState(Message.Keys) | Shift, Message.XPos, Message.YPos);
		}

		private void DoMouseUp(TWMMouse Message, TMouseButton Button)
		{
			if (Button == TMouseButton.mbLeft && (ControlState & TControlState.csClicked) != 0)
			{
				ControlState &= ~TControlState.csClicked;
				if (Units.Types.PtInRect(ClientRect, Units.Types.Point(Message.XPos, Message.YPos))) Click();
			}
			MouseUp(Button, KeysToShiftState(Message.Keys), Message.XPos, Message.YPos);
		}

		[MessageMethod(0x201)] public virtual void WMLButtonDown(ref TWMMouse Message) { DoMouseDown(Message, TMouseButton.mbLeft, 0); }
		[MessageMethod(0x204)] public virtual void WMRButtonDown(ref TWMMouse Message) { DoMouseDown(Message, TMouseButton.mbRight, 0); }
		[MessageMethod(0x207)] public virtual void WMMButtonDown(ref TWMMouse Message) { DoMouseDown(Message, TMouseButton.mbMiddle, 0); }
		[MessageMethod(0x203)] public virtual void WMLButtonDblClk(ref TWMMouse Message) { DoMouseDown(Message, TMouseButton.mbLeft, TShiftState.ssDouble); }
		[MessageMethod(0x206)] public virtual void WMRButtonDblClk(ref TWMMouse Message) { DoMouseDown(Message, TMouseButton.mbRight, TShiftState.ssDouble); }
		[MessageMethod(0x209)] public virtual void WMMButtonDblClk(ref TWMMouse Message) { DoMouseDown(Message, TMouseButton.mbMiddle, TShiftState.ssDouble); }
		[MessageMethod(0x202)] public virtual void WMLButtonUp(ref TWMMouse Message) { DoMouseUp(Message, TMouseButton.mbLeft); }
		[MessageMethod(0x205)] public virtual void WMRButtonUp(ref TWMMouse Message) { Default(Message); DoMouseUp(Message, TMouseButton.mbRight); }
		[MessageMethod(0x208)] public virtual void WMMButtonUp(ref TWMMouse Message) { DoMouseUp(Message, TMouseButton.mbMiddle); }
		[MessageMethod(0x200)] public virtual void WMMouseMove(ref TWMMouse Message) { MouseMove(KeysToShiftState(Message.Keys), Message.XPos, Message.YPos); }
		[MessageMethod(0x20A)] public virtual void WMMouseWheel(ref TMessage Message) { MouseWheelHandler(ref Message); if (Message.Result == 0) Default(Message); }

		/// <summary>The context menu is asked for at a screen point: the PopupMenu pops up there when it pops up by itself.</summary>
		[MessageMethod(0x7B)]
		public virtual void WMContextMenu(ref TMessage Message)
		{
			// Always pops up at the point the message carries, and has no OnContextPopup. In VCL,
			// a menu asked for from the keyboard gets a point of its own, and OnContextPopup may
			// take the request first.
			if (FPopupMenu == null || !FPopupMenu.AutoPopup) { Default(Message); return; }
			FPopupMenu.PopupComponent = this;
			FPopupMenu.Popup((short)Message.LParam, (short)(Message.LParam >> 16));
		}

		[MessageMethod(45123)]
		public virtual void CMMouseWheel(ref TMessage Message)
		{
			TPoint P = Units.Types.Point((short)Message.LParam, (short)(Message.LParam >> 16));
			Message.Result = DoMouseWheel(KeysToShiftState((ushort)Message.WParam), (short)(Message.WParam >> 16), P) ? 1 : 0;
		}

		[MessageMethod(45067)] public virtual void CMVisibleChanged(ref TMessage Message) { Invalidate(); }
		[MessageMethod(45069)] public virtual void CMColorChanged(ref TMessage Message) { Invalidate(); }
		[MessageMethod(45070)] public virtual void CMFontChanged(ref TMessage Message) { Invalidate(); }
		[MessageMethod(45072)] public virtual void CMCtl3DChanged(ref TMessage Message) { Invalidate(); }
		[MessageMethod(45074)] public virtual void CMTextChanged(ref TMessage Message) { Invalidate(); }
		[MessageMethod(45116)] public virtual void CMBiDiModeChanged(ref TMessage Message) { Invalidate(); }

		public TNotifyEvent get_OnClick() { return FOnClick; }
		public void set_OnClick(TNotifyEvent Value) { FOnClick = Value; }
		public event TNotifyEvent OnClick { add { FOnClick = value; } remove { if (FOnClick == value) FOnClick = null; } }
		public TNotifyEvent get_OnDblClick() { return FOnDblClick; }
		public void set_OnDblClick(TNotifyEvent Value) { FOnDblClick = Value; }
		public event TNotifyEvent OnDblClick { add { FOnDblClick = value; } remove { if (FOnDblClick == value) FOnDblClick = null; } }
		public TNotifyEvent get_OnResize() { return FOnResize; }
		public void set_OnResize(TNotifyEvent Value) { FOnResize = Value; }
		public event TNotifyEvent OnResize { add { FOnResize = value; } remove { if (FOnResize == value) FOnResize = null; } }
		public TCanResizeEvent get_OnCanResize() { return FOnCanResize; }
		public void set_OnCanResize(TCanResizeEvent Value) { FOnCanResize = Value; }
		public event TCanResizeEvent OnCanResize { add { FOnCanResize = value; } remove { if (FOnCanResize == value) FOnCanResize = null; } }
		public TDragDropEvent get_OnDragDrop() { return FOnDragDrop; }
		public void set_OnDragDrop(TDragDropEvent Value) { FOnDragDrop = Value; }
		public event TDragDropEvent OnDragDrop { add { FOnDragDrop = value; } remove { if (FOnDragDrop == value) FOnDragDrop = null; } }
		public TDragOverEvent get_OnDragOver() { return FOnDragOver; }
		public void set_OnDragOver(TDragOverEvent Value) { FOnDragOver = Value; }
		public event TDragOverEvent OnDragOver { add { FOnDragOver = value; } remove { if (FOnDragOver == value) FOnDragOver = null; } }
		public TMouseActivateEvent get_OnMouseActivate() { return FOnMouseActivate; }
		public void set_OnMouseActivate(TMouseActivateEvent Value) { FOnMouseActivate = Value; }
		public event TMouseActivateEvent OnMouseActivate { add { FOnMouseActivate = value; } remove { if (FOnMouseActivate == value) FOnMouseActivate = null; } }
		public TMouseEvent get_OnMouseDown() { return FOnMouseDown; }
		public void set_OnMouseDown(TMouseEvent Value) { FOnMouseDown = Value; }
		public event TMouseEvent OnMouseDown { add { FOnMouseDown = value; } remove { if (FOnMouseDown == value) FOnMouseDown = null; } }
		public TMouseEvent get_OnMouseUp() { return FOnMouseUp; }
		public void set_OnMouseUp(TMouseEvent Value) { FOnMouseUp = Value; }
		public event TMouseEvent OnMouseUp { add { FOnMouseUp = value; } remove { if (FOnMouseUp == value) FOnMouseUp = null; } }
		public TMouseMoveEvent get_OnMouseMove() { return FOnMouseMove; }
		public void set_OnMouseMove(TMouseMoveEvent Value) { FOnMouseMove = Value; }
		public event TMouseMoveEvent OnMouseMove { add { FOnMouseMove = value; } remove { if (FOnMouseMove == value) FOnMouseMove = null; } }
		public void set_OnMouseWheel(TMouseWheelEvent Value) { FOnMouseWheel = Value; }

		public class MetaTControl : TClass
		{
			public static MetaTControl Instance = new MetaTControl();
			public MetaTControl() { FInstanceTypeHandle = typeof(TControl).TypeHandle; }
			public virtual object Create(Component AOwner) { return CreateInstance(AOwner); }
			public virtual object CreateInstance(Component AOwner) { return new TControl(AOwner); }
		}
	}

	/// <summary>A control with a window of its own: the host makes it when the handle is needed.</summary>
	public partial class TWinControl : TControl, IWinControl
	{
		[ThreadStatic] private static TWinControl CreationControl;
		private static readonly TFNWndProc FInitWndProc = InitWndProc;
		protected internal uint FHandle;
		protected internal TPoint FDesignSize;
		internal uint FParentWindow;
		internal bool FShowing, FDockSite, FUseDockManager;
		internal int FAlignLevel;
		internal IntPtr FObjectInstance;
		internal TFNWndProc FDefWndProc;
		internal TBrush FBrush = new TBrush();
		internal TTabOrder FTabOrder = TTabOrder.MinValue;
		internal readonly List<TControl> FControls = new List<TControl>();
		internal TKeyEvent FOnKeyDown, FOnKeyUp;
		internal TKeyPressEvent FOnKeyPress;
		internal TAlignInsertBeforeEvent FOnAlignInsertBefore;
		internal TAlignPositionEvent FOnAlignPosition;
		internal TPadding FPadding;

		public TWinControl(Component AOwner) : base(AOwner) { }

		public override void Dispose()
		{
			if (Disposed_) return;
			Destroying();
			if (FHandle != 0) DestroyWindowHandle();
			while (FControls.Count > 0) FControls[FControls.Count - 1].Parent = null;
			base.Dispose();
		}

		/// <summary>The window's first message arrives here: the control takes the handle and its own window procedure.</summary>
		private static int InitWndProc(uint hWnd, uint Msg, int WParam, int LParam)
		{
			TWinControl Control = CreationControl;
			CreationControl = null;
			Control.FHandle = hWnd;
			Units.Controls.FWindows[hWnd] = Control;
			Control.FObjectInstance = Units.WinUtils.MakeObjectInstance(Control.MainWndProc);
			Windows.SetWindowLong(hWnd, -4, Control.FObjectInstance);
			return Forms.CallWindowProc(Control.FObjectInstance, hWnd, Msg, WParam, LParam);
		}

		/// <summary>The window procedure: WindowProc, with an escaping exception handed to the application.</summary>
		public void MainWndProc(ref TMessage Message)
		{
			try
			{
				FWindowProc(ref Message);
			}
			catch (Exception E)
			{
				Borland.Delphi.Units.System.RaiseObj = E;
				Forms.Application.HandleException(this);
				Borland.Delphi.Units.System.RaiseObj = null;
			}
		}

		protected internal virtual void CreateParams(ref TCreateParams Params)
		{
			Params.Style = 0x40000000 | 0x02000000 | 0x04000000;
			Params.X = FLeft;
			Params.Y = FTop;
			Params.Width = FWidth;
			Params.Height = FHeight;
			Params.WindowClass.style = 8;
			if (FParent != null) Params.WndParent = FParent.Handle;
			else if (FParentWindow != 0) Params.WndParent = FParentWindow;
			else Params.Style &= ~0x40000000u;
			Params.WndProc = Forms.DefWindowProc;
		}

		void IWinControl.CreateParams(ref TCreateParams Params) { CreateParams(ref Params); }

		protected internal virtual void CreateWnd()
		{
			TCreateParams Params = default(TCreateParams);
			CreateParams(ref Params);
			FDefWndProc = Params.WndProc;
			tagWNDCLASS WindowClass = default(tagWNDCLASS);
			WindowClass.lpfnWndProc = FInitWndProc;
			WindowClass.lpszClassName = GetType().Name;
			Windows.RegisterClass(ref WindowClass);
			CreationControl = this;
			Windows.CreateWindowEx(Params.ExStyle, WindowClass.lpszClassName, FText, Params.Style, Params.X, Params.Y, Params.Width, Params.Height, Params.WndParent, 0, Units.WinUtils.HInstance(), IntPtr.Zero);
			UpdateBounds();
		}

		protected internal void CreateHandle()
		{
			if (FHandle != 0) return;
			CreateWnd();
			Realign();
			foreach (TControl C in FControls.ToArray())
				if (C is TWinControl) ((TWinControl)C).UpdateControlState();
		}

		public void HandleNeeded()
		{
			if (FHandle != 0) return;
			if (FParent != null) FParent.HandleNeeded();
			CreateHandle();
		}

		protected internal virtual void DestroyHandle()
		{
			if (FHandle == 0) return;
			foreach (TControl C in FControls.ToArray())
				if (C is TWinControl) ((TWinControl)C).DestroyHandle();
			DestroyWindowHandle();
		}

		protected internal virtual void DestroyWindowHandle()
		{
			ControlState |= TControlState.csDestroyingHandle;
			try
			{
				Windows.DestroyWindow(FHandle);
			}
			finally
			{
				ControlState &= ~TControlState.csDestroyingHandle;
			}
			Units.Controls.FWindows.Remove(FHandle);
			FShowing = false;
			FHandle = 0;
		}

		protected internal void RecreateWnd()
		{
			if (FHandle == 0) return;
			UpdateRecreatingFlag(true);
			try
			{
				DestroyHandle();
				UpdateControlState();
			}
			finally
			{
				UpdateRecreatingFlag(false);
			}
		}

		protected internal void UpdateRecreatingFlag(bool Recreating)
		{
			ControlState = Recreating ? ControlState | TControlState.csRecreating : ControlState & ~TControlState.csRecreating;
			foreach (TControl C in FControls)
				if (C is TWinControl) ((TWinControl)C).UpdateRecreatingFlag(Recreating);
		}

		/// <summary>Shows or hides the window when the control and all its parents are visible.</summary>
		protected internal void UpdateControlState()
		{
			TWinControl Control = this;
			while (Control.FParent != null)
			{
				Control = Control.FParent;
				if (!Control.FShowing) return;
			}
			if (Control is TCustomForm || Control.FParentWindow != 0) UpdateShowing();
		}

		internal void UpdateShowing()
		{
			bool ShowControl = FVisible && (ControlState & TControlState.csReadingState) == 0;
			if (ShowControl)
			{
				HandleNeeded();
				foreach (TControl C in FControls.ToArray())
					if (C is TWinControl) ((TWinControl)C).UpdateShowing();
			}
			if (FHandle != 0 && FShowing != ShowControl)
			{
				FShowing = ShowControl;
				Perform(Messages.CM_SHOWINGCHANGED, ShowControl ? 1 : 0, 0);
			}
		}

		[MessageMethod(45081)] public virtual void CMShowingChanged(ref TMessage Message) { Windows.ShowWindow(FHandle, FShowing ? 5 : 0); }
		[MessageMethod(45067)] public new virtual void CMVisibleChanged(ref TMessage Message) { UpdateControlState(); }

		/// <summary>Takes the window's position and size as the control's bounds.</summary>
		internal void UpdateBounds()
		{
			TRect R;
			Windows.GetWindowRect(FHandle, out R);
			if (FParent != null)
			{
				R.TopLeft = FParent.ScreenToClient(R.TopLeft);
				R.BottomRight = FParent.ScreenToClient(R.BottomRight);
			}
			FLeft = R.Left;
			FTop = R.Top;
			FWidth = R.Right - R.Left;
			FHeight = R.Bottom - R.Top;
		}

		public override void SetBounds(int ALeft, int ATop, int AWidth, int AHeight)
		{
			if (ALeft == FLeft && ATop == FTop && AWidth == FWidth && AHeight == FHeight) return;
			if (FHandle == 0) { base.SetBounds(ALeft, ATop, AWidth, AHeight); return; }
			Windows.SetWindowPos(FHandle, 0, ALeft, ATop, AWidth, AHeight, 0x14);
			UpdateBounds();
		}

		public override TPoint ClientOrigin
		{
			get
			{
				TPoint P = default(TPoint);
				if (FHandle != 0) Windows.ClientToScreen(FHandle, ref P);
				else P = base.ClientOrigin;
				return P;
			}
		}

		protected internal override TRect GetClientRect()
		{
			if (FHandle == 0) return base.GetClientRect();
			TRect R;
			Windows.GetClientRect(FHandle, out R);
			return R;
		}

		public uint Handle { get { HandleNeeded(); return FHandle; } }
		public uint WindowHandle { get { return FHandle; } }
		public bool HandleAllocated() { return FHandle != 0; }
		public uint ParentWindow { get { return FParentWindow; } }
		public bool Showing { get { return FShowing; } }
		public TBrush Brush { get { return FBrush; } }
		public TTabOrder TabOrder { get { return FTabOrder; } }
		public bool DockSite { get { return FDockSite; } }
		public bool UseDockManager { get { return FUseDockManager; } }
		public int ControlCount { get { return FControls.Count; } }
		public TControl get_Controls(int Index) { return FControls[Index]; }

		internal void InsertControl(TControl AControl) { FControls.Add(AControl); AControl.FParent = this; if (AControl is TWinControl && FShowing) ((TWinControl)AControl).UpdateControlState(); Realign(); }
		internal void RemoveControl(TControl AControl) { if (AControl is TWinControl) ((TWinControl)AControl).DestroyHandle(); FControls.Remove(AControl); AControl.FParent = null; Realign(); }

		public bool ContainsControl(TControl Control)
		{
			while (Control != null && Control != this) Control = Control.FParent;
			return Control != null;
		}

		public override void Invalidate() { if (FHandle != 0) Windows.InvalidateRect(FHandle, IntPtr.Zero, true); }
		public virtual bool CanFocus() { for (TWinControl C = this; C != null; C = C.FParent) if (!C.FVisible || !C.FEnabled) return false; return true; }
		public virtual void SetFocus() { Windows.SetFocus(Handle); }
		protected internal virtual void FocusChanged(TWinControl NewFocusControl) { foreach (TControl C in FControls) if (C is TWinControl) ((TWinControl)C).FocusChanged(NewFocusControl); }
		void IWinControl.FocusChanged(TWinControl NewFocusControl) { FocusChanged(NewFocusControl); }
		public virtual bool PreProcessMessage(ref tagMSG Msg) { return false; }
		protected internal void AddBiDiModeExStyle(ref uint ExStyle) { if (UseRightToLeftAlignment()) ExStyle |= 0x1000; }
		public void PaintTo(uint DC, int X, int Y) { Windows.OffsetViewportOrg(DC, X, Y); PaintWindow(DC); Windows.OffsetViewportOrg(DC, -X, -Y); }
		protected internal void ScaleControls(int M, int D) { foreach (TControl C in FControls) C.ChangeScale(M, D); }
		protected internal override void ChangeScale(int M, int D) { ScaleControls(M, D); base.ChangeScale(M, D); }
		public void DisableAlign() { FAlignLevel++; }
		public void EnableAlign() { if (--FAlignLevel == 0) Realign(); }
		internal void Realign() { if (FAlignLevel == 0 && FHandle != 0 && (TComponentHelper.get_ComponentState(this) & TComponentState.csDestroying) == 0) { TRect R = ClientRect; AlignControls(null, ref R); } }

		/// <summary>Scrolls the client area: the children (and their windows) move by the distance.</summary>
		public void ScrollBy(int DeltaX, int DeltaY)
		{
			foreach (TControl C in FControls.ToArray()) C.SetBounds(C.FLeft + DeltaX, C.FTop + DeltaY, C.FWidth, C.FHeight);
			Invalidate();
		}

		/// <summary>The space kept inside the client area around the aligned children (made on first use); a change realigns them.</summary>
		public TPadding Padding { get { if (FPadding == null) { FPadding = new TPadding(this); FPadding.FOnChange = Sender => Realign(); } return FPadding; } }

		/// <summary>The area the aligned children fill: the client area less the padding.</summary>
		protected internal virtual void AdjustClientRect(ref TRect Rect)
		{
			if (FPadding == null) return;
			Rect.Left += (int)FPadding.Left;
			Rect.Top += (int)FPadding.Top;
			Rect.Right -= (int)FPadding.Right;
			Rect.Bottom -= (int)FPadding.Bottom;
		}

		/// <summary>
		/// Does nothing here, unlike VCL, which mirrors the children's positions across the client
		/// area.
		/// </summary>
		protected internal virtual void DoFlipChildren() { }
		protected internal virtual void SetChildOrder(Component Child, int Order) { TControl C = Child as TControl; if (C != null && FControls.Remove(C)) FControls.Insert(Math.Min(Order, FControls.Count), C); }
		public virtual void GetChildren(TGetChildProc Proc, Component Root) { foreach (TControl C in FControls) if (TComponentHelper.get_Owner(C) == Root) Proc(C); }

		/// <summary>Lays out the children with an alignment: top, bottom, left and right ones take the edges in turn, client ones the rest.</summary>
		protected internal virtual void AlignControls(TControl AControl, ref TRect ARect)
		{
			// AControl is ignored, and children with the same alignment are laid out in their list
			// order. In VCL they are placed by their current positions. The alNone and alCustom
			// alignments, anchors and margins get no layout here.
			AdjustClientRect(ref ARect);
			foreach (TAlign A in new[] { TAlign.alTop, TAlign.alBottom, TAlign.alLeft, TAlign.alRight, TAlign.alClient })
				foreach (TControl C in FControls.ToArray())
				{
					if (C.FAlign != A || !C.FVisible) continue;
					int W = C.FWidth, H = C.FHeight;
					switch (A)
					{
						case TAlign.alTop: C.SetBounds(ARect.Left, ARect.Top, ARect.Right - ARect.Left, H); ARect.Top += H; break;
						case TAlign.alBottom: C.SetBounds(ARect.Left, ARect.Bottom - H, ARect.Right - ARect.Left, H); ARect.Bottom -= H; break;
						case TAlign.alLeft: C.SetBounds(ARect.Left, ARect.Top, W, ARect.Bottom - ARect.Top); ARect.Left += W; break;
						case TAlign.alRight: C.SetBounds(ARect.Right - W, ARect.Top, W, ARect.Bottom - ARect.Top); ARect.Right -= W; break;
						default: C.SetBounds(ARect.Left, ARect.Top, ARect.Right - ARect.Left, ARect.Bottom - ARect.Top); break;
					}
				}
		}

		/// <summary>The next (or previous) child in tab order from CurControl that can take the focus.</summary>
		public TWinControl FindNextControl(TWinControl CurControl, bool GoForward, bool CheckTabStop, bool CheckParent)
		{
			// Goes by the children's list order and ignores CheckTabStop. In VCL the walk follows
			// TabOrder and, when CheckTabStop is set, skips controls whose TabStop is false.
			List<TWinControl> List = new List<TWinControl>();
			foreach (TControl C in FControls) if (C is TWinControl) List.Add((TWinControl)C);
			if (List.Count == 0) return null;
			int I = List.IndexOf(CurControl);
			for (int N = 0; N < List.Count; N++)
			{
				I = GoForward ? (I + 1) % List.Count : (I <= 0 ? List.Count : I) - 1;
				TWinControl Result = List[I];
				if (Result != CurControl && Result.CanFocus() && (!CheckParent || Result.FParent == this)) return Result;
			}
			return null;
		}

		protected internal void SelectNext(TWinControl CurControl, bool GoForward, bool CheckTabStop)
		{
			TWinControl Next = FindNextControl(CurControl, GoForward, CheckTabStop, false);
			if (Next != null) Next.SetFocus();
		}

		void IWinControl.SelectNext(TWinControl CurControl, bool GoForward, bool CheckTabStop) { SelectNext(CurControl, GoForward, CheckTabStop); }

		/// <summary>Passes the message to the window's default procedure.</summary>
		public override void DefaultHandler(ref object Message)
		{
			TMessage M = Messages.UnwrapMessage(Message);
			if (FHandle != 0) M.Result = (FDefWndProc ?? Forms.DefWindowProc)(FHandle, M.Msg, M.WParam, M.LParam);
		}

		protected internal void PaintHandler(ref TWMPaint Message)
		{
			uint DC = Message.DC;
			tagPAINTSTRUCT PS = default(tagPAINTSTRUCT);
			if (DC == 0) DC = Windows.BeginPaint(Handle, out PS);
			try
			{
				PaintWindow(DC);
			}
			finally
			{
				if (Message.DC == 0) Windows.EndPaint(FHandle, ref PS);
			}
		}

		protected internal virtual void PaintWindow(uint DC)
		{
			TMessage M = new TMessage(Messages.WM_PAINT, (int)DC, 0);
			Default(M);
		}

		protected internal virtual void KeyDown(ref ushort Key, TShiftState Shift) { if (FOnKeyDown != null) FOnKeyDown(this, ref Key, Shift); }
		protected internal virtual void KeyUp(ref ushort Key, TShiftState Shift) { if (FOnKeyUp != null) FOnKeyUp(this, ref Key, Shift); }
		protected internal virtual void KeyPress(ref char Key) { if (FOnKeyPress != null) FOnKeyPress(this, ref Key); }

		internal static TShiftState KeyDataToShiftState(int KeyData)
		{
			TShiftState Result = 0;
			if (Windows.GetKeyState(Windows.VK_SHIFT) < 0) Result |= TShiftState.ssShift;
			if (Windows.GetKeyState(Windows.VK_CONTROL) < 0) Result |= TShiftState.ssCtrl;
			if ((KeyData & 0x20000000) != 0) Result |= TShiftState.ssAlt;
			return Result;
		}

		/// <summary>OnKeyDown (OnKeyUp) with the key, the parent form's first with KeyPreview; true when a handler swallowed it (set it to 0).</summary>
		protected internal bool DoKey(TWMKey Message, bool Down)
		{
			TCustomForm Form = Forms.GetParentForm(this, true);
			if (Form != null && Form != this && Form.KeyPreview && Form.DoKey(Message, Down)) return true;
			ushort Key = Message.CharCode;
			if (Down) KeyDown(ref Key, KeyDataToShiftState(Message.KeyData)); else KeyUp(ref Key, KeyDataToShiftState(Message.KeyData));
			Message.CharCode = Key;
			return Key == 0;
		}

		protected internal bool DoKeyPress(TWMKey Message)
		{
			TCustomForm Form = Forms.GetParentForm(this, true);
			if (Form != null && Form != this && Form.KeyPreview && Form.DoKeyPress(Message)) return true;
			char Key = (char)Message.CharCode;
			KeyPress(ref Key);
			Message.CharCode = Key;
			return Key == '\0';
		}

		[MessageMethod(0x100)] public virtual void WMKeyDown(ref TWMKey Message) { if (!DoKey(Message, true)) Default(Message); }
		[MessageMethod(0x104)] public virtual void WMSysKeyDown(ref TWMKey Message) { if (!DoKey(Message, true)) Default(Message); }
		[MessageMethod(0x101)] public virtual void WMKeyUp(ref TWMKey Message) { if (!DoKey(Message, false)) Default(Message); }
		[MessageMethod(0x105)] public virtual void WMSysKeyUp(ref TWMKey Message) { if (!DoKey(Message, false)) Default(Message); }
		[MessageMethod(0x102)] public virtual void WMChar(ref TWMKey Message) { if (!DoKeyPress(Message)) Default(Message); }
		[MessageMethod(15)] public virtual void WMPaint(ref TWMPaint Message) { PaintHandler(ref Message); }
		[MessageMethod(3)] public virtual void WMMove(ref TMessage Message) { UpdateBounds(); }

		/// <summary>The window took the focus: its form makes it the focused control (and itself the active form).</summary>
		[MessageMethod(7)]
		public virtual void WMSetFocus(ref TMessage Message)
		{
			Default(Message);
			TCustomForm Form = Forms.GetParentForm(this, true);
			if (Form != null) Form.SetFocusedControl(this);
		}

		[MessageMethod(5)]
		public virtual void WMSize(ref TWMSize Message)
		{
			UpdateBounds();
			Realign();
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) Resize();
		}

		[MessageMethod(133)] public virtual void WMNCPaint(ref TWMNCPaint Message) { Default(Message); }
		[MessageMethod(20)] public virtual void WMEraseBkgnd(ref TWMEraseBkgnd Message) { Default(Message); }
		[MessageMethod(132)] public virtual void WMNCHitTest(ref TWMPosition Message) { Default(Message); }
		[MessageMethod(161)] public virtual void WMNCLButtonDown(ref TWMNCHitMessage Message) { Default(Message); }
		[MessageMethod(2)] public virtual void WMDestroy(ref TWMNoParams Message) { Default(Message); }
		[MessageMethod(273)] public virtual void WMCommand(ref TWMCommand Message) { Default(Message); }
		[MessageMethod(274)] public virtual void WMSysCommand(ref TWMSysCommand Message) { Default(Message); }
		[MessageMethod(26)] public virtual void WMWinIniChange(ref TMessage Message) { Default(Message); }
		[MessageMethod(70)] public virtual void WMWindowPosChanging(ref TWMWindowPosMsg Message) { Default(Message); }
		[MessageMethod(131)] public virtual void WMNCCalcSize(ref TWMNCCalcSize Message) { Default(Message); }
		[MessageMethod(276)] public virtual void WMHScroll(ref TWMScroll Message) { Default(Message); }
		[MessageMethod(277)] public virtual void WMVScroll(ref TWMScroll Message) { Default(Message); }

		/// <summary>A key before it is dispatched (IsKeyMsg): short cuts of the form and of the application, then
		/// dialog keys (Tab, arrows, Enter, Escape) for the form; Result 1 when one of them took it.</summary>
		[MessageMethod(0xBD00)]
		public virtual void CNKeyDown(ref TWMKey Message)
		{
			TCustomForm Form = Forms.GetParentForm(this, true);
			ushort Key = Message.CharCode;
			Message.Result = 1;
			if (Form != null && Form.IsShortCut(ref Message)) return;
			if (Units.Controls.SendAppMessage(45078, Key, Message.KeyData) != 0) return;
			// Dialog keys go straight to the form. VCL first offers the key as CM_CHILDKEY, then
			// asks the focused control whether it wants the key (CM_WANTSPECIALKEY,
			// WM_GETDLGCODE), and only then sends CM_DIALOGKEY.
			if ((Key == 9 || Key == 13 || Key == 27 || (Key >= 37 && Key <= 40)) && Form != null && Form.Perform(45061, Key, Message.KeyData) != 0) return;
			Message.Result = 0;
		}

		[MessageMethod(0xBD04)] public virtual void CNSysKeyDown(ref TWMKey Message) { CNKeyDown(ref Message); }

		/// <summary>Offers a dialog key (Tab, arrows, Enter, Escape) to the children until one takes it.</summary>
		[MessageMethod(45061)]
		public virtual void CMDialogKey(ref TWMKey Message)
		{
			foreach (TControl C in FControls.ToArray())
				if ((Message.Result = C.Perform(Message.Msg, Message.WParam, Message.LParam)) != 0) return;
		}

		public TKeyEvent get_OnKeyDown() { return FOnKeyDown; }
		public void set_OnKeyDown(TKeyEvent Value) { FOnKeyDown = Value; }
		public event TKeyEvent OnKeyDown { add { FOnKeyDown = value; } remove { if (FOnKeyDown == value) FOnKeyDown = null; } }
		public TKeyEvent get_OnKeyUp() { return FOnKeyUp; }
		public void set_OnKeyUp(TKeyEvent Value) { FOnKeyUp = Value; }
		public event TKeyEvent OnKeyUp { add { FOnKeyUp = value; } remove { if (FOnKeyUp == value) FOnKeyUp = null; } }
		public TKeyPressEvent get_OnKeyPress() { return FOnKeyPress; }
		public void set_OnKeyPress(TKeyPressEvent Value) { FOnKeyPress = Value; }
		public event TKeyPressEvent OnKeyPress { add { FOnKeyPress = value; } remove { if (FOnKeyPress == value) FOnKeyPress = null; } }
		public TAlignInsertBeforeEvent get_OnAlignInsertBefore() { return FOnAlignInsertBefore; }
		public void set_OnAlignInsertBefore(TAlignInsertBeforeEvent Value) { FOnAlignInsertBefore = Value; }
		public event TAlignInsertBeforeEvent OnAlignInsertBefore { add { FOnAlignInsertBefore = value; } remove { if (FOnAlignInsertBefore == value) FOnAlignInsertBefore = null; } }
		public TAlignPositionEvent get_OnAlignPosition() { return FOnAlignPosition; }
		public void set_OnAlignPosition(TAlignPositionEvent Value) { FOnAlignPosition = Value; }
		public event TAlignPositionEvent OnAlignPosition { add { FOnAlignPosition = value; } remove { if (FOnAlignPosition == value) FOnAlignPosition = null; } }

		public class TWinControlClass : MetaTControl
		{
			public static new TWinControlClass Instance = new TWinControlClass();
			public TWinControlClass() { FInstanceTypeHandle = typeof(TWinControl).TypeHandle; FClassParent = MetaTControl.Instance; }
			public override object CreateInstance(Component AOwner) { return new TWinControl(AOwner); }
		}
	}

	/// <summary>A canvas on a control: its handle is the device context the control paints on.</summary>
	public partial class TControlCanvas : TCanvas
	{
		public TControl Control;
	}

	public partial class TSizeConstraints
	{
		private readonly TControl FControl;
		public TConstraintSize MaxHeight, MaxWidth, MinHeight, MinWidth;
		public TSizeConstraints(TControl Control) { FControl = Control; }

		internal void Scale(int M, int D)
		{
			MaxHeight = (TConstraintSize)Windows.MulDiv((int)MaxHeight, M, D);
			MaxWidth = (TConstraintSize)Windows.MulDiv((int)MaxWidth, M, D);
			MinHeight = (TConstraintSize)Windows.MulDiv((int)MinHeight, M, D);
			MinWidth = (TConstraintSize)Windows.MulDiv((int)MinWidth, M, D);
		}
	}

	/// <summary>The space kept around a control; its class's InitDefaults gives the starting sizes, a change calls OnChange.</summary>
	public partial class TMargins
	{
		private readonly TControl FControl;
		private TMarginSize FLeft, FTop, FRight, FBottom;
		internal TNotifyEvent FOnChange;
		public TMargins(TControl Control) { FControl = Control; ((TMarginsClass)TObjectHelper.ClassType(this)).InitDefaults(this); }
		public TMarginSize Left { get { return FLeft; } set { FLeft = value; Change(); } }
		public TMarginSize Top { get { return FTop; } set { FTop = value; Change(); } }
		public TMarginSize Right { get { return FRight; } set { FRight = value; Change(); } }
		public TMarginSize Bottom { get { return FBottom; } set { FBottom = value; Change(); } }
		private void Change() { if (FOnChange != null) FOnChange(this); }

		public class TMarginsClass : TClass
		{
			public static TMarginsClass Instance = new TMarginsClass();
			public TMarginsClass() { FInstanceTypeHandle = typeof(TMargins).TypeHandle; }
			protected internal virtual void InitDefaults(TMargins Margins) { Margins.Left = Margins.Top = Margins.Right = Margins.Bottom = (TMarginSize)3; }
			public virtual object CreateInstance(TControl Control) { return new TMargins(Control); }
		}
	}

	public partial struct TCreateParams
	{
		public uint Style, ExStyle, WndParent;
		public int X, Y, Width, Height;
		public TFNWndProc WndProc;
		public TWndClassInfo WindowClass;
	}

	public partial class TDragObject { }
	public partial class TDragDockObject : TDragObject { }
	public partial class TDockZone { }
	public partial struct TAlignInfo { }

	/// <summary>The elements of the set TControlState, by ordinal.</summary>
	public enum TControlStateFlag : byte { csLButtonDown, csClicked, csPalette, csReadingState, csAlignmentNeeded, csFocusing, csCreating, csPaintCopy, csCustomPaint, csDestroyingHandle, csDocking, csDesignerHide, csPanning, csRecreating, csAligning };

	/// <summary>The elements of the set TControlStyle, by ordinal.</summary>
	public enum TControlStyleFlag : byte { csAcceptsControls, csCaptureMouse, csDesignInteractive, csClickEvents, csFramed, csSetCaption, csOpaque, csDoubleClicks, csFixedWidth, csFixedHeight, csNoDesignVisible, csReplicatable, csNoStdEvents, csDisplayDragImage, csReflector, csActionClient, csMenuEvents, csNeedsBorderPaint, csParentBackground, csPannable, csAlignWithMargins };

	/// <summary>The elements of the set TScalingFlags, by ordinal.</summary>
	public enum TScalingFlag : byte { sfLeft, sfTop, sfWidth, sfHeight, sfFont, sfDesignSize };

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TCaptionAttribute : Attribute { }

	public enum TModalResult : int { MinValue = int.MinValue, MaxValue = int.MaxValue }

	public partial class TMouse
	{
		internal int FWheelScrollLines = 3;
		/// <summary>Rereads a changed system setting: the wheel's lines per notch.</summary>
		public void SettingChanged(int Setting) { if (Setting == 0x68) FWheelScrollLines = System.Windows.Forms.SystemInformation.MouseWheelScrollLines; }
	}

	public partial class THintWindow : TWinControl
	{
		internal readonly TControlCanvas FCanvas = new TControlCanvas();
		internal object FHintData;
		public THintWindow(Component AOwner) : base(AOwner) { FCanvas.Control = this; FVisible = false; FColor = TColor.clInfoBk; }
		public TCanvas Canvas { get { return FCanvas; } }

		public virtual TRect CalcHintRect(int MaxWidth, string AHint, object AData)
		{
			FCanvas.RequiredState(TCanvasState.csHandleValid);
			return Units.Types.Rect(0, 0, Math.Min(MaxWidth, FCanvas.TextWidth(AHint) + 6), FCanvas.TextHeight(AHint) + 4);
		}

		public virtual void ActivateHintData(TRect Rect, string AHint, object AData)
		{
			FHintData = AData;
			Caption = AHint;
			SetBounds(Rect.Left, Rect.Top, Rect.Right - Rect.Left, Rect.Bottom - Rect.Top);
			Visible = true;
			UpdateShowing();
		}

		/// <summary>Whether a message should take the hint away: keys, clicks and leaving the application.</summary>
		public virtual bool IsHintMsg(ref tagMSG Msg)
		{
			uint M = Msg.message;
			return (M >= 0x100 && M <= 0x108) || (M >= 0x201 && M <= 0x209 && M != 0x200) || M == 0x1C || M == 0x1F;
		}

		public class MetaTHintWindow : TWinControlClass
		{
			public static new MetaTHintWindow Instance = new MetaTHintWindow();
			public MetaTHintWindow() { FInstanceTypeHandle = typeof(THintWindow).TypeHandle; FClassParent = TWinControlClass.Instance; }
			public override object CreateInstance(Component AOwner) { return new THintWindow(AOwner); }
		}
	}

	public partial struct THintInfo
	{
		public TControl HintControl;
		public THintWindow.MetaTHintWindow HintWindowClass;
		public TPoint HintPos, CursorPos;
		public int HintMaxWidth, ReshowTimeout, HideTimeout;
		public TColor HintColor;
		public TRect CursorRect;
		public string HintStr;
		public object HintData;
	}

	public partial class TCustomImageList : Component
	{
		internal readonly List<TIcon> FIcons = new List<TIcon>();
		public TCustomImageList(Component AOwner) { TComponentHelper.Create(this, AOwner); }
		public int Count { get { return FIcons.Count; } }
		public void GetIcon(int Index, TIcon Image) { Image.Assign(FIcons[Index]); }
	}

	public partial class TImageList : TCustomImageList
	{
		public TImageList(Component AOwner) : base(AOwner) { }
	}

	/// <summary>A window that is not a control, known by its handle.</summary>
	public partial class THwndWrapper
	{
		public IntPtr FObjInstance;
		public uint Handle { get; set; }
		public THwndWrapper(uint AHandle) { Handle = AHandle; }
	}
}

namespace Borland.Vcl.Units
{
	public static partial class Controls
	{
		internal static readonly Dictionary<uint, TWinControl> FWindows = new Dictionary<uint, TWinControl>();
		public static readonly TMouse Mouse = new TMouse();

		public static bool NewStyleControls { get { return true; } }

		public static TWinControl FindControl(uint Handle)
		{
			TWinControl Result;
			return FWindows.TryGetValue(Handle, out Result) ? Result : null;
		}

		public static bool IsVCLControl(uint Handle) { return FindControl(Handle) != null; }

		/// <summary>The control whose window is under the screen point Pos.</summary>
		public static TControl FindDragTarget(TPoint Pos, bool AllowDisabled)
		{
			// Gives only the control whose window is exactly the one under the point. VCL's
			// FindDragTarget also climbs to the nearest control window above a foreign window, and
			// goes down to the child control at that point, windowless ones included.
			TWinControl Result = FindControl(Windows.WindowFromPoint(Pos));
			return Result != null && (AllowDisabled || Result.Enabled) ? Result : null;
		}

		public static string GetShortHint(string Hint) { int I = (Hint ?? "").IndexOf('|'); return I < 0 ? Hint ?? "" : Hint.Substring(0, I); }
		public static string GetLongHint(string Hint) { int I = (Hint ?? "").IndexOf('|'); return I < 0 ? Hint ?? "" : Hint.Substring(I + 1); }
		public static void MoveWindowOrg(uint DC, int DX, int DY) { Windows.OffsetViewportOrg(DC, DX, DY); }
		public static int SendAppMessage(uint Msg, int WParam, int LParam) { return Forms.Application.Handle != 0 ? Forms.SendMessage(Forms.Application.Handle, Msg, WParam, LParam) : 0; }
	}
}
