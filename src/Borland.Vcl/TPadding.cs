/*
 * Provides the padding form of a control's margin set: the four sides are redeclared as browsable
 * properties with a designer default of zero, and each passes straight through to the inherited
 * TMargins storage. The nested MetaClass is a class-reference singleton. Its CreateInstance builds
 * a TPadding for a given control, and its InitDefaults leaves the sides untouched.
 */
namespace Borland.Vcl {
  using System;
  using Borland.Delphi;
  using System.Windows.Forms;
  using System.ComponentModel;
  using System.Drawing.Design;
  
    [Borland.Delphi.TUnitName("Borland.Vcl.Controls")]
  public class TPadding : TMargins {
    
    [System.ComponentModel.DefaultValueAttribute(0)]
    [System.ComponentModel.BrowsableAttribute(true)]
    public new TMarginSize Left {
      get {
        return base.Left;
      }
      set {
        base.Left = value;
      }
    }
    
    [System.ComponentModel.BrowsableAttribute(true)]
    [System.ComponentModel.DefaultValueAttribute(0)]
    public new TMarginSize Top {
      get {
        return base.Top;
      }
      set {
        base.Top = value;
      }
    }
    
    [System.ComponentModel.DefaultValueAttribute(0)]
    [System.ComponentModel.BrowsableAttribute(true)]
    public new TMarginSize Right {
      get {
        return base.Right;
      }
      set {
        base.Right = value;
      }
    }
    
    [System.ComponentModel.BrowsableAttribute(true)]
    [System.ComponentModel.DefaultValueAttribute(0)]
    public new TMarginSize Bottom {
      get {
        return base.Bottom;
      }
      set {
        base.Bottom = value;
      }
    }
    
    /// <summary>
    /// Forces the Controls unit's class constructor to run before TPadding is first used, so the
    /// unit-level state it sets up already exists.
    /// </summary>
    static TPadding() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Controls).TypeHandle);
    }
    
    public TPadding(TControl Control) : 
        base(Control) {
    }

        [System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
        public class MetaClass : TMargins.TMarginsClass {
            
            public static new MetaClass Instance = null;
            
            public MetaClass() : 
                    base() {
                this.FInstanceTypeHandle = typeof(TPadding).TypeHandle;
                this.FClassParent = TMargins.TMarginsClass.Instance;
            }
            
            /// <summary>
            /// Creates the singleton first, then runs TPadding's static constructor, which in turn
            /// runs the Controls unit's initialization.
            /// </summary>
            static MetaClass() {
                Instance = new MetaClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TPadding).TypeHandle);
            }
            
            /// <summary>
            /// Deliberately empty: no per-side defaults are applied to padding, which matches the
            /// zero DefaultValue declared on each side.
            /// </summary>
            protected internal override void InitDefaults(TMargins Margins) {
                ;
            }
            
            public override object CreateInstance(TControl Control) {
                return new TPadding(Control);
            }
        }
    }
}
