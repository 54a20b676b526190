/*
 * Plain data types for battle animations: TSylphAnimation holds an array of TSylphAnimFrame. Each
 * frame names an image file and carries a rotation, a display duration and a loop-start flag. Both
 * types are marked Serializable and have no behaviour of their own; the object helpers on the
 * frame forward to TObjectHelper.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Borland.Delphi;

namespace SylphBattleType.Units
{	
	[Serializable]
	[TUnitName("SylphBattleType")]
	public partial class SylphBattleType
	{
	}
}

namespace SylphBattleType
{
	/// <summary>
	/// One animation frame, with public fields that other code fills in.
	/// </summary>
	[Serializable]
	[TUnitName("SylphBattleType")]
	public class TSylphAnimFrame : object
	{
		/// <summary>
		/// Runs the SylphBattleType unit class's static constructor before the frame type is used.
		/// </summary>
		static TSylphAnimFrame()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphBattleType.Units.SylphBattleType).TypeHandle);
		}

		public string ImageFile;

		public int ImageRotate;

		/// <summary>
		/// The time this frame stays on screen before the animation moves to the next frame.
		/// </summary>
		public int Duration;

		public bool LoopStart;

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethodAttribute(4u)]
		public static string ClassName(MetaClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4u)]
		public static bool ClassNameIs(MetaClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(MetaClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4u)]
		public static Type ClassInfo(MetaClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4u)]
		public static bool InheritsFrom(MetaClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(MetaClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4u)]
		public static string MethodName(MetaClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaClass : TClass
		{
			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TSylphAnimFrame).TypeHandle;
			}

			public static MetaClass Instance;
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TSylphAnimFrame).TypeHandle);
			}

			/// <summary>
			/// Create takes no arguments, so a new frame starts with a null ImageFile, zero
			/// ImageRotate and Duration, and LoopStart false.
			/// </summary>
			public virtual object Create()
			{
				return new TSylphAnimFrame();
			}
		}
	}

	/// <summary>
	/// Animation read from XML: frames shown in turn for their Duration; after the last, play goes on
	/// from the frame marked LoopStart.
	/// </summary>
	[Serializable]
	[TUnitName("SylphBattleType")]
	public class TSylphAnimation : object
	{
		static TSylphAnimation()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphBattleType.Units.SylphBattleType).TypeHandle);
		}

		/// <summary>
		/// Frames is null until something assigns it.
		/// </summary>
		public TSylphAnimFrame[] Frames;
	}
}
