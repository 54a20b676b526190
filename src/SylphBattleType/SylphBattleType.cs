/*
 * Defines the spell data a battle reads: a TSylphSpellList holds groups of spells keyed by
 * element, and each group holds an array of TSylphSpell records with name, numeric and flag
 * fields. TSylphBattle loads the list from battle\spells.xml, finds a group with GetElement, then
 * indexes its Spells array by spell number and uses SPLow and SPHigh to price a spell. All three
 * classes keep their data in public fields, are marked Serializable and can be created without
 * arguments through their Meta class references.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Borland.Delphi;
using Borland.Delphi.Units;

namespace SylphBattleType {
    #region type TSylphSpellList
    [System.Serializable]
    [Borland.Delphi.TUnitName("SylphBattleType")]
    public class TSylphSpellList {
        
        /// <summary>
        /// May be null or empty, in which case GetElement returns null; every entry must be
        /// non-null, since GetElement reads each one's Element.
        /// </summary>
        public TSylphSpells[] Elements;

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class Meta: Borland.Delphi.TClass {
            
            public static TSylphSpellList.Meta Instance;
            
            public Meta() {
                FInstanceTypeHandle = typeof(TSylphSpellList).TypeHandle;
            }
            static Meta() {
                // Built once, when the Meta type is first used.
                Instance = new TSylphSpellList.Meta();
            }
            
            // MARK: constructor Create
            public virtual System.Object Create() {
                return new TSylphSpellList();
            }
        }
        
        // MARK: method GetElement
        public TSylphSpells GetElement(TSylphSpellElement E) {
            // Scans Elements in order and returns the first group whose Element equals E, or null
            // if none does. If two groups share an element, the later one is never returned: with
            // groups for X, Y, X, asking for X gives the first X group.
            TSylphSpells Result;
            uint I;
            Result = null;
            // The unsigned index is compared against a length that counts a null array as 0.
            for (I = 0; I < (Elements != null ? Elements.Length : 0); I++) {
                if (Elements[I].Element == E) {
                    Result = Elements[I];
                    break;
                }
            }
            
            return Result;
        }
        
        // MARK: method Free
        public void Free() {
            // Free and the members after it forward to TObjectHelper; the static ones receive
            // TSylphSpellList.Meta as Self, so they answer for the class, not an instance.
            Borland.Delphi.TObjectHelper.Free(this);
        }
        
        // MARK: method ClassType
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public Borland.Delphi.TClass ClassType() {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }
        
        // MARK: method ClassName
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static string ClassName([In] TSylphSpellList.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }
        
        // MARK: method ClassNameIs
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static bool ClassNameIs([In] TSylphSpellList.Meta Self, [In] string Name) {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }
        
        // MARK: method ClassParent
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public static Borland.Delphi.TClass ClassParent([In] TSylphSpellList.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }
        
        // MARK: method ClassInfo
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static System.Type ClassInfo([In] TSylphSpellList.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }
        
        // MARK: method InheritsFrom
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static bool InheritsFrom([In] TSylphSpellList.Meta Self, Borland.Delphi.TClass AClass) {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        // MARK: method MethodAddress
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static System.Reflection.MemberInfo MethodAddress([In] TSylphSpellList.Meta Self, [In] string AName) {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }
        
        // MARK: method MethodName
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static string MethodName([In] TSylphSpellList.Meta Self, System.Reflection.MemberInfo ACode) {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        
        // MARK: method FieldAddress
        public object FieldAddress([In] string AName) {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }
        
        // MARK: method Dispatch
        public void Dispatch(ref System.Object Message) {
            // Message is passed by reference, so a handler reached through TObjectHelper.Dispatch
            // can replace it for the caller.
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }
    }
    #endregion
    
    #region type TSylphSpells
    [System.Serializable]
    [Borland.Delphi.TUnitName("SylphBattleType")]
    public class TSylphSpells {
        
        /// <summary>
        /// Key matched by GetElement; TSylphBattle casts its int element number to this enum before
        /// the lookup.
        /// </summary>
        public SylphBattleType.TSylphSpellElement Element;
        
        /// <summary>
        /// Positions in this array are spell numbers: TSylphBattle.GetSpell indexes it directly, so
        /// a spell number must lie in 0..Length-1.
        /// </summary>
        public SylphBattleType.TSylphSpell[] Spells;

        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public class Meta: Borland.Delphi.TClass {
            
            public static TSylphSpells.Meta Instance;
            
            public Meta() {
                FInstanceTypeHandle = typeof(TSylphSpells).TypeHandle;
            }
            static Meta() {
                Instance = new TSylphSpells.Meta();
            }
            
            // MARK: constructor Create
            public virtual System.Object Create() {
                return new TSylphSpells();
            }
        }
        
        // MARK: method Free
        public void Free() {
            // Forwards to TObjectHelper like the list's members; the static versions take
            // TSylphSpells.Meta as Self.
            Borland.Delphi.TObjectHelper.Free(this);
        }
        
        // MARK: method ClassType
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public Borland.Delphi.TClass ClassType() {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }
        
        // MARK: method ClassName
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static string ClassName([In] TSylphSpells.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }
        
        // MARK: method ClassNameIs
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static bool ClassNameIs([In] TSylphSpells.Meta Self, [In] string Name) {
            // Compares Name with this class's name through TObjectHelper.
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }
        
        // MARK: method ClassParent
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public static Borland.Delphi.TClass ClassParent([In] TSylphSpells.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }
        
        // MARK: method ClassInfo
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static System.Type ClassInfo([In] TSylphSpells.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }
        
        // MARK: method InheritsFrom
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static bool InheritsFrom([In] TSylphSpells.Meta Self, Borland.Delphi.TClass AClass) {
            // Asks TObjectHelper whether this class is AClass or descends from it.
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        // MARK: method MethodAddress
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static System.Reflection.MemberInfo MethodAddress([In] TSylphSpells.Meta Self, [In] string AName) {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }
        
        // MARK: method MethodName
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static string MethodName([In] TSylphSpells.Meta Self, System.Reflection.MemberInfo ACode) {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        
        // MARK: method FieldAddress
        public object FieldAddress([In] string AName) {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }
        
        // MARK: method Dispatch
        public void Dispatch(ref System.Object Message) {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }
    }
    #endregion
    
    #region type TSylphSpell
    [System.Serializable]
    [Borland.Delphi.TUnitName("SylphBattleType")]
    public class TSylphSpell {
        
        public string Name;
        
        public int Level;
        
        public int Power;
        
        public bool MultiTarget;
        
        public bool Offensive;
        
        public int Duration;
        
        public int Initiative;
        
        /// <summary>
        /// SP cost at element level 1, the low end of SpellCost's interpolation.
        /// </summary>
        public int SPLow;
        
        /// <summary>
        /// SP cost at element level 10; with SPLow 2 and SPHigh 20 each level between adds 18 / 9 =
        /// 2 SP.
        /// </summary>
        public int SPHigh;
        
        public string Audio;

        /// <summary>
        /// Class reference for TSylphSpell; Create gives a spell with every field at its default,
        /// null strings, zero numbers and false flags, so SpellCost for it comes out as 0.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class Meta: Borland.Delphi.TClass {
            
            public static TSylphSpell.Meta Instance;
            
            public Meta() {
                FInstanceTypeHandle = typeof(TSylphSpell).TypeHandle;
            }
            static Meta() {
                // Runs once, before the Meta type is first used, so Instance is ready for every
                // caller.
                Instance = new TSylphSpell.Meta();
            }
            
            // MARK: constructor Create
            public virtual System.Object Create() {
                return new TSylphSpell();
            }
        }
        
        // MARK: method Free
        public void Free() {
            // Delegates to TObjectHelper; the static helpers below act on TSylphSpell.Meta rather
            // than an instance.
            Borland.Delphi.TObjectHelper.Free(this);
        }
        
        // MARK: method ClassType
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public Borland.Delphi.TClass ClassType() {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }
        
        // MARK: method ClassName
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static string ClassName([In] TSylphSpell.Meta Self) {
            // Returns the class name through TObjectHelper, taking the Meta reference as Self.
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }
        
        // MARK: method ClassNameIs
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static bool ClassNameIs([In] TSylphSpell.Meta Self, [In] string Name) {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }
        
        // MARK: method ClassParent
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public static Borland.Delphi.TClass ClassParent([In] TSylphSpell.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }
        
        // MARK: method ClassInfo
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static System.Type ClassInfo([In] TSylphSpell.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }
        
        // MARK: method InheritsFrom
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static bool InheritsFrom([In] TSylphSpell.Meta Self, Borland.Delphi.TClass AClass) {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        // MARK: method MethodAddress
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static System.Reflection.MemberInfo MethodAddress([In] TSylphSpell.Meta Self, [In] string AName) {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }
        
        // MARK: method MethodName
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static string MethodName([In] TSylphSpell.Meta Self, System.Reflection.MemberInfo ACode) {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        
        // MARK: method FieldAddress
        public object FieldAddress([In] string AName) {
            // Looks a field up by name through TObjectHelper and returns it as a plain object.
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }
        
        // MARK: method Dispatch
        public void Dispatch(ref System.Object Message) {
            // As in the other types, Message goes by reference so the handler's replacement
            // reaches the caller.
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }
    }
    #endregion
}
