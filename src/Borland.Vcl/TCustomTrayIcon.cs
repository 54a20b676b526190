/*
 * Shows and maintains an icon in the Windows notification area through Shell_NotifyIcon. A single
 * _NOTIFYICONDATA record, FData, is the shared state: every setter edits it first and then pushes
 * it to the shell through Refresh. The constructor allocates a hidden window whose WindowProc
 * receives the shell's CM_ICONTRAY callbacks and turns them into mouse, click, double-click and
 * popup-menu events. It also re-adds the icon when the RM_TaskbarCreated message arrives.
 * Animation steps IconIndex through an image list on a timer, and each step copies the next image
 * into FCurrentIcon. The remaining members forward component, persistence and object services to
 * TComponentHelper, TPersistentHelper and TObjectHelper.
 */
#pragma warning disable 109
namespace Borland.Vcl
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	using Borland.Vcl.Units;
	using Borland.Delphi;
	using Windows = Borland.Vcl.Units.Windows;
	using Messages = Borland.Vcl.Units.Messages;
	using Forms = Borland.Vcl.Units.Forms;
	using ShellAPI = Borland.Vcl.Units.ShellAPI;

	[TUnitName("Borland.Vcl.ExtCtrls")]
	[RootDesignerSerializerAttribute("", "", false)]
	public class TCustomTrayIcon : Component, IDisposable, IStdInternalAccess, IPersistentInternalAccess
	{
		/// <summary>
		/// The constructor stores this as uCallbackMessage, so the shell sends it to the hidden
		/// window with the mouse or balloon notification code in LParam, and WindowProc switches on
		/// that code.
		/// </summary>
		private const int CM_ICONTRAY = 1025;
		/// <summary>
		/// Balloon notifications that arrive in LParam of CM_ICONTRAY; on either one WindowProc
		/// clears NIF_INFO, so later Refresh(1) calls stop carrying the balloon fields.
		/// </summary>
		private const int NIN_BALLOONHIDE = 1027;
		private const int NIN_BALLOONTIMEOUT = 1028;
		/// <summary>
		/// Bits for FData.uFlags that tell the shell which fields of the record are valid; the
		/// constructor sets NIF_MESSAGE and NIF_ICON once, while NIF_TIP and NIF_INFO are toggled
		/// at run time.
		/// </summary>
		private const uint NIF_MESSAGE = 1;
		private const uint NIF_ICON = 2;
		private const uint NIF_TIP = 4;
		private const uint NIF_INFO = 16;

		internal bool FAnimate;
		/// <summary>
		/// The one record handed by reference to every Shell_NotifyIcon call; any change to it
		/// reaches the shell only through the next Refresh.
		/// </summary>
		internal _NOTIFYICONDATA FData;
		/// <summary>
		/// Set on left-button down and consumed on left-button up, so OnClick fires only for a
		/// press that also started on the icon.
		/// </summary>
		internal bool FIsClicked;
		/// <summary>
		/// The image actually shown; Refresh() copies its handle into FData.hIcon. FIcon, by
		/// contrast, holds the icon assigned by the user, which SetDefaultIcon falls back to.
		/// </summary>
		internal TIcon FCurrentIcon;
		internal TIcon FIcon;
		internal TImageList FIconList;
		internal TPopupMenu FPopupMenu;
		/// <summary>
		/// Created with no owner and freed in Dispose; each tick calls DoOnAnimate.
		/// </summary>
		internal TTimer FTimer;
		internal string FHint;
		internal int FIconIndex;
		internal bool FVisible;
		internal TMouseMoveEvent FOnMouseMove;
		internal TNotifyEvent FOnClick;
		internal TNotifyEvent FOnDblClick;
		internal TMouseEvent FOnMouseDown;
		internal TMouseEvent FOnMouseUp;
		internal TNotifyEvent FOnAnimate;
		internal string FBalloonHint;
		internal string FBalloonTitle;
		internal TBalloonFlags FBalloonFlags;
		/// <summary>
		/// WindowProc compares every message it does not otherwise handle against this value and
		/// re-adds the icon on a match.
		/// </summary>
		internal static uint RM_TaskbarCreated;

		/// <summary>
		/// Metaclass for TCustomTrayIcon: Instance is built once in the static constructor, and
		/// Create makes a new tray icon for the given owner.
		/// </summary>
		[CLSCompliantAttribute(false)]
		[ComVisibleAttribute(false)]
		public class TCustomTrayIconClass : TClass
		{
			public static TCustomTrayIconClass Instance;
			
			public TCustomTrayIconClass() : base()
			{
				FInstanceTypeHandle = typeof(TCustomTrayIcon).TypeHandle;
			}
			
			static TCustomTrayIconClass()
			{
				Instance = new TCustomTrayIconClass();
				// Forcing the outer class's static constructor here means the ExtCtrls unit
				// initialisation has run before the metaclass is used.
				RuntimeHelpers.RunClassConstructor(typeof(TCustomTrayIcon).TypeHandle);
			}
			
			public virtual object Create(Component Owner)
			{
				return new TCustomTrayIcon(Owner);
			}
			
			protected internal virtual void UpdateRegistry(bool Register, string ClassID, string ProgID)
			{
				TComponentHelper.UpdateRegistry(this, Register, ClassID, ProgID);
			}
		}
		
		/// <summary>
		/// Guards Dispose so the shell removal and the frees run at most once.
		/// </summary>
		protected internal bool Disposed_;
		
		protected internal void SetHint(string Value)
		{
			// Case-sensitive comparison; an equal value skips the shell call. A null and an empty
			// string compare as different, so switching between them still refreshes.
			if (string.Compare(FHint, Value, false) != 0)
			{
				FHint = Value;
				FData.szTip = Hint;
				// NIF_TIP is set only for a non-empty hint. A null or empty hint clears the bit,
				// so the shell treats the tip field as invalid.
				if (((object) Hint != null ? Hint.Length : 0) > 0)
					#pragma warning disable 675
					FData.uFlags 
						|= NIF_TIP;
					#pragma warning restore 675
				else
					#pragma warning disable 675
					FData.uFlags 
						&= ~NIF_TIP;
					#pragma warning restore 675
				// Refresh() only sends a modify while Visible; a hidden icon just keeps the new
				// tip in FData until it is added.
				Refresh();
			}
		}
		
		/// <summary>
		/// The interval lives only in the timer, so changing it needs no shell call.
		/// </summary>
		protected internal uint GetAnimateInterval()
		{
			return FTimer.Interval;
		}

		protected internal void SetAnimateInterval(uint Value)
		{
			FTimer.Interval = Value;
		}
		
		protected internal void SetAnimate(bool Value)
		{
			if (FAnimate != Value)
			{
				// The flag is always stored. The timer is started only when the image list has
				// images and the icon is visible; otherwise SetVisible starts it later.
				FAnimate = Value;
				if ((TComponentHelper.get_ComponentState(this) & 
					TComponentState.csDesigning) == 0)
				{
					if ((FIconList != null) && (FIconList.Count > 0) && Visible)
						FTimer.Enabled = Value;
					// When animation stops, the frame showing at that moment is copied into FIcon,
					// so it stays as the static icon and SetDefaultIcon keeps it.
					if ((! FAnimate) && (! FCurrentIcon.Empty))
						FIcon.Assign(FCurrentIcon);
				}
			}
		}
		
		/// <summary>
		/// The text goes into FData and is sent as a modify, but the shell shows it only while
		/// NIF_INFO is set, which ShowBalloonHint does.
		/// </summary>
		protected internal void SetBalloonHint(string Value)
		{
			if (string.Compare(FBalloonHint, Value, false) != 0)
			{
				FBalloonHint = Value;
				FData.szInfo = FBalloonHint;
				Refresh(1);
			}
		}
		
		protected internal int GetBalloonTimeout()
		{
			// Stored as uint inside FData and cast back. A negative value wraps on the way in, so
			// -1 becomes 4294967295. The setter makes no shell call, so the value applies at the
			// next Refresh.
			return (int) FData.uTimeout;
		}
		
		protected internal void SetBalloonTimeout(int Value)
		{
			FData.uTimeout = (uint) Value;
		}
		
		/// <summary>
		/// Like SetBalloonHint, the title is sent at once but is displayed only together with
		/// NIF_INFO.
		/// </summary>
		protected internal void SetBalloonTitle(string Value)
		{
			if (string.Compare(FBalloonTitle, Value, false) != 0)
			{
				FBalloonTitle = Value;
				FData.szInfoTitle = FBalloonTitle;
				Refresh(1);
			}
		}
		
		protected internal virtual void SetVisible(bool Value)
		{
			if (FVisible != Value)
			{
				FVisible = Value;
				// Equivalent to "not animating, or animating with no frame loaded yet", so an
				// animation in progress keeps its current frame.
				if ((! FAnimate) || (FAnimate && FCurrentIcon.Empty))
					SetDefaultIcon();
				if ((TComponentHelper.get_ComponentState(this) & 
					TComponentState.csDesigning) == 0)
				{
					if (FVisible)
					{
						// Refresh(0) adds the icon to the notification area; a false result raises
						// EOutOfResources with the create-error resource string.
						if (! Refresh(0))
						{
							throw new EOutOfResources(Borland.Delphi.Units.System.LoadResString(typeof(Borland.Vcl.Units.Consts), 
								"Borland.Vcl.Consts:STrayIconCreateError"));
						}
					}
					else if (((TComponentHelper.get_ComponentState(
						this) & TComponentState.csLoading) 
						== 0) && (! Refresh(2)))
					{
						throw new EOutOfResources(Borland.Delphi.Units.System.LoadResString(typeof(Borland.Vcl.Units.Consts), 
							"Borland.Vcl.Consts:STrayIconRemoveError"));
					}
					// While animating, the timer follows visibility, so a hidden icon stops
					// cycling.
					if (FAnimate)
						FTimer.Enabled = Value;
				}
			}
		}

		protected internal virtual void SetIconIndex(int Value)
		{
			if (FIconIndex != Value)
			{
				FIconIndex = Value;
				if ((TComponentHelper.get_ComponentState(this) & 
					TComponentState.csDesigning) == 0)
				{
					// With an image list, the image at the new index is loaded into FCurrentIcon.
					// Without a list, only the index is stored and the displayed icon is
					// unchanged.
					if (FIconList != null)
						FIconList.GetIcon(FIconIndex, FCurrentIcon);
					Refresh();
				}
			}
		}
		
		/// <summary>
		/// Assigns into both the stored icon and the displayed icon, so the change shows
		/// immediately and also survives a later SetDefaultIcon.
		/// </summary>
		protected internal void SetIcon(TIcon Value)
		{
			FIcon.Assign(Value);
			FCurrentIcon.Assign(Value);
			Refresh();
		}
		
		protected internal void SetIconList(TImageList Value)
		{
			FIconList = Value;
			// Clearing the list reverts to the default icon. Setting a list does not change the
			// displayed image until the next IconIndex change or animation tick.
			if (FIconList == null)
				SetDefaultIcon();
		}
		
		protected internal virtual void WindowProc(ref TMessage Message)
		{
			TWMEndSession Ev;
			TShiftState Shift;
			TPoint P;
			
			switch (Message.Msg)
			{
				case Messages.WM_QUERYENDSESSION:
					// A result of 1 lets the session end; the icon is removed only once
					// WM_ENDSESSION confirms it.
					Message.Result = 1;
					break;
				case Messages.WM_ENDSESSION:
					Ev = new TWMEndSession(Message);
					// EndSession is non-zero only when the session really ends; the icon is
					// removed from the shell then.
					if (Ev.EndSession != 0)
						Refresh(2);
					break;
				case CM_ICONTRAY:
					switch (Message.LParam)
					{
						case Messages.WM_MOUSEMOVE:
							if (FOnMouseMove != null)
							{
								Shift = (TShiftState) GetShiftState();
								// The callback carries no coordinates, so the handlers get the
								// cursor's screen position at the moment this message is
								// processed.
								Borland.Vcl.Units.Windows.GetCursorPos(out P);
								FOnMouseMove(this, Shift, P.X, P.Y);
							}
							
							break;
						case Messages.WM_LBUTTONDOWN:
							if (FOnMouseDown != null)
							{
								Shift = ((TShiftState) GetShiftState()) | TShiftState.ssLeft;
								Borland.Vcl.Units.Windows.GetCursorPos(out P);
								FOnMouseDown(this, TMouseButton.mbLeft, Shift, P.X, P.Y);
							}
							
							// Set even without an OnMouseDown handler, so OnClick still fires on
							// the following button-up.
							FIsClicked = true;
							break;
						case Messages.WM_LBUTTONUP:
							Shift = ((TShiftState) GetShiftState()) | TShiftState.ssLeft;
							Borland.Vcl.Units.Windows.GetCursorPos(out P);
							// OnClick fires before OnMouseUp. The flag is reset only when an
							// OnClick handler exists.
							if (FIsClicked)
							{
								if (FOnClick != null)
								{
									FOnClick(this);
									FIsClicked = false;
								}
							}
							
							if (FOnMouseUp != null)
								FOnMouseUp(this, TMouseButton.mbLeft, Shift, P.X, P.Y);
							break;
						// All three double-click notifications map to the single OnDblClick, which
						// carries no button or position.
						case Messages.WM_LBUTTONDBLCLK:
						case Messages.WM_RBUTTONDBLCLK:
						case Messages.WM_MBUTTONDBLCLK:
							if (FOnDblClick != null)
								FOnDblClick(this);
							break;
						case Messages.WM_RBUTTONDOWN:
							if (FOnMouseDown != null)
							{
								Shift = ((TShiftState) GetShiftState()) | TShiftState.ssRight;
								Borland.Vcl.Units.Windows.GetCursorPos(out P);
								FOnMouseDown(this, TMouseButton.mbRight, Shift, P.X, P.Y);
							}
							
							break;
						case Messages.WM_RBUTTONUP:
							Shift = ((TShiftState) GetShiftState()) | TShiftState.ssRight;
							Borland.Vcl.Units.Windows.GetCursorPos(out P);
							if (FOnMouseUp != null)
								FOnMouseUp(this, TMouseButton.mbRight, Shift, P.X, P.Y);
							// The popup opens after OnMouseUp, at the cursor position read above.
							if (FPopupMenu != null)
							{
								// The application window is brought to the foreground, and pending
								// messages are processed, before the menu opens; the shell
								// requires this for a tray menu to close when the user clicks
								// elsewhere.
								Borland.Vcl.Units.Windows.SetForegroundWindow(Forms.Application.Handle);
								Forms.Application.ProcessMessages();
								// AutoPopup is switched off so no other popup handling opens the
								// menu a second time, and PopupComponent points at the owner, so
								// menu handlers see the owning component.
								FPopupMenu.AutoPopup = false;
								FPopupMenu.PopupComponent = TComponentHelper.get_Owner(this);
								FPopupMenu.Popup(P.X, P.Y);
							}
							
							break;
						case Messages.WM_MBUTTONDOWN:
							if (FOnMouseDown != null)
							{
								Shift = ((TShiftState) GetShiftState()) | TShiftState.ssMiddle;
								Borland.Vcl.Units.Windows.GetCursorPos(out P);
								FOnMouseDown(this, TMouseButton.mbMiddle, Shift, P.X, P.Y);
							}
							
							break;
						case Messages.WM_MBUTTONUP:
							if (FOnMouseUp != null)
							{
								Shift = ((TShiftState) GetShiftState()) | TShiftState.ssMiddle;
								Borland.Vcl.Units.Windows.GetCursorPos(out P);
								FOnMouseUp(this, TMouseButton.mbMiddle, Shift, P.X, P.Y);
							}
							
							break;
						case NIN_BALLOONHIDE:
						case NIN_BALLOONTIMEOUT:
							#pragma warning disable 675
							// The balloon has closed or timed out; dropping NIF_INFO stops later
							// modifies from showing it again.
							FData.uFlags 
								&= ~NIF_INFO;
							#pragma warning restore 675
							break;
					}
					
					break;
				default:
					// RM_TaskbarCreated is not a constant, so it cannot be a case label and is
					// tested here. A visible icon is re-added with Refresh(0); the result is
					// ignored.
					if (Message.Msg == RM_TaskbarCreated)
					{
						if (Visible)
							Refresh(0);
					}
					
					break;
			}
		}
		
		/// <summary>
		/// OnAnimate fires before the index advances. The index wraps: with three images, index 2
		/// goes to 0 and index 0 goes to 1. Without a list, the index is forced to 0.
		/// </summary>
		protected internal virtual void DoOnAnimate(object Sender)
		{
			if (FOnAnimate != null)
				FOnAnimate(this);
			if ((FIconList != null) && (FIconIndex < (FIconList.Count 
				- 1)))
				IconIndex = FIconIndex + 1;
			else
				IconIndex = 0;
			// The IconIndex setter has already loaded the new frame; this sends it to the shell
			// when visible.
			Refresh();
		}
		
		protected internal _NOTIFYICONDATA Data
		{
			get
			{
				return FData;
			}
		}
		
		/// <summary>
		/// Passes the command straight to Shell_NotifyIcon: the code uses 0 to add, 1 to modify and
		/// 2 to remove the icon. The non-zero BOOL result becomes true.
		/// </summary>
		protected internal bool Refresh(int Message)
		{
			return ShellAPI.Shell_NotifyIcon((uint) Message, ref FData) != 0;
		}
		
		public TCustomTrayIcon(Component Owner) : base()
		{
			TComponentHelper.Create(this, Owner);
			FAnimate = false;
			FBalloonFlags = TBalloonFlags.bfNone;
			// Set through the property, which writes FData.uTimeout directly.
			BalloonTimeout = 3000;
			FIcon = new TIcon();
			FCurrentIcon = new TIcon();
			FTimer = new TTimer((Component) null);
			FIconIndex = 0;
			FVisible = false;
			FIsClicked = false;
			FTimer.Enabled = false;
			// The timer stays disabled until SetAnimate or SetVisible turns it on while animating.
			FTimer.set_OnTimer(new TNotifyEvent(DoOnAnimate));
			FTimer.Interval = 1000;
			// At design time no window is allocated and FData stays unfilled, so the designer
			// never touches the shell.
			if ((TComponentHelper.get_ComponentState(this) & 
				TComponentState.csDesigning) == 0)
			{
				// The shell needs cbSize to know which layout of the record it receives.
				FData.cbSize = (uint) Marshal.SizeOf((object) FData);
				FData.Wnd = Borland.Vcl.Units.WinUtils.AllocateHWnd(new TWndMethod(WindowProc));
				// Using the window handle as uID ties the icon to this component's own window.
				FData.uID = FData.Wnd;
				FData.uTimeout = 3000;
				FData.hIcon = FCurrentIcon.Handle;
				// NIF_ICON and NIF_MESSAGE stay set for the object's lifetime, so every modify
				// resends the icon and the callback message.
				FData.uFlags = NIF_ICON | NIF_MESSAGE;
				FData.uCallbackMessage = CM_ICONTRAY;
				FData.szTip = Forms.Application.Title;
				if (((object) Forms.Application.Title != null ? Forms.Application.Title.Length 
					: 0) > 0)
					#pragma warning disable 675
					FData.uFlags 
						|= NIF_TIP;
					#pragma warning restore 675
				// FVisible is still false here, so this only copies the icon handle; the icon
				// first reaches the shell when Visible is set to true.
				Refresh();
			}
		}

		public virtual void Dispose()
		{
			if (! Disposed_)
			{
				if ((TComponentHelper.get_ComponentState(this) & 
					TComponentState.csDesigning) == 0)
				{
					// The icon is removed from the shell before its window is released, so the
					// shell does not keep a callback target that no longer exists.
					Refresh(2);
				}
				
				FCurrentIcon.Free();
				FIcon.Free();
				FTimer.Free();
				Borland.Vcl.Units.WinUtils.DeallocateHWnd(FData.Wnd);
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		/// <summary>
		/// At design time this does nothing. Otherwise it copies FCurrentIcon's handle into FData
		/// and sends a modify only while visible, so it is safe to call on a hidden icon.
		/// </summary>
		public void Refresh()
		{
			if ((TComponentHelper.get_ComponentState(this) & 
				TComponentState.csDesigning) == 0)
			{
				FData.hIcon = FCurrentIcon.Handle;
				if (Visible)
					Refresh(1);
			}
		}

		public void SetDefaultIcon()
		{
			// Prefers the icon assigned through Icon and falls back to the application's icon when
			// none is set.
			if (! FIcon.Empty)
				FCurrentIcon.Assign(FIcon);
			else
				FCurrentIcon.Assign(Forms.Application.Icon);
			Refresh();
		}
		
		/// <summary>
		/// BalloonHint and BalloonTitle must already be set, because this only adds NIF_INFO and
		/// the flags before the modify. The flag enum is cast to a byte for dwInfoFlags.
		/// </summary>
		public virtual void ShowBalloonHint()
		{
			#pragma warning disable 675
			FData.uFlags 
				|= NIF_INFO;
			#pragma warning restore 675
			FData.dwInfoFlags = (byte) FBalloonFlags;
			Refresh(1);
		}

		/// <summary>
		/// The public properties route writes through the setters so that FData and the shell stay
		/// in step. BalloonFlags and PopupMenu are stored directly and take effect at the next
		/// ShowBalloonHint or right-button release.
		/// </summary>
		[Browsable(false)]
		public bool Animate
		{
			get
			{
				return FAnimate;
			}
			set
			{
				SetAnimate(value);
			}
		}
		
		[Browsable(false)]
		public uint AnimateInterval
		{
			get
			{
				return GetAnimateInterval();
			}
			set
			{
				SetAnimateInterval(value);
			}
		}
		
		[Browsable(false)]
		public string Hint
		{
			get
			{
				return FHint;
			}
			set
			{
				SetHint(value);
			}
		}
		
		[Browsable(false)]
		public string BalloonHint
		{
			get
			{
				return FBalloonHint;
			}
			set
			{
				SetBalloonHint(value);
			}
		}
		
		[Browsable(false)]
		public string BalloonTitle
		{
			get
			{
				return FBalloonTitle;
			}
			set
			{
				SetBalloonTitle(value);
			}
		}
		
		[Browsable(false)]
		public int BalloonTimeout
		{
			get
			{
				return GetBalloonTimeout();
			}
			set
			{
				SetBalloonTimeout(value);
			}
		}
		
		[Browsable(false)]
		public TBalloonFlags BalloonFlags
		{
			get
			{
				return FBalloonFlags;
			}
			set
			{
				FBalloonFlags = value;
			}
		}
		
		[Browsable(false)]
		public TIcon Icon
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
		
		[Browsable(false)]
		public TImageList Icons
		{
			get
			{
				return FIconList;
			}
			set
			{
				SetIconList(value);
			}
		}
		
		[Browsable(false)]
		public int IconIndex
		{
			get
			{
				return FIconIndex;
			}
			set
			{
				SetIconIndex(value);
			}
		}
		
		[Browsable(false)]
		public TPopupMenu PopupMenu
		{
			get
			{
				return FPopupMenu;
			}
			set
			{
				FPopupMenu = value;
			}
		}
		
		[Browsable(false)]
		public bool Visible
		{
			get
			{
				return FVisible;
			}
			set
			{
				SetVisible(value);
			}
		}
		
		/// <summary>
		/// Each event holds a single handler: add replaces any earlier handler, and remove clears
		/// it only when the same delegate is passed. The accessors lock on the instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TNotifyEvent get_OnClick()
		{
			return FOnClick;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnClick(TNotifyEvent Value)
		{
			FOnClick = Value;
		}
		
		[Browsable(false)]
		public event TNotifyEvent OnClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnClick(value);
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((object) get_OnClick() == (object) value)
					set_OnClick(null);
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TNotifyEvent get_OnDblClick()
		{
			return FOnDblClick;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnDblClick(TNotifyEvent Value)
		{
			FOnDblClick = Value;
		}
		
		[Browsable(false)]
		public event TNotifyEvent OnDblClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnDblClick(value);
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((object) get_OnDblClick() == (object) value)
					set_OnDblClick(null);
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TMouseMoveEvent get_OnMouseMove()
		{
			return FOnMouseMove;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnMouseMove(TMouseMoveEvent Value)
		{
			FOnMouseMove = Value;
		}
		
		[Browsable(false)]
		public event TMouseMoveEvent OnMouseMove
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnMouseMove(value);
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((object) get_OnMouseMove() == (object) value)
					set_OnMouseMove(null);
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TMouseEvent get_OnMouseUp()
		{
			return FOnMouseUp;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnMouseUp(TMouseEvent Value)
		{
			FOnMouseUp = Value;
		}
		
		[Browsable(false)]
		public event TMouseEvent OnMouseUp
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnMouseUp(value);
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((object) get_OnMouseUp() == (object) value)
					set_OnMouseUp(null);
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TMouseEvent get_OnMouseDown()
		{
			return FOnMouseDown;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnMouseDown(TMouseEvent Value)
		{
			FOnMouseDown = Value;
		}
		
		[Browsable(false)]
		public event TMouseEvent OnMouseDown
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnMouseDown(value);
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((object) get_OnMouseDown() == (object) value)
					set_OnMouseDown(null);
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TNotifyEvent get_OnAnimate()
		{
			return FOnAnimate;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnAnimate(TNotifyEvent Value)
		{
			FOnAnimate = Value;
		}
		
		[Browsable(false)]
		public event TNotifyEvent OnAnimate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnAnimate(value);
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if ((object) get_OnAnimate() == (object) value)
					set_OnAnimate(null);
			}
		}
		
		/// <summary>
		/// Name, Tag and the members that follow forward to TComponentHelper.
		/// </summary>
		[return:TComponentName()]
		protected internal string GetName()
		{
			return TComponentHelper.GetName(this);
		}
		
		[SpecialName]
		[return:TComponentName()]
		public string get_Name()
		{
			return GetName();
		}
		
		protected internal virtual void SetName([TComponentName()] string NewName)
		{
			TComponentHelper.SetName(this, NewName);
		}
		
		/// <summary>
		/// The explicit interface members call the virtual methods, so an override in a subclass is
		/// also used when the helper reaches the component through the interface.
		/// </summary>
		void IStdInternalAccess.SetName(string NewName)
		{
			this.SetName(NewName);
		}
		
		[SpecialName]
		public void set_Name([TComponentName()] string NewName)
		{
			SetName(NewName);
		}
		
		public bool stored_Name()
		{
			return TComponentHelper.stored_Name(this);
		}

		[return:Variant()]
		protected internal object GetTag()
		{
			return TComponentHelper.GetTag(this);
		}
		
		[Variant()]
		[Browsable(true)]
		public object Tag
		{
			[return:Variant()]
			get
			{
				return GetTag();
			}
			
			[param:Variant()]
			set
			{
				SetTag(value);
			}
		}
		
		protected internal void SetTag([Variant()] object Value)
		{
			TComponentHelper.SetTag(this, Value);
		}
		
		protected internal void ChangeName([TComponentName()] string NewName)
		{
			TComponentHelper.ChangeName(this, NewName);
		}
		
		protected internal virtual void DefineProperties(TFiler Filer)
		{
			TComponentHelper.DefineProperties(this, Filer);
		}
		
		void IPersistentInternalAccess.DefineProperties(TFiler Filer)
		{
			this.DefineProperties(Filer);
		}
		
		protected internal virtual void GetChildren(TGetChildProc Proc, Component Root)
		{
			TComponentHelper.GetChildren(this, Proc, Root);
		}
		
		void IStdInternalAccess.GetChildren(TGetChildProc Proc, Component Root)
		{
			this.GetChildren(Proc, Root);
		}
		
		protected internal virtual Component GetChildOwner()
		{
			return TComponentHelper.GetChildOwner(this);
		}
		
		Component IStdInternalAccess.GetChildOwner()
		{
			return this.GetChildOwner();
		}
		
		protected internal virtual Component GetChildParent()
		{
			return TComponentHelper.GetChildParent(this);
		}
		
		Component IStdInternalAccess.GetChildParent()
		{
			return this.GetChildParent();
		}
		
		protected internal virtual MarshalByRefObject GetOwner()
		{
			return TComponentHelper.GetOwner(this);
		}
		
		MarshalByRefObject IPersistentInternalAccess.GetOwner()
		{
			return this.GetOwner();
		}
		
		protected internal TComponentSite GetSiteObject()
		{
			return TComponentHelper.GetSiteObject(this);
		}
		
		protected internal void HandleDisposed(object Sender, EventArgs Args)
		{
			TComponentHelper.HandleDisposed(this, Sender, Args);
		}
		
		protected internal virtual void Loaded()
		{
			TComponentHelper.Loaded(this);
		}
		
		void IStdInternalAccess.Loaded()
		{
			this.Loaded();
		}
		
		protected internal virtual void Notification(Component AComponent, TOperation Operation)
		{
			TComponentHelper.Notification(this, AComponent, Operation);
		}
		
		void IStdInternalAccess.Notification(Component AComponent, TOperation Operation)
		{
			this.Notification(AComponent, Operation);
		}
		
		protected internal virtual void PaletteCreated()
		{
			TComponentHelper.PaletteCreated(this);
		}
		
		void IStdInternalAccess.PaletteCreated()
		{
			this.PaletteCreated();
		}
		
		protected internal virtual void ReadState(TReader Reader)
		{
			TComponentHelper.ReadState(this, Reader);
		}
		
		void IStdInternalAccess.ReadState(TReader Reader)
		{
			this.ReadState(Reader);
		}

		protected internal void SetAncestor(bool Value)
		{
			TComponentHelper.SetAncestor(this, Value);
		}
		
		protected internal void SetDesigning(bool Value, [DefaultParameterValue(true)]bool SetChildren)
		{
			TComponentHelper.SetDesigning(this, Value, SetChildren);
		}
		
		protected internal void SetInline(bool Value)
		{
			TComponentHelper.SetInline(this, Value);
		}
		
		protected internal void SetDesignInstance(bool Value)
		{
			TComponentHelper.SetDesignInstance(this, Value);
		}
		
		protected internal virtual void SetChildOrder(Component Child, int Order)
		{
			TComponentHelper.SetChildOrder(this, Child, Order);
		}
		
		void IStdInternalAccess.SetChildOrder(Component Child, int Order)
		{
			this.SetChildOrder(Child, Order);
		}
		
		protected internal virtual void Updating()
		{
			TComponentHelper.Updating(this);
		}
		
		void IStdInternalAccess.Updating()
		{
			this.Updating();
		}
		
		protected internal virtual void Updated()
		{
			TComponentHelper.Updated(this);
		}
		
		void IStdInternalAccess.Updated()
		{
			this.Updated();
		}
		
		protected internal virtual void ValidateRename(Component AComponent, string CurName, string NewName)
		{
			TComponentHelper.ValidateRename(this, AComponent, CurName, NewName);
		}
		
		void IStdInternalAccess.ValidateRename(Component AComponent, string CurName, string NewName)
		{
			this.ValidateRename(AComponent, CurName, NewName);
		}
		
		protected internal virtual void ValidateContainer(Component AComponent)
		{
			TComponentHelper.ValidateContainer(this, AComponent);
		}
		
		void IStdInternalAccess.ValidateContainer(Component AComponent)
		{
			this.ValidateContainer(AComponent);
		}
		
		protected internal virtual void ValidateInsert(Component AComponent)
		{
			TComponentHelper.ValidateInsert(this, AComponent);
		}
		
		void IStdInternalAccess.ValidateInsert(Component AComponent)
		{
			this.ValidateInsert(AComponent);
		}
		
		protected internal virtual void WriteState(TWriter Writer)
		{
			TComponentHelper.WriteState(this, Writer);
		}
		
		void IStdInternalAccess.WriteState(TWriter Writer)
		{
			this.WriteState(Writer);
		}
		
		/// <summary>
		/// The public component API below forwards unchanged to TComponentHelper.
		/// </summary>
		public void DestroyComponents()
		{
			TComponentHelper.DestroyComponents(this);
		}
		
		public void Destroying()
		{
			TComponentHelper.Destroying(this);
		}
		
		public virtual bool ExecuteAction(TBasicAction Action)
		{
			return TComponentHelper.ExecuteAction(this, Action);
		}
		
		public Component FindComponent(string AName)
		{
			return TComponentHelper.FindComponent(this, AName);
		}
		
		public void FreeNotification(Component AComponent)
		{
			TComponentHelper.FreeNotification(this, AComponent);
		}
		
		public void RemoveFreeNotification(Component AComponent)
		{
			TComponentHelper.RemoveFreeNotification(this, AComponent);
		}
		
		public TComponentEnumerator GetEnumerator()
		{
			return TComponentHelper.GetEnumerator(this);
		}
		
		public virtual Component GetParentComponent()
		{
			return TComponentHelper.GetParentComponent(this);
		}
		
		public virtual string GetNamePath()
		{
			return TComponentHelper.GetNamePath(this);
		}
		
		public virtual bool HasParent()
		{
			return TComponentHelper.HasParent(this);
		}
		
		public void InsertComponent(Component AComponent)
		{
			TComponentHelper.InsertComponent(this, AComponent);
		}
		
		public void RemoveComponent(Component AComponent)
		{
			TComponentHelper.RemoveComponent(this, AComponent);
		}
		
		public virtual void SetParentComponent(Component Value)
		{
			TComponentHelper.SetParentComponent(this, Value);
		}
		
		public void SetSubComponent(bool IsSubComponent)
		{
			TComponentHelper.SetSubComponent(this, IsSubComponent);
		}
		
		public virtual bool UpdateAction(TBasicAction Action)
		{
			return TComponentHelper.UpdateAction(this, Action);
		}
		
		public bool IsImplementorOf([IInterface] Object I)
		{
			return TComponentHelper.IsImplementorOf(this, I);
		}
		
		public bool ReferenceInterface([IInterface] Object I, TOperation Operation)
		{
			return TComponentHelper.ReferenceInterface(this, I, Operation);
		}
		
		/// <summary>
		/// Static helpers that act on any component passed in, not on this instance.
		/// </summary>
		public static void ChangeComponentName(Component Instance, string NewName)
		{
			TComponentHelper.ChangeComponentName(Instance, NewName);
		}
		
		public static void SetComponentParent(Component Instance, Component Parent)
		{
			TComponentHelper.SetComponentParent(Instance, Parent);
		}

		/// <summary>
		/// The persistence members forward to TPersistentHelper, with AssignTo exposed through
		/// IPersistentInternalAccess.
		/// </summary>
		protected internal virtual void AssignTo(MarshalByRefObject Dest)
		{
			TPersistentHelper.AssignTo(this, Dest);
		}
		
		void IPersistentInternalAccess.AssignTo(MarshalByRefObject Dest)
		{
			this.AssignTo(Dest);
		}
		
		public virtual void Assign(MarshalByRefObject Source)
		{
			TPersistentHelper.Assign(this, Source);
		}
		
		public virtual IDesignerNotify GetRootDesigner()
		{
			return TPersistentHelper.GetRootDesigner(this);
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		[return:TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		
		/// <summary>
		/// Class functions take the metaclass as Self in place of an instance, so they can be
		/// called with TCustomTrayIconClass.Instance.
		/// </summary>
		[TMethod(MethodKind.mkClassFunction)]
		public static string ClassName(TCustomTrayIconClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		
		[TMethod(MethodKind.mkClassFunction)]
		public static bool ClassNameIs(TCustomTrayIconClass Self, string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		
		[TMethod(MethodKind.mkClassFunction)]
		[return:TAliasType(typeof(TClass))]
		public static TClass ClassParent(TCustomTrayIconClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		
		[TMethod(MethodKind.mkClassFunction)]
		public static Type ClassInfo(TCustomTrayIconClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		
		[TMethod(MethodKind.mkClassFunction)]
		public static bool InheritsFrom(TCustomTrayIconClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		
		[TMethod(MethodKind.mkClassFunction)]
		public static MemberInfo MethodAddress(TCustomTrayIconClass Self, string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		
		[TMethod(MethodKind.mkClassFunction)]
		public static string MethodName(TCustomTrayIconClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		
		public object FieldAddress(string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		static TCustomTrayIcon()
		{
			// Runs the ExtCtrls unit's class constructor before any tray icon is created.
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.ExtCtrls).TypeHandle);
		}
		
		private static TShiftState GetShiftState()
		{
			TShiftState result = (TShiftState) 0;
			// GetKeyState returns a negative value while the key is down. With Shift and Ctrl
			// held, the result is ssShift | ssCtrl; VK_MENU maps to ssAlt. The state is read when
			// the callback is processed, not when the click happened.
			if (Borland.Vcl.Units.Windows.GetKeyState(Borland.Vcl.Units.Windows.VK_SHIFT) < 
				0)
				result |= TShiftState.ssShift;
			if (Borland.Vcl.Units.Windows.GetKeyState(Borland.Vcl.Units.Windows.VK_CONTROL) < 
				0)
				result |= TShiftState.ssCtrl;
			if (Borland.Vcl.Units.Windows.GetKeyState(Borland.Vcl.Units.Windows.VK_MENU) < 
				0)
				result |= TShiftState.ssAlt;
			return result;
		}
	}
}
