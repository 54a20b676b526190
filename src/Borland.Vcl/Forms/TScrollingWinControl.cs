using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Vcl.Design.DesignIntf;
using Borland.Vcl.Design.DesignEditors;
using System.Runtime.CompilerServices;
using Borland.Vcl.Units;
using Borland.Delphi.Design;
using Borland.Delphi;

namespace Borland.Vcl {
[Borland.Delphi.TUnitName("Borland.Vcl.Forms")]
public class TScrollingWinControl : TWinControl {
    internal TControlScrollBar FHorzScrollBar;
    internal TControlScrollBar FVertScrollBar;
    internal bool FAutoScroll;
    internal int FAutoRangeCount;
    internal bool FUpdatingScrollBars;
    /// <summary>
    /// Recomputes the ranges of both bars, horizontal first and then vertical, but only while
    /// FAutoRangeCount is zero or below. DisableAutoRange and WMSize raise that count to hold
    /// recalculation back.
    /// </summary>
    internal void CalcAutoRange() {
      if (FAutoRangeCount <= 0) {
        HorzScrollBar.CalcAutoRange();
        VertScrollBar.CalcAutoRange();
      }
    }
    /// <summary>
    /// M and D form a scale ratio: with M=120, D=96 and a range of 400, MulDiv gives
    /// 400*120/96=500. While loading, the FScaled flags are left unchanged, so only bars already
    /// marked get their range scaled. Ranges are scaled only when AutoScroll is off, because auto
    /// ranges are recomputed from the children anyway.
    /// </summary>
    internal void ScaleScrollBars(int M, int D) {
      if (M != D) {
        if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) {
          HorzScrollBar.FScaled = true;
          VertScrollBar.FScaled = true;
        }
        HorzScrollBar.Position = 0;
        VertScrollBar.Position = 0;
        if (!FAutoScroll) {
          if (HorzScrollBar.FScaled) {
            HorzScrollBar.Range = Windows.MulDiv(HorzScrollBar.Range, M, D);
          }
          if (VertScrollBar.FScaled) {
            VertScrollBar.Range = Windows.MulDiv(VertScrollBar.Range, M, D);
          }
        }
      }
      // The flags are cleared even when M equals D, so a mark set before this call applies to one
      // scaling pass only.
      HorzScrollBar.FScaled = false;
      VertScrollBar.FScaled = false;
    }
    /// <summary>
    /// Turning on recomputes the ranges, still subject to the suspension count. Turning off zeroes
    /// both ranges. Setting the current value does nothing.
    /// </summary>
    internal void SetAutoScroll(bool Value) {
      if (FAutoScroll != Value) {
        FAutoScroll = Value;
        if (Value) {
          CalcAutoRange();
        } else {
          HorzScrollBar.Range = 0;
          VertScrollBar.Range = 0;
        }
      }
    }
    /// <summary>
    /// Copies the settings into the existing bar object rather than replacing it, so the bar
    /// created in the constructor stays owned by this control.
    /// </summary>
    internal void SetHorzScrollBar(TControlScrollBar Value) {
      FHorzScrollBar.Assign(Value);
    }
    internal void SetVertScrollBar(TControlScrollBar Value) {
      FVertScrollBar.Assign(Value);
    }
    /// <summary>
    /// Does nothing without a window handle or while an update is already running. The bar that
    /// needs to be visible is updated last: vertical if it needs showing, else horizontal if it
    /// does, else vertical first and horizontal last. The finally block resets the guard even if an
    /// Update call throws.
    /// </summary>
    internal void UpdateScrollBars() {
      if (!(FUpdatingScrollBars) && HandleAllocated()) {
        try {
          FUpdatingScrollBars = true;
          if (FVertScrollBar.NeedsScrollBarVisible()) {
            FHorzScrollBar.Update(false, true);
            FVertScrollBar.Update(true, false);
          } else if (FHorzScrollBar.NeedsScrollBarVisible()) {
            FVertScrollBar.Update(false, true);
            FHorzScrollBar.Update(true, false);
          } else {
            FVertScrollBar.Update(false, false);
            FHorzScrollBar.Update(true, false);
          }
        }
 finally {
          FUpdatingScrollBars = false;
        }
      }
    }
    [MessageMethod(Messages.WM_SIZE)]
    public virtual void WMSize(ref TWMSize Message) {
      // Raising the count holds back CalcAutoRange while the base handler and Resizing run, so
      // realignment caused by the resize does not recompute ranges partway through. It is lowered
      // in finally.
      FAutoRangeCount++;
      TWindowState State;
      try {
        base.WMSize(ref Message);
        // Any size type not listed below is reported as wsNormal.
        State = TWindowState.wsNormal;
        switch (Message.SizeType) {
          case Windows.SIZENORMAL:
            State = TWindowState.wsNormal;
            break;
          case Windows.SIZEICONIC:
            State = TWindowState.wsMinimized;
            break;
          case Windows.SIZEFULLSCREEN:
            State = TWindowState.wsMaximized;
            break;
        }
        Resizing(State);
      }
 finally {
        FAutoRangeCount--;
      }
      // The previous guard value is restored instead of being set to false. A resize that arrives
      // while UpdateScrollBars is running therefore leaves that call's guard in place. Any
      // UpdateScrollBars reached during this recalculation returns at once.
      bool Updating = FUpdatingScrollBars;
      FUpdatingScrollBars = true;
      try {
        CalcAutoRange();
      }
 finally {
        FUpdatingScrollBars = Updating;
      }
      // The bars are refreshed once, afterwards, and only if at least one of them is visible.
      if (FHorzScrollBar.Visible || FVertScrollBar.Visible) {
        UpdateScrollBars();
      }
    }
    [MessageMethod(276)]
    public virtual void WMHScroll(ref TWMScroll Message) {
      // Only messages whose ScrollBar handle is zero go to the visible horizontal bar. Messages
      // from child scroll bar controls, or arriving while the bar is hidden, go to the base
      // handler.
      if (Message.ScrollBar == 0 && FHorzScrollBar.Visible) {
        FHorzScrollBar.ScrollMessage(ref Message);
      } else {
        base.WMHScroll(ref Message);
      }
    }
    [MessageMethod(277)]
    public virtual void WMVScroll(ref TWMScroll Message) {
      if (Message.ScrollBar == 0 && FVertScrollBar.Visible) {
        FVertScrollBar.ScrollMessage(ref Message);
      } else {
        base.WMVScroll(ref Message);
      }
    }
    [MessageMethod(0xB03C)]
    public virtual void CMBiDiModeChanged(ref TMessage Message) {
      // For controls other than TScrollBox, WParam is forced to 1 for the base call. The finally
      // block restores the caller's value even if the base call throws.
      int Save = Message.WParam;
      try {
        if (!(this is TScrollBox)) {
          Message.WParam = 1;
        }
        base.CMBiDiModeChanged(ref Message);
      }
 finally {
        Message.WParam = Save;
      }
      if (HandleAllocated()) {
        HorzScrollBar.ChangeBiDiPosition();
        UpdateScrollBars();
      }
    }
    /// <summary>
    /// Shifts the client origin by the negated scroll positions and makes it at least as large as
    /// the visible area. With Range 1000, ClientWidth 300 and Position 200, the rect starts at -200
    /// and is 1000 wide.
    /// </summary>
    protected internal override void AdjustClientRect(ref TRect Rect) {
      int HorzRange = System.Math.Max(HorzScrollBar.Range, ClientWidth);
      int VertRange = System.Math.Max(ClientHeight, VertScrollBar.Range);
      Rect = Types.Bounds(-HorzScrollBar.Position, -VertScrollBar.Position, HorzRange, VertRange);
      base.AdjustClientRect(ref Rect);
    }
    protected internal override void AlignControls(TControl AControl, ref TRect ARect) {
      // Ranges are recalculated before the children are aligned.
      CalcAutoRange();
      base.AlignControls(AControl, ref ARect);
    }
    protected internal virtual bool AutoScrollEnabled() {
      // Auto scrolling is off when AutoSize is set, or when this is a dock site that uses a dock
      // manager.
      return (!AutoSize && !(DockSite && UseDockManager));
    }
    protected internal virtual void AutoScrollInView(TControl AControl) {
      // Skipped when the control is null, or when either the control or this control is still
      // loading.
      if (AControl != null && (TComponentHelper.get_ComponentState(AControl) & TComponentState.csLoading) == 0 && (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) {
        ScrollInView(AControl);
      }
    }
    protected internal override void ChangeScale(int M, int D) {
      // The scroll bars are scaled before the base class scales the children.
      ScaleScrollBars(M, D);
      base.ChangeScale(M, D);
    }
    protected internal unsafe override void CreateParams(ref TCreateParams Params) {
      base.CreateParams(ref Params);
      fixed (TWndClassInfo* WindowClassPtr = &Params.WindowClass) {
        // clear CS_HREDRAW and CS_VREDRAW
        WindowClassPtr->style = WindowClassPtr->style & ~3u;
      }
    }
    protected internal override void CreateWnd() {
      base.CreateWnd();
      // Needed here because UpdateScrollBars does nothing until a handle exists.
      UpdateScrollBars();
    }
    protected internal override void DoFlipChildren() {
      int I;
      TControl Control;
      TList List = new TList();
      try {
        int W = ClientWidth;
        bool Flipped = false;
        // When the content is wider than the client area and the bar is shown, children are
        // mirrored across the full range. The position is reset to 0 so each Left is measured from
        // the content origin.
        if (HorzScrollBar.IsScrollBarVisible() && W < HorzScrollBar.Range) {
          W = HorzScrollBar.Range;
          Flipped = true;
          HorzScrollBar.Position = 0;
        }
        for (I = 0; I <= ControlCount - 1; I++) {
          Control = get_Controls(I);
          List.Add(get_Controls(I));
          // Mirrors each child inside width W. With W=500, Left=50 and Width=100, the new Left is
          // 350.
          Control.Left = W - Control.Width - Control.Left;
        }
        // Each child gets the message only after every child has been moved.
        for (I = 0; I <= List.Count - 1; I++) {
          (List[I] as TControl).Perform(0xB03E, 0, 0);
        }
        if (Flipped) {
          HorzScrollBar.ChangeBiDiPosition();
        }
      }
 finally {
        List.Free();
      }
    }
    protected internal bool AutoScroll {
      get {
        return FAutoScroll;
      }
      set {
        SetAutoScroll(value);
      }
    }
    protected internal virtual void Resizing(TWindowState State) {
    }
    /// <summary>
    /// Both scroll bars are created and owned here. Auto scrolling starts off.
    /// </summary>
    public TScrollingWinControl(Component AOwner) : base(AOwner) {
      ControlStyle |= TControlStyle.csNeedsBorderPaint;
      FHorzScrollBar = new TControlScrollBar(this, TScrollBarKind.sbHorizontal);
      FVertScrollBar = new TControlScrollBar(this, TScrollBarKind.sbVertical);
      FAutoScroll = false;
    }
    public override void Dispose() {
      // The Disposed_ check keeps the bars from being freed twice.
      if (!Disposed_) {
        FHorzScrollBar.Free();
        FVertScrollBar.Free();
        base.Dispose();
        Disposed_ = true;
      }
    }
    public void DisableAutoRange() {
      FAutoRangeCount++;
    }
    /// <summary>
    /// Extra calls while the count is already zero are ignored. Ranges are recomputed only when the
    /// last suspension is released and a bar is visible.
    /// </summary>
    public void EnableAutoRange() {
      if (FAutoRangeCount > 0) {
        FAutoRangeCount--;
        if (FAutoRangeCount == 0) {
          if (FHorzScrollBar.Visible || FVertScrollBar.Visible) {
            CalcAutoRange();
          }
        }
      }
    }
    /// <summary>
    /// Expands the control's client rect by each bar's Margin and converts it to this control's
    /// client coordinates by way of screen coordinates. It then scrolls just enough to show the
    /// rect. With ClientWidth 300, Position 0, Left 250 and Right 400, the position becomes 100.
    /// </summary>
    public void ScrollInView(TControl AControl) {
      if (AControl != null) {
        TRect Rect = AControl.ClientRect;
        Rect.Left = Rect.Left - HorzScrollBar.Margin;
        Rect.Right = Rect.Right + HorzScrollBar.Margin;
        Rect.Top = Rect.Top - VertScrollBar.Margin;
        Rect.Bottom = Rect.Bottom + VertScrollBar.Margin;
        Rect.TopLeft = ScreenToClient(AControl.ClientToScreen(Rect.TopLeft));
        Rect.BottomRight = ScreenToClient(AControl.ClientToScreen(Rect.BottomRight));
        if (Rect.Left < 0) {
          HorzScrollBar.Position = HorzScrollBar.Position + Rect.Left;
        } else if (Rect.Right > ClientWidth) {
          // A rect wider than the client area is cut back to ClientWidth so that its left edge
          // stays in view. For Left 250 and Right 700, Right becomes 550 and the position rises by
          // 250.
          if (Rect.Right - Rect.Left > ClientWidth) {
            Rect.Right = Rect.Left + ClientWidth;
          }
          HorzScrollBar.Position = HorzScrollBar.Position + Rect.Right - ClientWidth;
        }
        if (Rect.Top < 0) {
          VertScrollBar.Position = VertScrollBar.Position + Rect.Top;
        } else if (Rect.Bottom > ClientHeight) {
          if (Rect.Bottom - Rect.Top > ClientHeight) {
            Rect.Bottom = Rect.Top + ClientHeight;
          }
          VertScrollBar.Position = VertScrollBar.Position + Rect.Bottom - ClientHeight;
        }
      }
    }
    /// <summary>
    /// These accessors forward to the base class under a lock on this instance, so the inherited
    /// alignment events are exposed again from this class.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public new TAlignInsertBeforeEvent get_OnAlignInsertBefore() {
      return base.get_OnAlignInsertBefore();
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public new void set_OnAlignInsertBefore(TAlignInsertBeforeEvent Value) {
      base.set_OnAlignInsertBefore(Value);
    }
    public new event TAlignInsertBeforeEvent OnAlignInsertBefore {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        base.OnAlignInsertBefore += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        base.OnAlignInsertBefore -= value;
      }
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public new TAlignPositionEvent get_OnAlignPosition() {
      return base.get_OnAlignPosition();
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public new void set_OnAlignPosition(TAlignPositionEvent Value) {
      base.set_OnAlignPosition(Value);
    }
    public new event TAlignPositionEvent OnAlignPosition {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        base.OnAlignPosition += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        base.OnAlignPosition -= value;
      }
    }
    [Browsable(true)]
    public TControlScrollBar HorzScrollBar {
      get {
        return FHorzScrollBar;
      }
      set {
        SetHorzScrollBar(value);
      }
    }
    [Browsable(true)]
    public TControlScrollBar VertScrollBar {
      get {
        return FVertScrollBar;
      }
      set {
        SetVertScrollBar(value);
      }
    }
    /// <summary>
    /// Runs the Forms unit's class constructor before this class is used.
    /// </summary>
    static TScrollingWinControl() {
      global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Forms).TypeHandle);
    }

    [CLSCompliant(false)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public new class TScrollingWinControlClass : TWinControl.TWinControlClass {
      public new static TScrollingWinControlClass Instance;
      static TScrollingWinControlClass() {
        Instance = new TScrollingWinControlClass();
        global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TScrollingWinControl).TypeHandle);
      }
      public TScrollingWinControlClass() {
        FInstanceTypeHandle = typeof(TScrollingWinControl).TypeHandle;
        FClassParent = TWinControl.TWinControlClass.Instance;
      }
      public override object CreateInstance(Component AOwner) {
        return new global::Borland.Vcl.TScrollingWinControl(AOwner);
      }
    }
  }
}
