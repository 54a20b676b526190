/*
 * Keeps the list of scene elements in the order given by SortByZ and passes rendering and input on
 * to them. Add re-sorts after each insert, while Remove and Clear leave the remaining order as it
 * is. Render and Input walk a copy of the list, so elements can add or remove scene entries during
 * their own callbacks without disturbing the walk. Contains reports whether any element is an
 * instance of a given class.
 */
using System;
using Borland.Vcl;
using Borland.Delphi;
using Borland.Delphi.Units;
using SylphTypes;
using SylphScript;
using SylphGLUtil;

namespace SylphScene
{
	[Borland.Delphi.TUnitName("SylphScene")]
	public class TScene : ISylphElement, ISylphInputHandler, ISylphScene
	{
		/// <summary>
		/// Elements in SortByZ order; Render and Input visit them from first to last.
		/// </summary>
		protected internal TList FElements;
		public TScene()
		{
			FElements = new TList();
		}
		public void Add(ISylphElement Element)
		{
			FElements.Add(Element);
			// Sorting on every Add keeps the list ready for Render; removing an element never
			// breaks the order, so Remove needs no sort.
			FElements.Sort(new TListSortCompare(SylphScene.Units.SylphScene.SortByZ));
		}
		public void Remove(ISylphElement Element)
		{
			FElements.Remove(Element);
		}
		public void Clear()
		{
			FElements.Clear();
		}
		public void Render()
		{
			int I = 0;
			TList SList = new TList();
			// The snapshot means changes an element makes to the scene during its Render take
			// effect on the next pass, not in this loop.
			SList.Assign(FElements, TListAssignOp.laCopy, null);
			for (I = 0; I <= (SList.Count - 1); I++)
			{
				try
				{
					(SList[I] as ISylphElement).Render();
				}
				catch (System.Exception E)
				{
					// Any failure is rethrown as ESylphScript naming the element and the exception
					// type, and rendering stops at that element.
					throw new ESylphScript("Error rendering object " + SList[I].ToString() + " " + E.GetType().Name + ": " + E.Message);
				}
			}
		}
		public void Input(TInputEvent Event, uint Parameter)
		{
			TList SList = new TList();
			SList.Assign(FElements, TListAssignOp.laCopy, null);
			// Only elements implementing ISylphInputHandler receive the event, in the same order
			// as rendering and from a snapshot as in Render.
			foreach (var Obj in SList)
			{
				if (Obj is ISylphInputHandler)
				{
					(Obj as ISylphInputHandler).Input(Event, Parameter);
				}
			}
		}
		public bool Contains([Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))] Borland.Delphi.TClass _Class)
		{
			bool Result = false;
			int I = 0;
			for (I = 0; I <= FElements.Count - 1; I++)
			{
				// IsInstanceOfType also accepts subclasses; the search stops at the first match,
				// and an empty scene returns false.
				if (_Class.InstanceType().IsInstanceOfType(FElements[I]))
				{
					Result = true;
					break;
				}
			}
			return Result;
		}
		[System.Runtime.InteropServices.ComVisibleAttribute(false), System.CLSCompliantAttribute(false)]
		public class TSceneClass : Borland.Delphi.TClass
		{
			/// <summary>
			/// Shared metaclass object; CreateInstance returns a new empty scene.
			/// </summary>
			public static TSceneClass Instance = new TSceneClass();
			public TSceneClass()
			{
				FInstanceTypeHandle = typeof(TScene).TypeHandle;
			}
			static TSceneClass()
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TScene).TypeHandle);
			}
			public virtual object CreateInstance()
			{
				return new TScene();
			}
		}
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public Borland.Delphi.TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.String ClassName(TSceneClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Boolean ClassNameIs(TSceneClass Self, [System.Runtime.InteropServices.In] System.String Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public static Borland.Delphi.TClass ClassParent(TSceneClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Type ClassInfo(TSceneClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Boolean InheritsFrom(TSceneClass Self, Borland.Delphi.TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Reflection.MemberInfo MethodAddress(TSceneClass Self, [System.Runtime.InteropServices.In] System.String AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.String MethodName(TSceneClass Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		public System.Object FieldAddress([System.Runtime.InteropServices.In] System.String AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref System.Object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		/// <summary>
		/// Forces the SylphScene unit's class constructor, the unit that holds SortByZ, to run
		/// before TScene is used.
		/// </summary>
		static TScene()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphScene.Units.SylphScene).TypeHandle);
		}
	}
}
