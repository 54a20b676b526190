/*
 * Keeps the extension names reported by the current OpenGL context and answers whether a given
 * name is among them. Init must run first, with an OpenGL context current on the calling thread,
 * because Supported reads the list that Init creates.
 */
namespace SylphGLUtil {
using Borland.Delphi;
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using CsGL.OpenGL;
using Borland.Vcl;

[TUnitName("SylphGLUtil")]
public class TGLExtensions {
  protected internal TStringList FExts;
  public void Init() {
      const uint GL_EXTENSIONS = 0x1F03;
      IntPtr Ext;
      unsafe {
      void* ep;
    FExts = new TStringList();
    // OpenGL reports the extensions as one string of names separated by spaces.
    ep = OpenGL.glGetString(GL_EXTENSIONS);
    Ext = new IntPtr(ep);
    // Assigning to CommaText splits the string into one list entry per name.
    FExts.CommaText = Marshal.PtrToStringAnsi(Ext);
    // Sorting and then setting Sorted lets IndexOf search the sorted list; each Init call replaces
    // the list.
    FExts.Sort();
    FExts.Sorted = true;
    }
  }
  
  /// <summary>
  /// Returns true only when the exact name is in the list built by Init.
  /// </summary>
  public bool Supported(string Name) {
      bool Result;
    Result = FExts.IndexOf(Name) >= 0;
    return Result;
  }

  /// <summary>
  /// These members forward the TObject-style services to TObjectHelper.
  /// </summary>
  public void Free() {
    TObjectHelper.Free(this);
  }
  
  [return: TAliasType(typeof(TClass))]
  public TClass ClassType() {
    return TObjectHelper.ClassType(this);
  }
  
  [TMethod(4u)]
  public static string ClassName(TGLExtensions.TGLExtensionsMeta Self) {
    return TObjectHelper.ClassName(Self);
  }
  
  [TMethod(4u)]
  public static bool ClassNameIs(TGLExtensions.TGLExtensionsMeta Self, [In] string Name) {
    return TObjectHelper.ClassNameIs(Self, Name);
  }
  
  [TMethod(4u)]
  [return: TAliasType(typeof(TClass))]
  public static TClass ClassParent(TGLExtensions.TGLExtensionsMeta Self) {
    return TObjectHelper.ClassParent(Self);
  }
  
  [TMethod(4u)]
  public static System.Type ClassInfo(TGLExtensions.TGLExtensionsMeta Self) {
    return TObjectHelper.ClassInfo(Self);
  }
  
  [TMethod(4u)]
  public static bool InheritsFrom(TGLExtensions.TGLExtensionsMeta Self, TClass AClass) {
    return TObjectHelper.InheritsFrom(Self, AClass);
  }
  
  [TMethod(4u)]
  public static MemberInfo MethodAddress(TGLExtensions.TGLExtensionsMeta Self, [In] string AName) {
    return TObjectHelper.MethodAddress(Self, AName);
  }
  
  [TMethod(4u)]
  public static string MethodName(TGLExtensions.TGLExtensionsMeta Self, MemberInfo ACode) {
    return TObjectHelper.MethodName(Self, ACode);
  }
  
  public object FieldAddress([In] string AName) {
    return TObjectHelper.FieldAddress(this, AName);
  }
  
  public void Dispatch(ref object Message) {
    TObjectHelper.Dispatch(this, ref Message);
  }

  static TGLExtensions() {System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphGLUtil.Units.SylphGLUtil).TypeHandle);}

  public TGLExtensions() {
  }

  /// <summary>
  /// Class-reference object that creates instances that are not yet initialised.
  /// </summary>
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
[System.CLSCompliantAttribute(false)]
  public class TGLExtensionsMeta : TClass {
      public static TGLExtensions.TGLExtensionsMeta Instance = new SylphGLUtil.TGLExtensions.TGLExtensionsMeta();
    public TGLExtensionsMeta() : base() {
      FInstanceTypeHandle = typeof(SylphGLUtil.TGLExtensions).TypeHandle;
    }

    public virtual object CreateInstance() {
        return new SylphGLUtil.TGLExtensions();
    }

    static TGLExtensionsMeta(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphGLUtil.TGLExtensions).TypeHandle);}
  }
}

}
