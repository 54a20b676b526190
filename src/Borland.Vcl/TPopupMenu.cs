/*
 * Implements a context menu that is shown on request at a screen point and tracked through
 * TrackPopupMenu. The constructor registers the menu in the shared PopupList and Dispose removes
 * it; PopupList's window is passed to TrackPopupMenu as the owner window. Popup drives the
 * sequence: it records the point, takes bidirectional mode from the control found there, fires
 * OnPopup, rebuilds the item handle, then combines alignment, button and animation flags. Most
 * other members pass straight through to TMenu or to the root item collection FItems.
 */
namespace Borland.Vcl {
  using System.Drawing;
  using System;
  using Borland.Delphi;
  using System.Windows.Forms;
  using System.ComponentModel;
  using System.Drawing.Design;
  
    [Borland.Delphi.TUnitName("Borland.Vcl.Menus")]
  public class TPopupMenu : TMenu {
    
    /// <summary>
    /// Screen point of the latest Popup call, or (-1,-1) before the first one; the BiDi helpers use
    /// it to find the control under the menu.
    /// </summary>
    internal TPoint FPopupPoint;
    
    internal TPopupAlignment FAlignment;
    
    internal bool FAutoPopup;
    
    internal System.ComponentModel.Component FPopupComponent;
    
    internal TTrackButton FTrackButton;
    
    internal TMenuAnimation FMenuAnimation;
    
    internal TNotifyEvent FOnPopup;
    
    [System.ComponentModel.BrowsableAttribute(true)]
    [System.ComponentModel.DefaultValueAttribute(0)]
    public THelpContext HelpContext {
      get {
        return this.GetHelpContext();
      }
      set {
        this.SetHelpContext(value);
      }
    }
    
    /// <summary>
    /// The menu's help context lives on the root item collection, not on the menu object itself.
    /// </summary>
    internal THelpContext GetHelpContext() {
      return this.FItems.HelpContext;
    }
    
    internal void SetHelpContext(THelpContext Value) {
      this.FItems.HelpContext = Value;
    }
    
    [System.ComponentModel.BrowsableAttribute(false)]
    public System.ComponentModel.Component PopupComponent {
      get {
        return this.FPopupComponent;
      }
      set {
        this.FPopupComponent = value;
      }
    }
    
    [System.ComponentModel.BrowsableAttribute(false)]
    public TPoint PopupPoint {
      get {
        return this.FPopupPoint;
      }
    }
    
    [System.ComponentModel.BrowsableAttribute(true)]
    [System.ComponentModel.DefaultValueAttribute((short)0)]
    public TPopupAlignment Alignment {
      get {
        return this.FAlignment;
      }
      set {
        this.FAlignment = value;
      }
    }
    
    [System.ComponentModel.DefaultValueAttribute((short)0)]
    [System.ComponentModel.BrowsableAttribute(true)]
    public new TMenuAutoFlag AutoHotkeys {
      get {
        return base.AutoHotkeys;
      }
      [param: System.Runtime.InteropServices.In]
      set {
        base.AutoHotkeys = value;
      }
    }
    
    [System.ComponentModel.DefaultValueAttribute((short)0)]
    [System.ComponentModel.BrowsableAttribute(true)]
    public new TMenuAutoFlag AutoLineReduction {
      get {
        return base.AutoLineReduction;
      }
      [param: System.Runtime.InteropServices.In]
      set {
        base.AutoLineReduction = value;
      }
    }
    
    [System.ComponentModel.BrowsableAttribute(true)]
    [System.ComponentModel.DefaultValueAttribute((short)(-1))]
    public bool AutoPopup {
      get {
        return this.FAutoPopup;
      }
      set {
        this.FAutoPopup = value;
      }
    }
    
    [System.ComponentModel.DefaultValueAttribute(false)]
    [System.ComponentModel.BrowsableAttribute(true)]
    public new TBiDiMode BiDiMode {
      get {
        return base.BiDiMode;
      }
      set {
        base.BiDiMode = value;
      }
    }
    
    public new bool stored_BiDiMode() {
      return base.stored_BiDiMode();
    }
    
    [System.ComponentModel.BrowsableAttribute(true)]
    public new TCustomImageList Images {
      get {
        return base.Images;
      }
      set {
        base.Images = value;
      }
    }
    
    [System.ComponentModel.BrowsableAttribute(true)]
    [System.ComponentModel.DefaultValueAttribute((short)0)]
    public TMenuAnimation MenuAnimation {
      get {
        return this.FMenuAnimation;
      }
      set {
        this.FMenuAnimation = value;
      }
    }
    
    [System.ComponentModel.DefaultValueAttribute((short)0)]
    [System.ComponentModel.BrowsableAttribute(true)]
    public new bool OwnerDraw {
      get {
        return base.OwnerDraw;
      }
      set {
        base.OwnerDraw = value;
      }
    }
    
    [System.ComponentModel.DefaultValueAttribute((short)(-1))]
    [System.ComponentModel.BrowsableAttribute(true)]
    public new bool ParentBiDiMode {
      get {
        return base.ParentBiDiMode;
      }
      set {
        base.ParentBiDiMode = value;
      }
    }
    
    [System.ComponentModel.DefaultValueAttribute((short)0)]
    [System.ComponentModel.BrowsableAttribute(true)]
    public TTrackButton TrackButton {
      get {
        return this.FTrackButton;
      }
      set {
        this.FTrackButton = value;
      }
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public new TMenuChangeEvent get_OnChange() {
      return base.get_OnChange();
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public new void set_OnChange(TMenuChangeEvent Value) {
      base.set_OnChange(Value);
    }
    
    public new event TMenuChangeEvent OnChange {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add {
        base.OnChange += value;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove {
        base.OnChange -= value;
      }
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public TNotifyEvent get_OnPopup() {
      return this.FOnPopup;
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void set_OnPopup(TNotifyEvent Value) {
      this.FOnPopup = Value;
    }
    
    /// <summary>
    /// Holds only one handler. Add replaces any handler already set. Remove clears the field only
    /// when given the stored delegate, so removing some other handler leaves the current one in
    /// place.
    /// </summary>
    public event TNotifyEvent OnPopup {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add {
        this.set_OnPopup(value);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove {
        if (((object)this.get_OnPopup() == (object)value)) {
          this.set_OnPopup(null);
        }
      }
    }
    
    static TPopupMenu() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Menus).TypeHandle);
    }
    
    public TPopupMenu(System.ComponentModel.Component AOwner) : 
            base(AOwner) {
      // (-1,-1) marks that no popup point has been recorded yet.
      this.FPopupPoint.X = -1;
      this.FPopupPoint.Y = -1;
      // Routing the root item's click to DoPopup makes that click fire OnPopup, just as Popup
      // does.
      this.FItems.set_OnClick(new TNotifyEvent(this.DoPopup));
      this.FWindowHandle = Borland.Vcl.Units.Forms.Application.Handle;
      this.FAutoPopup = true;
      Borland.Vcl.Units.Menus.PopupList.Add(this);
    }
    
    public override void Dispose() {
      // Disposed_ makes repeat calls do nothing. The menu leaves PopupList before base disposal,
      // so the shared list no longer refers to it once its resources are released.
      if (!Disposed_) {
        Borland.Vcl.Units.Menus.PopupList.Remove(this);
        base.Dispose();
        Disposed_ = true;
      }
    }
    
    internal void SetBiDiModeFromPopupControl() {
      // Acts only under a Middle East locale with ParentBiDiMode set. It copies the mode of the
      // control found at the popup point, or the application's mode when no control is found.
      // FParentBiDiMode is set back to true after each assignment, so the next popup again follows
      // the control under its point.
      if ((Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast && this.FParentBiDiMode)) {
        TControl Control = Borland.Vcl.Units.Menus.FindPopupControl(FPopupPoint);
        if (((object)Control != null)) {
          this.BiDiMode = Control.BiDiMode;
          this.FParentBiDiMode = true;
        }
        else {
          this.BiDiMode = Borland.Vcl.Units.Forms.Application.BiDiMode;
          this.FParentBiDiMode = true;
        }
      }
    }
    
    /// <summary>
    /// Returns false outside a Middle East locale. With ParentBiDiMode set, the answer comes from
    /// the control at the popup point or, if none is found, from the application. Otherwise it is
    /// true only when the menu's own mode is bdRightToLeft.
    /// </summary>
    protected internal bool UseRightToLeftAlignment() {
      bool Result = false;
      if (Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast) {
        if (this.FParentBiDiMode) {
          TControl Control = Borland.Vcl.Units.Menus.FindPopupControl(FPopupPoint);
          if (((object)Control != null)) {
            Result = Control.UseRightToLeftAlignment();
          }
          else {
            Result = Borland.Vcl.Units.Forms.Application.UseRightToLeftAlignment();
          }
        }
        else {
          Result = (this.FBiDiMode == TBiDiMode.bdRightToLeft);
        }
      }
      return Result;
    }
    
    /// <summary>
    /// Called both by Popup and by the root items' click handler; it does nothing when no OnPopup
    /// handler is set.
    /// </summary>
    protected internal virtual void DoPopup(System.Object Sender) {
      if ((this.FOnPopup != null)) {
        this.FOnPopup(Sender);
      }
    }
    
    public virtual void Popup(int X, int Y) {
      // The point must be stored first, because the BiDi helpers below look up the control at
      // FPopupPoint.
      this.SetPopupPoint(Borland.Vcl.Units.Types.Point(X, Y));
      this.SetBiDiModeFromPopupControl();
      // OnPopup runs before the hotkey and line passes and before RebuildHandle. Items the handler
      // adds, removes or hides are therefore reflected in the handle that gets tracked.
      this.DoPopup(this);
      this.FItems.InternalRethinkHotkeys(false);
      this.FItems.InternalRethinkLines(false);
      this.FItems.RebuildHandle();
      this.AdjustBiDiBehavior();
      // The flag word ORs three parts. The first is a Flags table entry, using row 1 for
      // right-to-left alignment or row 0 otherwise and column FAlignment. The second is a Buttons
      // entry indexed by FTrackButton. The third is the animation value shifted left by ten bits.
      // For example, left-to-right with FAlignment at its first value reads Flags[0,0].
      int Flags = ((TrackPopupMenuConsts.Flags[this.UseRightToLeftAlignment() ? 1 : 0, (int)FAlignment]) 
                  | (TrackPopupMenuConsts.Buttons[(int)FTrackButton] | ((byte)(FMenuAnimation)) << 10));
      // The item handle is tracked at screen coordinates X,Y with PopupList's window as owner, so
      // that window receives the menu's command messages.
      Borland.Vcl.Units.Windows.TrackPopupMenu(FItems.Handle, ((uint)(Flags)), X, Y, 0, Borland.Vcl.Units.Menus.PopupList.Window, System.IntPtr.Zero);
    }
    
    protected internal void SetPopupPoint(TPoint APopupPoint) {
      this.FPopupPoint = APopupPoint;
    }
    

        [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
        public class MetaClass : TMenu.TMenuClass {
            
            public static new MetaClass Instance = null;
            
            public MetaClass() : 
                    base() {
                this.FInstanceTypeHandle = typeof(TPopupMenu).TypeHandle;
                this.FClassParent = TMenu.TMenuClass.Instance;
            }
            
            /// <summary>
            /// Creates the singleton first, then runs TPopupMenu's static constructor, which in
            /// turn runs the Menus unit's class constructor.
            /// </summary>
            static MetaClass() {
                Instance = new MetaClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TPopupMenu).TypeHandle);
            }
            
            /// <summary>
            /// Lets class-reference code build a popup menu for an owner without naming the
            /// concrete type.
            /// </summary>
            public override object CreateInstance(System.ComponentModel.Component AOwner) {
                return new TPopupMenu(AOwner);
            }
        }
    }
}
