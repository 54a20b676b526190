/*
 * Three scene elements are drawn with immediate-mode OpenGL: TShape fills a flat coloured
 * rectangle, TStatusBar draws a background image with centred text, and TScroller scrolls queued
 * lines of text up the screen, fading them near the edges. Each exposes its depth through
 * ISylphStackableElement.FGetZ so a stack can order the elements, and each draws itself when
 * Render is called once per frame. TScroller is driven by Command calls from its interpreter
 * owner: TEXT queues wrapped lines, and WAIT makes Render call the owner's Proceed once the text
 * has scrolled away. Each class nests a Meta class whose static constructor creates the single
 * Instance and forces the outer class's static constructor, which in turn initialises the unit.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

using Borland.Delphi;
using Borland.Delphi.Units;

using Borland.Vcl;
using Borland.Vcl.Units;

using SylphTypes;
using CsGL.OpenGL;

namespace SylphGLUtil {
    [TUnitName("SylphGLUtil")]
    public class TShape : ISylphStackableElement, ISylphElement {
        /// <summary>
        /// Render draws the rectangle from (FX, FY) to (FX + FWidth, FY + FHeight), all at depth
        /// FZ.
        /// </summary>
        protected internal float FX;
        protected internal float FY;
        protected internal float FZ;
        protected internal float FWidth;
        protected internal float FHeight;
        /// <summary>
        /// Passed unchanged to SylphGLUtil.SetColour before the quad is drawn.
        /// </summary>
        protected internal uint FColour;
        protected internal bool FVisible;
    /// <summary>
    /// The explicit interface method below forwards here, so stacking code always sees the current
    /// Z.
    /// </summary>
    protected internal float FGetZ() {
      return FZ;
    }
    float ISylphStackableElement.FGetZ() {
      return this.FGetZ();
    }
    /// <summary>
    /// Shapes start visible, but position and size are zero, so nothing shows until Width and
    /// Height are set.
    /// </summary>
    public TShape() {
      FVisible = true;
    }
    public void Render() {
      if (FVisible) {
        // Texturing is turned off so the quad is a flat fill, then turned back on afterwards
        // whatever its earlier state was.
        OpenGL.glDisable(OpenGL.GL_TEXTURE_2D);
        SylphGLUtil.Units.SylphGLUtil.SetColour(FColour);
        OpenGL.glBegin(OpenGL.GL_QUADS);
        // Corners go in order around the rectangle; a negative Width or Height simply mirrors the
        // quad about the first corner.
        OpenGL.glVertex3f(FX, FY, FZ);
        OpenGL.glVertex3f(FX + FWidth, FY, FZ);
        OpenGL.glVertex3f(FX + FWidth, FY + FHeight, FZ);
        OpenGL.glVertex3f(FX, FY + FHeight, FZ);
        OpenGL.glEnd();
        OpenGL.glEnable(OpenGL.GL_TEXTURE_2D);
      }
    }
    [BrowsableAttribute(false)]
    public float X {
      get {
        return FX;
      }
      set {
        FX = value;
      }
    }
        [BrowsableAttribute(false)]
    public float Y {
      get {
        return FY;
      }
      set {
        FY = value;
      }
    }
        [BrowsableAttribute(false)]
    public float Z {
      get {
        return FZ;
      }
      set {
        FZ = value;
      }
    }
        [BrowsableAttribute(false)]
    public float Width {
      get {
        return FWidth;
      }
      set {
        FWidth = value;
      }
    }
        [BrowsableAttribute(false)]
    public float Height {
      get {
        return FHeight;
      }
      set {
        FHeight = value;
      }
    }
        [BrowsableAttribute(false)]
    public uint Colour {
      get {
        return FColour;
      }
      set {
        FColour = value;
      }
    }
        [BrowsableAttribute(false)]
    public bool Visible {
      get {
        return FVisible;
      }
      set {
        FVisible = value;
      }
    }
    /// <summary>
    /// Free and the class-level helpers below all delegate to the Delphi runtime's TObjectHelper.
    /// </summary>
    public void Free() {
      TObjectHelper.Free(this);
    }
    [return: TAliasType(typeof(TClass))]
    public TClass ClassType() {
      return TObjectHelper.ClassType(this);
    }
    [TMethodAttribute(4u)]
    public static string ClassName(TShape.MetaTShape Self) {
      return TObjectHelper.ClassName(Self);
    }
    [TMethodAttribute(4u)]
    public static bool ClassNameIs(TShape.MetaTShape Self, [In] string Name) {
      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethodAttribute(4u)]
    [return: TAliasType(typeof(TClass))]
    public static TClass ClassParent(TShape.MetaTShape Self) {
      return TObjectHelper.ClassParent(Self);
    }
    [TMethodAttribute(4u)]
    public static Type ClassInfo(TShape.MetaTShape Self) {
      return TObjectHelper.ClassInfo(Self);
    }
    [TMethodAttribute(4u)]
    public static bool InheritsFrom(TShape.MetaTShape Self, TClass AClass) {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethodAttribute(4u)]
    public static MemberInfo MethodAddress(TShape.MetaTShape Self, [In] string AName) {
      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethodAttribute(4u)]
    public static string MethodName(TShape.MetaTShape Self, MemberInfo ACode) {
      return TObjectHelper.MethodName(Self, ACode);
    }
    public object FieldAddress([In] string AName) {
      return TObjectHelper.FieldAddress(this, AName);
    }
    public void Dispatch(ref object Message) {
      TObjectHelper.Dispatch(this, ref Message);
    }
    /// <summary>
    /// Forces the SylphGLUtil unit's class constructor to run before any TShape member is used.
    /// </summary>
    static TShape() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphGLUtil.Units.SylphGLUtil).TypeHandle);
    }
    [System.CLSCompliantAttribute(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class MetaTShape : TClass {
      /// <summary>
      /// Assigned once, by the static constructor below.
      /// </summary>
      public static TShape.MetaTShape Instance;
      public MetaTShape() {
        FInstanceTypeHandle = typeof(TShape).TypeHandle;
      }
      static MetaTShape() {
        Instance = new TShape.MetaTShape();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TShape).TypeHandle);
      }
      /// <summary>
      /// Virtual so a derived metaclass can build its own type; here it returns a shape with
      /// default settings.
      /// </summary>
      public virtual object Create() {
        return new TShape();
      }
    }
  }
  [TUnitName("SylphGLUtil")]
  public class TStatusBar : ISylphStackableElement, ISylphElement {
    /// <summary>
    /// The constructor moves this image to the bar's position, so the same image object is
    /// repositioned rather than copied.
    /// </summary>
    protected internal TImage FBack;
    protected internal TFont FFont;
    protected internal string FText;
    protected internal bool FVisible;
    /// <summary>
    /// Pixel width of FText in FFont, used to centre the text; only SetText refreshes it.
    /// </summary>
    protected internal float FWidth;
    protected internal float FX;
    protected internal float FY;
    protected internal float FZ;
    protected internal float FGetZ() {
      return FZ;
    }
    float ISylphStackableElement.FGetZ() {
      return this.FGetZ();
    }
    /// <summary>
    /// Text's setter goes through here, so writing FText directly would leave FWidth stale.
    /// </summary>
    protected internal void SetText(string S) {
      FText = S;
      FWidth = FFont.TextWidth(S);
    }
    /// <summary>
    /// FVisible is not set here, so a new bar stays hidden until Visible is set true.
    /// </summary>
    public TStatusBar(float X, float Y, float Z, TImage Back, TFont Font) {
      FBack = Back;
      FFont = Font;
      FX = X;
      FY = Y;
      FZ = Z;
      FText = "";
      FBack.X = X;
      FBack.Y = Y;
      FBack.Z = Z;
    }
    public void Render() {
      // Nothing is drawn while hidden or while the text is empty, background included.
      if (FVisible && Borland.Delphi.Units.System.CompareStr(FText, "") != 0) {
        FBack.Render();
        // Centres the text over the background image. Example: X = 100, image width 400, text
        // width 120 gives 100 + 200 - 60 = 220. The text sits 10 units above FY and at 0.1 higher
        // Z than the image.
        FFont.Draw((float)(FX + FBack.Width * 0.5 - FWidth * 0.5), (float)(FY + 10.0), (float)(FZ + 0.1), FText, false, 4278190080u, false);
      }
    }
        [BrowsableAttribute(false)]
    public string Text {
      get {
        return FText;
      }
      set {
        SetText(value);
      }
    }
        [BrowsableAttribute(false)]
    public bool Visible {
      get {
        return FVisible;
      }
      set {
        FVisible = value;
      }
    }
    public void Free() {
      TObjectHelper.Free(this);
    }
    [return: TAliasType(typeof(TClass))]
    public TClass ClassType() {
      return TObjectHelper.ClassType(this);
    }
    [TMethodAttribute(4u)]
    public static string ClassName(TStatusBar.MetaTStatusBar Self) {
      return TObjectHelper.ClassName(Self);
    }
    [TMethodAttribute(4u)]
    public static bool ClassNameIs(TStatusBar.MetaTStatusBar Self, [In] string Name) {
      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethodAttribute(4u)]
    [return: TAliasType(typeof(TClass))]
    public static TClass ClassParent(TStatusBar.MetaTStatusBar Self) {
      return TObjectHelper.ClassParent(Self);
    }
    [TMethodAttribute(4u)]
    public static Type ClassInfo(TStatusBar.MetaTStatusBar Self) {
      return TObjectHelper.ClassInfo(Self);
    }
    [TMethodAttribute(4u)]
    public static bool InheritsFrom(TStatusBar.MetaTStatusBar Self, TClass AClass) {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethodAttribute(4u)]
    public static MemberInfo MethodAddress(TStatusBar.MetaTStatusBar Self, [In] string AName) {
      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethodAttribute(4u)]
    public static string MethodName(TStatusBar.MetaTStatusBar Self, MemberInfo ACode) {
      return TObjectHelper.MethodName(Self, ACode);
    }
    public object FieldAddress([In] string AName) {
      return TObjectHelper.FieldAddress(this, AName);
    }
    public void Dispatch(ref object Message) {
      TObjectHelper.Dispatch(this, ref Message);
    }
    static TStatusBar() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphGLUtil.Units.SylphGLUtil).TypeHandle);
    }
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CLSCompliantAttribute(false)]
    public class MetaTStatusBar : TClass {
      public static TStatusBar.MetaTStatusBar Instance;
      public MetaTStatusBar() {
        FInstanceTypeHandle = typeof(TStatusBar).TypeHandle;
      }
      static MetaTStatusBar() {
        Instance = new TStatusBar.MetaTStatusBar();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TStatusBar).TypeHandle);
      }
      public virtual object Create(float X, float Y, float Z, TImage Back, TFont Font) {
        return new TStatusBar(X, Y, Z, Back, Font);
      }
    }
  }
}

namespace SylphScene {
  [TUnitName("SylphScene")]
  public class TScroller : ISylphStackableElement, ISylphInputHandler, ISylphElement {
    /// <summary>
    /// Queued lines; each line's colour is kept in its Objects slot.
    /// </summary>
    protected internal TStringList FText;
    /// <summary>
    /// Time recorded on the first frame after lines were queued; 0 means scrolling has not started.
    /// </summary>
    protected internal int FStarted;
    /// <summary>
    /// Set by WAIT; when the text has fully scrolled off, Render calls FOwner.Proceed and clears
    /// this flag.
    /// </summary>
    protected internal bool FProd;
    protected internal ISylphInterpreter FOwner;
    protected internal SylphGLUtil.TFont FFont;
    /// <summary>
    /// Speed multiplier for the scroll; nothing shown changes it from 1.
    /// </summary>
    protected internal int FFactor;
    /// <summary>
    /// Wrap width used by TEXT; WIDTH sets it, defaulting to 500.
    /// </summary>
    protected internal int FWidth;
    /// <summary>
    /// Colour given to lines added by later TEXT commands.
    /// </summary>
    protected internal uint FColour;
    /// <summary>
    /// Fixed depth for the stack, independent of any position.
    /// </summary>
    protected internal float FGetZ() {
      return 0.6f;
    }
    float ISylphStackableElement.FGetZ() {
      return this.FGetZ();
    }
    public TScroller(ISylphInterpreter Owner, SylphGLUtil.TFont Font) {
      FColour = uint.MaxValue;
      FText = new TStringList();
      FOwner = Owner;
      FFont = Font;
      FFactor = 1;
      FWidth = 500;
    }
    public void Render() {
      if (FText.Count != 0) {
        // The first frame with text only records the start time, so scrolling begins from the next
        // frame.
        if (FStarted == 0) {
          FStarted = (int)SylphSys.Units.SylphSys.SSys.CurrentTime();
          return;
        }
        // The baseline starts at -375 and rises by 15 times FFactor per 1000 units of elapsed
        // time. Each line sits 25 below the previous one, starting 25 below the baseline. Example:
        // after 2000 units Y = -345, so the first line is at -370 and not yet shown.
        float Y = (float)(-375d + 15d * (SylphSys.Units.SylphSys.SSys.TimeSince((uint)FStarted) / 1000d) * FFactor);
        for (int I = 0; I < FText.Count; I++) {
          Y = (float)(Y - 25d);
          // Lines outside -350..350 are skipped, but Y still steps down so later lines keep their
          // spacing.
          if (!(Y < -350f) && !(Y > 350f)) {
            byte Alpha;
            // Full opacity inside ±300; in the 50-unit bands beyond it alpha ramps linearly, and
            // 50 × 5.1 = 255. Example: Y = -320 gives |350 - 320| × 5.1 = 153.
            if (Y > -300f && Y < 300f) {
              Alpha = 255;
            } else {
              if (Y <= -300f) {
                Alpha = (byte)Borland.Delphi.Units.System.Round(System.Math.Abs(350d + Y) * 5.1);
              } else {
                Alpha = (byte)Borland.Delphi.Units.System.Round(System.Math.Abs(350d - Y) * 5.1);
              }
            }
            // Keeps the stored colour's low 24 bits and puts the computed Alpha in the top byte.
            TColor Colour = (TColor)(uint)FText.get_Objects(I);
            FFont.Draw(-500f, Y, FGetZ(), FText[I], false, (uint)(Alpha << 24 | (int)Colour & 16777215), false);
          }
        }
        // After the loop Y is the last (lowest) line's position. Once even that passes 380, all
        // lines are gone, so the list is cleared and the timer reset, and a pending WAIT resumes
        // the owner.
        if (Y > 380f) {
          FText.Clear();
          FStarted = 0;
          if (FProd) {
            FOwner.Proceed();
          }
          FProd = false;
        }
        return;
      }
    }
    /// <summary>
    /// Parms[0] is a case-insensitive keyword. A lone keyword gets an empty second entry so
    /// Parms[1] can always be read; this changes the caller's list.
    /// </summary>
    public void Command(TStrings Parms) {
      if (Parms.Count > 0) {
        if (Parms.Count == 1) {
          Parms.Add("");
        }
        // The owner is paused only if text is queued. FProd is set either way, so with nothing
        // queued, Proceed comes only after later text scrolls off.
        if (SysUtils.CompareText(Parms[0], "WAIT") == 0) {
          if (FText.Count > 0) {
            FOwner.Pause();
          }
          FProd = true;
        } else {
          if (SysUtils.CompareText(Parms[0], "COLOUR") == 0) {
            int Colour = 0;
            Graphics.IdentToColor(Parms[1], ref Colour);
            FColour = (uint)Colour;
          } else {
            if (SysUtils.CompareText(Parms[0], "COLOR") == 0) {
              int Colour = 0;
              Graphics.IdentToColor(Parms[1], ref Colour);
              // Same as COLOUR, except the top byte bits are set in the stored value.
              FColour = (uint)(Colour | -16777216);
            } else {
              if (SysUtils.CompareText(Parms[0], "CLEAR") == 0) {
                FText.Clear();
              } else {
                if (SysUtils.CompareText(Parms[0], "WIDTH") == 0) {
                  // A non-numeric argument falls back to 500.
                  FWidth = SysUtils.StrToIntDef(Parms[1], 500);
                } else {
                  if (SysUtils.CompareText(Parms[0], "TEXT") == 0) {
                    // The caller's list is reused: it is replaced by the lines of Parms[1] and
                    // then rewrapped in place to FWidth. Any words after Parms[1] are dropped.
                    Parms.Text = Parms[1];
                    SylphGLUtil.Units.SylphGLUtil.WordWrap(FFont, Parms, FWidth);
                    // An empty TEXT still queues a blank line, which adds vertical spacing.
                    if (Parms.Count == 0) {
                      FText.AddObject("", 0u);
                    }
                    int I = 0;
                    int Stop = Parms.Count - 1;
                    if (Stop >= I) {
                      Stop = Stop + 1;
                      {
                        do {
                          FText.AddObject(Parms[I], FColour);
                          I = I + 1;
                        } while (I != Stop);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// The scroller ignores all input events.
    /// </summary>
    public void Input(TInputEvent Event, uint Parameter) {
    }
    public void Free() {
      TObjectHelper.Free(this);
    }
    [return: TAliasType(typeof(TClass))]
    public TClass ClassType() {
      return TObjectHelper.ClassType(this);
    }
    [TMethodAttribute(4u)]
    public static string ClassName(TScroller.MetaTScroller Self) {
      return TObjectHelper.ClassName(Self);
    }
    [TMethodAttribute(4u)]
    public static bool ClassNameIs(TScroller.MetaTScroller Self, [In] string Name) {
      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethodAttribute(4u)]
    [return: TAliasType(typeof(TClass))]
    public static TClass ClassParent(TScroller.MetaTScroller Self) {
      return TObjectHelper.ClassParent(Self);
    }
    [TMethodAttribute(4u)]
    public static Type ClassInfo(TScroller.MetaTScroller Self) {
      return TObjectHelper.ClassInfo(Self);
    }
    [TMethodAttribute(4u)]
    public static bool InheritsFrom(TScroller.MetaTScroller Self, TClass AClass) {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethodAttribute(4u)]
    public static MemberInfo MethodAddress(TScroller.MetaTScroller Self, [In] string AName) {
      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethodAttribute(4u)]
    public static string MethodName(TScroller.MetaTScroller Self, MemberInfo ACode) {
      return TObjectHelper.MethodName(Self, ACode);
    }
    public object FieldAddress([In] string AName) {
      return TObjectHelper.FieldAddress(this, AName);
    }
    public void Dispatch(ref object Message) {
      TObjectHelper.Dispatch(this, ref Message);
    }
    /// <summary>
    /// Forces the SylphScene unit's class constructor to run before the scroller is used.
    /// </summary>
    static TScroller() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphScene.Units.SylphScene).TypeHandle);
    }
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CLSCompliantAttribute(false)]
    public class MetaTScroller : TClass {
      public static TScroller.MetaTScroller Instance;
      public MetaTScroller() {
        FInstanceTypeHandle = typeof(TScroller).TypeHandle;
      }
      static MetaTScroller() {
        Instance = new TScroller.MetaTScroller();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TScroller).TypeHandle);
      }
      /// <summary>
      /// Builds a scroller for the given owner and font, with defaults: white-bit colour, width
      /// 500, factor 1.
      /// </summary>
      public virtual object Create(ISylphInterpreter Owner, SylphGLUtil.TFont Font) {
        return new TScroller(Owner, Font);
      }
    }
  }
}
