/*
 * A frame clock built on the Windows high-resolution performance counter, plus a global instance
 * of it. Tick samples the counter, converts it to whole milliseconds using the frequency read once
 * in the unit's class constructor, and stores both that time and the gap since the previous Tick.
 * CurrentTime, CurrentPeriod and TimeSince only read what the last Tick stored, so Tick must be
 * called once per frame before them.
 */
namespace SylphSys {
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Borland.Vcl;

[TUnitName("SylphSys")]
public class TSylphSystem {
  /// <summary>
  /// Millisecond timestamp of the last Tick; zero means Tick has not run yet.
  /// </summary>
  protected internal uint FLast;
  /// <summary>
  /// Milliseconds between the last two Ticks.
  /// </summary>
  protected internal uint FPeriod;
  protected internal TPoint FPhysicalScreen;
  public TSylphSystem() {
    FLast = 0;
  }
  
  public void Tick() {
      long Count;
      int MS;
    Borland.Vcl.Units.Windows.QueryPerformanceCounter(out Count);
    // Example: with Freq at 10,000,000 and a count of 25,000,000, MS is round(1000 × 2.5) = 2500.
    MS = (int)checked((long)System.Math.Round(1000.0 * ((double)Count / (double)SylphSys.Units.SylphSys.Freq)));
    // On the first call FLast is set to MS first, so the period comes out as 0 rather than the
    // whole counter value.
    if (FLast == 0) {
      FLast = (uint)MS;
    }
    FPeriod = (uint)(MS - FLast);
    FLast = (uint)MS;
  }
  
  public uint CurrentTime() {
      uint Result;
    Result = FLast;
    return Result;
  }
  
  public uint CurrentPeriod() {
      uint Result;
    Result = FPeriod;
    return Result;
  }
  
  /// <summary>
  /// Measured against the last Tick, not the current counter; the unsigned subtraction wraps when
  /// When is later than that Tick.
  /// </summary>
  public uint TimeSince(uint When) {
      uint Result;
    Result = FLast - When;
    return Result;
  }

  /// <summary>
  /// Stored as given; nothing in this class reads it.
  /// </summary>
  [Browsable(false)]
  public TPoint PhysicalScreen {
    get {
        TPoint Result;
      Result = FPhysicalScreen;
      return Result;
    }
    set {
      FPhysicalScreen = value;
    }
  }

  public void Free() {
    TObjectHelper.Free(this);
  }
  
  [return: TAliasType(typeof(TClass))]
  public TClass ClassType() {
    return TObjectHelper.ClassType(this);
  }
  
  [TMethod(4u)]
  public static string ClassName(TSylphSystem.TSylphSystemMeta Self) {
    return TObjectHelper.ClassName(Self);
  }
  
  [TMethod(4u)]
  public static bool ClassNameIs(TSylphSystem.TSylphSystemMeta Self, [In] string Name) {
    return TObjectHelper.ClassNameIs(Self, Name);
  }
  
  [TMethod(4u)]
  [return: TAliasType(typeof(TClass))]
  public static TClass ClassParent(TSylphSystem.TSylphSystemMeta Self) {
    return TObjectHelper.ClassParent(Self);
  }
  
  [TMethod(4u)]
  public static System.Type ClassInfo(TSylphSystem.TSylphSystemMeta Self) {
    return TObjectHelper.ClassInfo(Self);
  }
  
  [TMethod(4u)]
  public static bool InheritsFrom(TSylphSystem.TSylphSystemMeta Self, TClass AClass) {
    return TObjectHelper.InheritsFrom(Self, AClass);
  }
  
  [TMethod(4u)]
  public static MemberInfo MethodAddress(TSylphSystem.TSylphSystemMeta Self, [In] string AName) {
    return TObjectHelper.MethodAddress(Self, AName);
  }
  
  [TMethod(4u)]
  public static string MethodName(TSylphSystem.TSylphSystemMeta Self, MemberInfo ACode) {
    return TObjectHelper.MethodName(Self, ACode);
  }
  
  public object FieldAddress([In] string AName) {
    return TObjectHelper.FieldAddress(this, AName);
  }
  
  public void Dispatch(ref object Message) {
    TObjectHelper.Dispatch(this, ref Message);
  }

  /// <summary>
  /// Running the unit's class constructor first ensures that Freq is set before any Tick divides by
  /// it.
  /// </summary>
  static TSylphSystem() {System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphSys.Units.SylphSys).TypeHandle);}

  [System.CLSCompliantAttribute(false)]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public class TSylphSystemMeta : TClass {
      public static TSylphSystem.TSylphSystemMeta Instance = new SylphSys.TSylphSystem.TSylphSystemMeta();
    public TSylphSystemMeta() : base() {
      FInstanceTypeHandle = typeof(SylphSys.TSylphSystem).TypeHandle;
    }

    public virtual object CreateInstance() {
        return new SylphSys.TSylphSystem();
    }

    static TSylphSystemMeta(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphSys.TSylphSystem).TypeHandle);}
  }
}

}

namespace SylphSys.Units {
using Borland.Delphi;

/// <summary>
/// Unit-level state shared by every TSylphSystem.
/// </summary>
[TUnitName("SylphSys")]
public sealed class SylphSys {
  /// <summary>
  /// Counter ticks per second, read once and used by Tick.
  /// </summary>
  public static long Freq;
  /// <summary>
  /// Global clock, created after Freq is known.
  /// </summary>
  public static TSylphSystem SSys;

  /// <summary>
  /// The caller evaluates both strings before the choice is made.
  /// </summary>
  public static string IfThen(bool B, string T, string F) {
    if (B) {
      return T;
    }
    return F;
  }

  static SylphSys() {
    Borland.Vcl.Units.Windows.QueryPerformanceFrequency(out Freq);
    SSys = new TSylphSystem();
  }
}

}
