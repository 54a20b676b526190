/*
 * Icon graphics for the VCL drawing layer, plus a cache of two-colour checkerboard bitmaps. A
 * TIcon points at a reference-counted TIconImage that can hold a managed System.Drawing.Icon, the
 * icon's stored bytes, or both. Each half is built from the other on demand: HandleNeeded builds
 * the icon and ImageNeeded builds the bytes. Loading swaps in a fresh TIconImage through NewImage,
 * while Assign shares another TIcon's image, so several TIcons can point at one image;
 * ReleaseHandle first gives itself a private copy. TPatternManager hands out TPattern list nodes
 * and builds each colour pair's bitmap once under a monitor lock.
 */
namespace Borland.Vcl {
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Reflection;
using System.Resources;

/// <summary>
/// A graphic whose content lives in the shared FImage; the members below only read it, build its
/// missing half, or replace it.
/// </summary>
[TUnitName("Borland.Vcl.Graphics")]
public class TIcon : TGraphic, IDisposable {
  /// <summary>
  /// Shared image. The constructor gives it one reference, and every replacement references the new
  /// image before releasing this one.
  /// </summary>
  internal TIconImage FImage;
  /// <summary>
  /// Size asked for through SetWidth, SetHeight or SetSize while no icon exists; it is only
  /// recorded here.
  /// </summary>
  internal TPoint FRequestedSize;
  /// <summary>
  /// Set by Dispose so that a second call does not release FImage again.
  /// </summary>
  protected internal bool Disposed_;
  /// <summary>
  /// Returns the native handle, first building the icon from stored bytes when only those are held.
  /// </summary>
  [return: HICON]
  internal uint GetHandle() {
    HandleNeeded();
    return Borland.Vcl.Units.Windows.IconHandle(FImage.FIcon);
  }
  /// <summary>
  /// Builds FIcon from FMemoryImage when only the bytes are held. It does nothing when an icon
  /// already exists or when there are no bytes.
  /// </summary>
  internal void HandleNeeded() {
      TIconImage Image;
      System.Drawing.Icon Icon = null;
    Image = FImage;
    if ((Image.FIcon == null) && (Image.FMemoryImage != null)) {
      // Rewinds the stream because both GetStoredIconType and the Icon constructor read from its
      // start.
      Image.FMemoryImage.Position = 0;
      // Stored type 0 maps to the shared stock icon and type 1 to an icon parsed from the bytes;
      // any other value goes to InvalidIcon.
      switch (Borland.Vcl.Units.Graphics.GetStoredIconType(Image.FMemoryImage)) {
        case 0:
          Icon = Borland.Vcl.Units.Windows.ObjectOfHandle(Borland.Vcl.Units.Graphics.StockIcon) as System.Drawing.Icon;
          break;
        case 1:
          Icon = new System.Drawing.Icon((TStream)Image.FMemoryImage);
          break;
        default:
          Borland.Vcl.Units.Graphics.InvalidIcon();
          break;
      }
      // Caches the pixel size for GetWidth and GetHeight, which fall back to system metrics while
      // it is zero.
      Image.FSize.X = Icon.Size.Width;
      Image.FSize.Y = Icon.Size.Height;
      Image.FIcon = Icon;
    }
  }
  /// <summary>
  /// Produces FMemoryImage from the icon when no bytes are held yet, as SaveToStream needs.
  /// </summary>
  internal void ImageNeeded() {
      TIconImage Image;
    Image = FImage;
    // With neither bytes nor a live icon there is nothing to serialise, so InvalidIcon is called.
    if (Image.FMemoryImage == null) {
      if ((Image.FIcon == null) || ((Image.FIcon != null) && (Image.FIcon.Handle == System.IntPtr.Zero))) {
        Borland.Vcl.Units.Graphics.InvalidIcon();
      }
      var MemStream = new TMemoryStream();
      try {
        if (GetHandle() == Borland.Vcl.Units.Graphics.StockIcon) {
          // The stock icon is written as three zeroed two-byte fields instead of being saved
          // through Icon.Save.
          MemStream.WriteBuffer((sbyte)0, 2);
          MemStream.WriteBuffer((sbyte)0, 2);
          MemStream.WriteBuffer((sbyte)0, 2);
        } else {
          Image.FIcon.Save((TStream)MemStream);
        }
      } catch (System.Exception Ex) {
        // On failure the partly written stream is freed before rethrowing, so FMemoryImage is set
        // only once the bytes are complete.
        object E = Ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)Ex).WrappedException : Ex;
        Borland.Delphi.Units.System.RaiseObj = E;
        MemStream.Free();
        throw;
      }
      Image.FMemoryImage = MemStream;
    }
  }
  /// <summary>
  /// Replaces the current image with a fresh TIconImage owning the given icon and byte stream,
  /// either of which may be null; NewImage(null, null) leaves the graphic empty.
  /// </summary>
  internal void NewImage(System.Drawing.Icon NewIcon, TMemoryStream NewImage) {
      TIconImage Image;
    Image = new TIconImage();
    try {
      Image.FIcon = NewIcon;
      Image.FMemoryImage = NewImage;
    } catch (System.Exception Ex) {
      object E = Ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)Ex).WrappedException : Ex;
      Borland.Delphi.Units.System.RaiseObj = E;
      Image.Free();
      throw;
    }
    // The old image loses only this TIcon's reference, and any other TIcon sharing it keeps
    // pointing at it.
    Image.Reference();
    FImage.Release();
    FImage = Image;
  }
  /// <summary>
  /// A zero handle empties the graphic; any other handle is mapped back to its managed Icon. Stored
  /// bytes are dropped either way, so ImageNeeded rebuilds them from the icon later.
  /// </summary>
  internal void SetHandle([HICON] uint Value) {
    if (Value == 0) {
      NewImage(null, null);
    } else {
      NewImage(Borland.Vcl.Units.Windows.ObjectOfHandle(Value) as System.Drawing.Icon, null);
    }
    Changed(this);
  }
  /// <summary>
  /// Ensures the canvas has a device context, then draws at the rectangle's top-left corner.
  /// Reading Handle may build the icon from stored bytes first.
  /// </summary>
  protected internal override void Draw(TCanvas ACanvas, [In] TRect Rect) {
    ACanvas.RequiredState(TCanvasState.csHandleValid);
    Borland.Vcl.Units.Windows.DrawIconEx(ACanvas.FHandle, Rect.Left, Rect.Top, Handle, 0, 0, 0, 0, 0x0003);
  }
  /// <summary>
  /// Empty only when neither the icon nor its bytes exist, so an icon loaded from a stream counts
  /// as present before its handle is built.
  /// </summary>
  protected internal override bool GetEmpty() {
      TIconImage Image;
    Image = FImage;
    return (Image.FIcon == null) && (Image.FMemoryImage == null);
  }
  /// <summary>
  /// Uses the size cached by HandleNeeded; while that is zero, for example before the handle is
  /// first built, a system metric is returned instead.
  /// </summary>
  protected internal override int GetHeight() {
      int Result;
    Result = FImage.FSize.Y;
    if (Result == 0)
      Result = Borland.Vcl.Units.Windows.GetSystemMetrics(12);
    return Result;
  }
  protected internal override int GetWidth() {
      int Result;
    Result = FImage.FSize.X;
    if (Result == 0)
      Result = Borland.Vcl.Units.Windows.GetSystemMetrics(11);
    return Result;
  }
  /// <summary>
  /// A size can only be requested before an icon exists; once FIcon is set, InvalidOperation is
  /// called with the SChangeIconSize message.
  /// </summary>
  protected internal override void SetHeight(int Value) {
    if (FImage.FIcon == null)
      FRequestedSize.Y = Value;
    else
      Borland.Vcl.Units.Graphics.InvalidOperation(Borland.Delphi.Units.System.LoadResString(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SChangeIconSize"));
  }
  /// <summary>
  /// Transparency is fixed by the constructor, and calls here change nothing.
  /// </summary>
  protected internal override void SetTransparent(bool Value) {
  }
  /// <summary>
  /// Same rule as SetHeight, for the horizontal size.
  /// </summary>
  protected internal override void SetWidth(int Value) {
    if (FImage.FIcon == null)
      FRequestedSize.X = Value;
    else
      Borland.Vcl.Units.Graphics.InvalidOperation(Borland.Delphi.Units.System.LoadResString(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SChangeIconSize"));
  }
  /// <summary>
  /// Starts with an empty image holding one reference, which Dispose, NewImage or Assign later
  /// releases.
  /// </summary>
  public TIcon() {
    FTransparent = true;
    FImage = new TIconImage();
    FImage.Reference();
  }

  /// <summary>
  /// Class-reference object for TIcon. CreateInstance builds an empty icon, and the static
  /// constructor ensures TIcon's class constructor has run.
  /// </summary>
  [System.CLSCompliantAttribute(false)]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public class TIconMeta : TGraphic.TGraphicMeta {
      public static new TIconMeta Instance = new TIcon.TIconMeta();
    public TIconMeta() : base() {
      FInstanceTypeHandle = typeof(TIcon).TypeHandle;
      FClassParent = TGraphic.TGraphicMeta.Instance;
    }

    public override object CreateInstance() {
      return new TIcon();
    }

    static TIconMeta(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIcon).TypeHandle);}
  }

  /// <summary>
  /// Releases this TIcon's reference to its image once; Disposed_ guards repeated calls.
  /// </summary>
  public virtual void Dispose() {
    if (!Disposed_) {
      FImage.Release();
      Disposed_ = true;
    }
  }
  
  /// <summary>
  /// Another TIcon's image is shared rather than copied, by taking a reference on it before
  /// releasing the current one. A null source empties this icon, and any other source type is
  /// passed to the base class.
  /// </summary>
  public override void Assign(MarshalByRefObject Source) {
    if ((Source == null) || (Source is TIcon)) {
      if (Source != null) {
        (Source as TIcon).FImage.Reference();
        FImage.Release();
        FImage = (Source as TIcon).FImage;
      } else {
        NewImage(null, null);
      }
      Changed(this);
    } else {
      base.Assign(Source);
    }
  }
  
  /// <summary>
  /// Reports whether a live native icon exists without building one, unlike the Handle getter,
  /// which calls HandleNeeded.
  /// </summary>
  public bool HandleAllocated() {
    return (FImage != null) && (FImage.FIcon != null) && (FImage.FIcon.Handle != System.IntPtr.Zero);
  }
  
  /// <summary>
  /// Icons cannot be read from or written to the clipboard; both clipboard methods call
  /// InvalidOperation with SIconToClipboard.
  /// </summary>
  public override void LoadFromClipboardFormat(ushort AFormat, int AData, [HPALETTE] uint APalette) {
    Borland.Vcl.Units.Graphics.InvalidOperation(Borland.Delphi.Units.System.LoadResString(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SIconToClipboard"));
  }
  
  /// <summary>
  /// A missing resource, or one that is not an Icon, yields null and so empties the graphic. A null
  /// Culture means the current UI culture.
  /// </summary>
  public void LoadFromResourceName([In] string ResName, [In] string BaseName, Assembly ResourceAssembly, [DefaultParameterValue(null)] CultureInfo Culture) {
      ResourceManager LManager;
    LManager = new ResourceManager(BaseName, ResourceAssembly);
    NewImage(LManager.GetObject(ResName, Culture) as System.Drawing.Icon, null);
  }
  
  /// <summary>
  /// Same lookup, but the resources are read with the given ResourceSet type.
  /// </summary>
  public void LoadFromResourceName([In] string ResName, [In] string BaseName, Assembly ResourceAssembly, Type ResourceSet, [DefaultParameterValue(null)] CultureInfo Culture) {
      ResourceManager LManager;
    LManager = new ResourceManager(BaseName, ResourceAssembly, ResourceSet);
    NewImage(LManager.GetObject(ResName, Culture) as System.Drawing.Icon, null);
  }
  
  /// <summary>
  /// Resources are located from the given type's assembly and name.
  /// </summary>
  public void LoadFromResourceName([In] string ResName, Type AType, [DefaultParameterValue(null)] CultureInfo Culture) {
      ResourceManager LManager;
    LManager = new ResourceManager(AType);
    NewImage(LManager.GetObject(ResName, Culture) as System.Drawing.Icon, null);
  }
  
  /// <summary>
  /// Loads a native icon resource from the module instance and passes it through SetHandle, which
  /// also raises Changed.
  /// </summary>
  public void LoadFromResourceName(int Instance, [In] string ResName) {
    SetHandle(Borland.Vcl.Units.Windows.LoadIcon(Instance, ResName));
  }
  
  /// <summary>
  /// Same as above, with the resource identified by number.
  /// </summary>
  public void LoadFromResourceID(int Instance, int ResID) {
    SetHandle(Borland.Vcl.Units.Windows.LoadIcon(Instance, ResID));
  }
  
  /// <summary>
  /// Copies every byte from the stream's current position to its end into a new memory stream. For
  /// example, a 1000-byte stream at position 200 yields 800 bytes.
  /// </summary>
  public override void LoadFromStream(TStream Stream) {
      var Image = new TMemoryStream();
    try {
      Image.SetSize(Stream.Size - Stream.Position);
      Stream.ReadBuffer(Image.Memory, (int)Image.Size);
      // Only stored types 0 and 1 are accepted, and the icon itself is not built until
      // HandleNeeded runs.
      ushort T = Borland.Vcl.Units.Graphics.GetStoredIconType(Image);
      if (T >= 2)
        Borland.Vcl.Units.Graphics.InvalidIcon();
      NewImage(null, Image);
    } catch (System.Exception Ex) {
      object E = Ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)Ex).WrappedException : Ex;
      Borland.Delphi.Units.System.RaiseObj = E;
      Image.Free();
      throw;
    }
    Changed(this);
  }
  
  /// <summary>
  /// Gives the caller its own copy of the native handle, made by CopyIcon, and then frees the
  /// managed icon.
  /// </summary>
  [return: HICON]
  public uint ReleaseHandle() {
      TIconImage Image;
      uint Result;
    Image = FImage;
    // A shared image is first replaced by a private clone, so the other TIcons keep their icon.
    if (Image.FRefCount > 1) {
      NewImage(Image.FIcon.Clone() as System.Drawing.Icon, null);
      Image = FImage;
    }
    // If this image also holds stored bytes, a later Handle read rebuilds the icon from them.
    Result = Borland.Vcl.Units.Windows.CopyIcon(Borland.Vcl.Units.Windows.IconHandle(Image.FIcon));
    TObjectHelper.Free(Image.FIcon);
    Image.FIcon = null;
    Changed(this);
    return Result;
  }
  
  public override void SaveToClipboardFormat(ref ushort AFormat, ref int AData, [HPALETTE] ref uint APalette) {
    Borland.Vcl.Units.Graphics.InvalidOperation(Borland.Delphi.Units.System.LoadResString(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SIconToClipboard"));
  }
  
  /// <summary>
  /// Writes the stored bytes at the target's current position, producing them from the icon first
  /// when needed.
  /// </summary>
  public override void SaveToStream(TStream Stream) {
    ImageNeeded();
      TCustomMemoryStream Image;
    Image = FImage.FMemoryImage;
    Stream.WriteBuffer(Image.Memory, (int)Image.Size);
  }
  
  /// <summary>
  /// Both dimensions follow the same before-an-icon-exists rule as SetWidth and SetHeight.
  /// </summary>
  public override void SetSize(int AWidth, int AHeight) {
    if (FImage.FIcon == null) {
      FRequestedSize.X = AWidth;
      FRequestedSize.Y = AHeight;
    } else {
      Borland.Vcl.Units.Graphics.InvalidOperation(Borland.Delphi.Units.System.LoadResString(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SChangeIconSize"));
    }
  }

  /// <summary>
  /// Reading builds the icon on demand; writing replaces the image as SetHandle does.
  /// </summary>
  [Browsable(false)]
  [HICON]
  public uint Handle {
    [return: HICON]
    get {
      return GetHandle();
    }
    [param: HICON]
    set {
      SetHandle(value);
    }
  }

  /// <summary>
  /// Forces the Graphics unit's class constructor to run before TIcon is used.
  /// </summary>
  static TIcon() {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Graphics).TypeHandle);
  }}

/// <summary>
/// Shared payload behind one or more TIcon objects.
/// </summary>
[TUnitName("Borland.Vcl.Graphics")]
public class TIconImage : TSharedImage {
  internal System.Drawing.Icon FIcon;
  /// <summary>
  /// The icon's stored bytes, read by HandleNeeded and written by ImageNeeded or LoadFromStream.
  /// </summary>
  internal TCustomMemoryStream FMemoryImage;
  /// <summary>
  /// Pixel size, filled in only when HandleNeeded builds the icon.
  /// </summary>
  internal TPoint FSize;
  /// <summary>
  /// Frees the managed icon through a temporary object reference and writes the result back,
  /// leaving FIcon null while the stored bytes stay.
  /// </summary>
  protected internal override void FreeHandle() {
    if (FIcon != null) {
      object Obj = FIcon;
      Borland.Vcl.Units.SysUtils.FreeAndNil(ref Obj);
      FIcon = Obj as System.Drawing.Icon;
    }
  }
  
  /// <summary>
  /// Frees both the bytes and the icon, then lets the base class finish; Disposed_ makes repeated
  /// calls do nothing.
  /// </summary>
  public override void Dispose() {
    if (!Disposed_) {
      FMemoryImage.Free();
      if (FIcon != null) {
        TObjectHelper.Free(FIcon);
      }
      base.Dispose();
      Disposed_ = true;
    }
  }

  static TIconImage() {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Graphics).TypeHandle);
  }
  
  public TIconImage() {
  }

  /// <summary>
  /// Class-reference object that creates empty TIconImage instances.
  /// </summary>
  [System.CLSCompliantAttribute(false)]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public class TIconImageMeta : TSharedImage.TSharedImageMeta {
      public static new TIconImage.TIconImageMeta Instance = new TIconImage.TIconImageMeta();
    public TIconImageMeta() : base() {
      FInstanceTypeHandle = typeof(TIconImage).TypeHandle;
      FClassParent = TSharedImage.TSharedImageMeta.Instance;
    }

    public virtual object CreateInstance() {
      return new TIconImage();
    }

    static TIconImageMeta(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIconImage).TypeHandle);}
  }
}

/// <summary>
/// Cache of 8x8 two-colour bitmaps, kept as a singly linked list of TPattern nodes with the newest
/// first.
/// </summary>
internal class TPatternManager {
    internal TPattern List;
  /// <summary>
  /// Fills the bitmap with BkColor and builds a checkerboard on top of it.
  /// </summary>
  internal TBitmap CreateBitmap(TColor BkColor, TColor FgColor) {
      int Y;
      int X;
      TCanvas Canvas;
      TBitmap Bitmap;
    Bitmap = null;
    var NewBitmap = new TBitmap();
    try {
      NewBitmap.Width = 8;
      NewBitmap.Height = 8;
      Canvas = NewBitmap.Canvas;
      Canvas.Brush.Style = TBrushStyle.bsSolid;
      Canvas.Brush.Color = BkColor;
      Canvas.FillRect(Borland.Vcl.Units.Types.Rect(0, 0, NewBitmap.Width, NewBitmap.Height));
      Y = 0;
      do {
        X = 0;
        do {
          // FgColor goes wherever X and Y are both even or both odd: (0,0) and (1,1) get the
          // foreground, while (1,0) and (0,1) keep the background.
          if ((uint)Y % 2 == (uint)X % 2)
            Canvas[X, Y] = FgColor;
          X++;
        } while (!(X == 9));
        Y++;
      } while (!(Y == 9));
      // Dormant runs before the bitmap is handed back. On any failure the new bitmap is freed and
      // the exception is rethrown.
      NewBitmap.Dormant();
      Bitmap = NewBitmap;
    } catch (System.Exception Ex) {
      object E = Ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)Ex).WrappedException : Ex;
      Borland.Delphi.Units.System.RaiseObj = E;
      NewBitmap.Free();
      throw;
    }
    return Bitmap;
  }
  
  /// <summary>
  /// Returns the node for a colour pair, creating and prepending one when the linear search finds
  /// none. The search and the insert both run under the monitor, so two threads asking for the same
  /// new pair get one node.
  /// </summary>
  public TPattern AllocPattern(uint BkColor, uint FgColor) {
      TPattern Result;
    Lock();
    try {
      Result = List;
      while ((Result != null) && ((Result.BkColorRef != BkColor) || (Result.FgColorRef != FgColor))) {
        Result = Result.Next;
      }
      if (Result == null) {
        Result = new TPattern();
        Result.Next = List;
        Result.Bitmap = CreateBitmap((TColor)BkColor, (TColor)FgColor);
        Result.BkColorRef = BkColor;
        Result.FgColorRef = FgColor;
        List = Result;
      }
    } finally {
      Unlock();
    }
    return Result;
  }
  
  /// <summary>
  /// Monitor.Enter is reentrant for the thread that holds it, and each Lock needs a matching
  /// Unlock, as in AllocPattern's finally block.
  /// </summary>
  public void Lock() {
    Monitor.Enter(this);
  }
  
  public void Unlock() {
    Monitor.Exit(this);
  }

  /// <summary>
  /// These members give the class TObject-style class information and message dispatch, each
  /// forwarding to TObjectHelper.
  /// </summary>
  public void Free() {
    TObjectHelper.Free(this);
  }
  
  [return: TAliasType(typeof(TClass))]
  public TClass ClassType() {
    return TObjectHelper.ClassType(this);
  }
  
  [TMethod(4u)]
  public static string ClassName(TPatternManager.TPatternManagerMeta Self) {
    return TObjectHelper.ClassName(Self);
  }
  
  [TMethod(4u)]
  public static bool ClassNameIs(TPatternManager.TPatternManagerMeta Self, [In] string Name) {
    return TObjectHelper.ClassNameIs(Self, Name);
  }
  
  [TMethod(4u)]
  [return: TAliasType(typeof(TClass))]
  public static TClass ClassParent(TPatternManager.TPatternManagerMeta Self) {
    return TObjectHelper.ClassParent(Self);
  }
  
  [TMethod(4u)]
  public static System.Type ClassInfo(TPatternManager.TPatternManagerMeta Self) {
    return TObjectHelper.ClassInfo(Self);
  }
  
  [TMethod(4u)]
  public static bool InheritsFrom(TPatternManager.TPatternManagerMeta Self, TClass AClass) {
    return TObjectHelper.InheritsFrom(Self, AClass);
  }
  
  [TMethod(4u)]
  public static MemberInfo MethodAddress(TPatternManager.TPatternManagerMeta Self, [In] string AName) {
    return TObjectHelper.MethodAddress(Self, AName);
  }
  
  [TMethod(4u)]
  public static string MethodName(TPatternManager.TPatternManagerMeta Self, MemberInfo ACode) {
    return TObjectHelper.MethodName(Self, ACode);
  }
  
  public object FieldAddress([In] string AName) {
    return TObjectHelper.FieldAddress(this, AName);
  }
  
  public void Dispatch(ref object Message) {
    TObjectHelper.Dispatch(this, ref Message);
  }
  static TPatternManager() {System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Graphics).TypeHandle);}

  /// <summary>
  /// Class-reference object that creates empty managers.
  /// </summary>
  [System.CLSCompliantAttribute(false)]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public class TPatternManagerMeta : TClass {
      public static TPatternManager.TPatternManagerMeta Instance = new TPatternManager.TPatternManagerMeta();
    public TPatternManagerMeta() : base() {
      FInstanceTypeHandle = typeof(TPatternManager).TypeHandle;
    }

    public virtual object CreateInstance() {
      return new TPatternManager();
    }

    static TPatternManagerMeta(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TPatternManager).TypeHandle);}
  }
}

/// <summary>
/// One cache entry: the colour pair it was built for, its bitmap and the next node.
/// </summary>
internal class TPattern {
    public TPattern Next;
    public TBitmap Bitmap;
    public uint BkColorRef;
    public uint FgColorRef;

  public void Free() {
    TObjectHelper.Free(this);
  }
  
  [return: TAliasType(typeof(TClass))]
  public TClass ClassType() {
    return TObjectHelper.ClassType(this);
  }
  
  [TMethod(4u)]
  public static string ClassName(TPattern.TPatternMeta Self) {
    return TObjectHelper.ClassName(Self);
  }
  
  [TMethod(4u)]
  public static bool ClassNameIs(TPattern.TPatternMeta Self, [In] string Name) {
    return TObjectHelper.ClassNameIs(Self, Name);
  }
  
  [TMethod(4u)]
  [return: TAliasType(typeof(TClass))]
  public static TClass ClassParent(TPattern.TPatternMeta Self) {
    return TObjectHelper.ClassParent(Self);
  }
  
  [TMethod(4u)]
  public static System.Type ClassInfo(TPattern.TPatternMeta Self) {
    return TObjectHelper.ClassInfo(Self);
  }
  
  [TMethod(4u)]
  public static bool InheritsFrom(TPattern.TPatternMeta Self, TClass AClass) {
    return TObjectHelper.InheritsFrom(Self, AClass);
  }
  
  [TMethod(4u)]
  public static MemberInfo MethodAddress(TPattern.TPatternMeta Self, [In] string AName) {
    return TObjectHelper.MethodAddress(Self, AName);
  }
  
  [TMethod(4u)]
  public static string MethodName(TPattern.TPatternMeta Self, MemberInfo ACode) {
    return TObjectHelper.MethodName(Self, ACode);
  }
  
  public object FieldAddress([In] string AName) {
    return TObjectHelper.FieldAddress(this, AName);
  }
  
  public void Dispatch(ref object Message) {
    TObjectHelper.Dispatch(this, ref Message);
  }
  static TPattern() {System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Graphics).TypeHandle);}

  [System.CLSCompliantAttribute(false)]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public class TPatternMeta : TClass {
      public static TPattern.TPatternMeta Instance = new TPattern.TPatternMeta();
    public TPatternMeta() : base() {
      FInstanceTypeHandle = typeof(TPattern).TypeHandle;
    }

    public virtual object CreateInstance() {
      return new TPattern();
    }

    static TPatternMeta(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TPattern).TypeHandle);}
  }

}

}
