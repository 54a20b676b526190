// Stand-in for the Delphi for .NET run-time library (namespace Borland.Delphi): the metaclass base,
// the TObject helper, the attributes and the small types that the project's code calls. Written from
// the call sites; it is not Borland's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Borland.Delphi
{
	/// <summary>The metaclass ("class of T") root: one instance per class, naming the class it stands for.</summary>
	public partial class TClass
	{
		protected internal RuntimeTypeHandle FInstanceTypeHandle;
		protected internal TClass FClassParent;

		public TClass() { }

		public TClass(Type AType) { FInstanceTypeHandle = AType.TypeHandle; }

		public Type InstanceType()
		{
			return Type.GetTypeFromHandle(FInstanceTypeHandle);
		}
	}

	/// <summary>The methods every Delphi object has (TObject), called with the object or its metaclass as Self.</summary>
	public static partial class TObjectHelper
	{
		private static readonly Dictionary<Type, TClass> FMeta = new Dictionary<Type, TClass>();

		/// <summary>Frees an object: it reaches Dispose where the class has one.</summary>
		public static void Free(this object Self)
		{
			if (Self is IDisposable)
				((IDisposable)Self).Dispose();
		}

		/// <summary>The metaclass of a type: its nested metaclass's static instance, else a plain one.</summary>
		public static TClass MetaOf(Type AType)
		{
			if (AType == null) return null;
			lock (FMeta)
			{
				TClass Result;
				if (FMeta.TryGetValue(AType, out Result)) return Result;
				foreach (Type Nested in AType.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!typeof(TClass).IsAssignableFrom(Nested)) continue;
					foreach (FieldInfo F in Nested.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
					{
						TClass Candidate = F.FieldType == Nested ? F.GetValue(null) as TClass : null;
						if (Candidate != null && Candidate.InstanceType() == AType) Result = Candidate;
					}
				}
				if (Result == null) Result = new TClass(AType);
				FMeta[AType] = Result;
				return Result;
			}
		}

		public static TClass ClassType(object Self)
		{
			return MetaOf(Self.GetType());
		}

		public static string ClassName(TClass Self)
		{
			return Self.InstanceType().Name;
		}

		public static bool ClassNameIs(TClass Self, string Name)
		{
			return string.Equals(ClassName(Self), Name, StringComparison.OrdinalIgnoreCase);
		}

		public static TClass ClassParent(TClass Self)
		{
			return Self.FClassParent ?? MetaOf(Self.InstanceType().BaseType);
		}

		public static Type ClassInfo(TClass Self)
		{
			return Self.InstanceType();
		}

		public static bool InheritsFrom(TClass Self, TClass AClass)
		{
			return AClass != null && AClass.InstanceType().IsAssignableFrom(Self.InstanceType());
		}

		public static MemberInfo MethodAddress(TClass Self, string AName)
		{
			return Self.InstanceType().GetMethod(AName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase);
		}

		public static string MethodName(TClass Self, MemberInfo ACode)
		{
			return ACode == null ? "" : ACode.Name;
		}

		public static object FieldAddress(object Self, string AName)
		{
			return Self.GetType().GetField(AName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
		}

		/// <summary>The id a message object carries in its Msg field or property.</summary>
		public static int MessageId(object Message)
		{
			if (Message == null) return -1;
			const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			FieldInfo F = Message.GetType().GetField("Msg", Flags);
			object V = F != null ? F.GetValue(Message) : Message.GetType().GetProperty("Msg", Flags)?.GetValue(Message, null);
			return V == null ? -1 : Convert.ToInt32(V);
		}

		private static readonly Dictionary<KeyValuePair<Type, int>, MethodInfo> FHandlers = new Dictionary<KeyValuePair<Type, int>, MethodInfo>();

		/// <summary>The [MessageMethod(Id)] handler nearest up the class chain from AType, or null.</summary>
		private static MethodInfo HandlerOf(Type AType, int Id)
		{
			KeyValuePair<Type, int> Key = new KeyValuePair<Type, int>(AType, Id);
			MethodInfo Result = null;
			lock (FHandlers)
				if (FHandlers.TryGetValue(Key, out Result)) return Result;
			const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			for (Type T = AType; T != null && Result == null; T = T.BaseType)
				foreach (MethodInfo M in T.GetMethods(Flags))
				{
					MessageMethodAttribute A = (MessageMethodAttribute)Attribute.GetCustomAttribute(M, typeof(MessageMethodAttribute), false);
					if (A != null && A.Message == Id && M.GetParameters().Length == 1) { Result = M; break; }
				}
			lock (FHandlers) FHandlers[Key] = Result;
			return Result;
		}

		/// <summary>Calls the [MessageMethod(id)] handler for the message's id, the nearest up the class chain;
		/// with none, the object's DefaultHandler. A handler whose parameter is a message class of its own gets
		/// that class made from the message (a view on it); what the handler raises comes out as it is.</summary>
		public static void Dispatch(object Self, ref object Message)
		{
			int Id = MessageId(Message);
			MethodInfo M = Id >= 0 ? HandlerOf(Self.GetType(), Id) : null;
			if (M == null) M = Self.GetType().GetMethod("DefaultHandler", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object).MakeByRefType() }, null);
			if (M == null) return;
			Type PT = M.GetParameters()[0].ParameterType;
			if (PT.IsByRef) PT = PT.GetElementType();
			object[] Args = { PT.IsInstanceOfType(Message) ? Message : Activator.CreateInstance(PT, Message) };
			try
			{
				M.Invoke(Self, Args);
			}
			catch (TargetInvocationException E)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(E.InnerException).Throw();
			}
			if (PT.IsInstanceOfType(Message)) Message = Args[0];
		}
	}

	/// <summary>Base of the "strict" type modifiers Delphi attaches to distinct types.</summary>
	public class TUniqueTypeModifier
	{
	}

	/// <summary>A method pointer: code and data.</summary>
	public struct TMethod
	{
		public MemberInfo Code;
		public object Data;
	}

	/// <summary>Win32 BOOL: non-zero is true.</summary>
	public struct LongBool
	{
		private int FValue;

		public static explicit operator LongBool(int Value) { LongBool Result; Result.FValue = Value; return Result; }
		public static explicit operator int(LongBool Value) { return Value.FValue; }
		public static implicit operator bool(LongBool Value) { return Value.FValue != 0; }
		public static implicit operator LongBool(bool Value) { return (LongBool)(Value ? -1 : 0); }
	}

	/// <summary>Days since 30 December 1899, the fraction being the time of day.</summary>
	public struct TDateTime
	{
		private double FValue;

		public static explicit operator TDateTime(double Value) { TDateTime Result; Result.FValue = Value; return Result; }
		public static implicit operator double(TDateTime Value) { return Value.FValue; }
	}

	public enum MethodKind
	{
		mkProcedure, mkFunction, mkConstructor, mkDestructor, mkClassProcedure, mkClassFunction,
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class TUnitNameAttribute : Attribute
	{
		public readonly string UnitName;
		public TUnitNameAttribute(string UnitName) { this.UnitName = UnitName; }
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
	public sealed class TMethodAttribute : Attribute
	{
		public readonly uint Kind;
		public TMethodAttribute(uint Kind) { this.Kind = Kind; }
		public TMethodAttribute(MethodKind Kind) { this.Kind = (uint)Kind; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class TAliasTypeAttribute : Attribute
	{
		public readonly Type AliasType;
		public TAliasTypeAttribute(Type AliasType) { this.AliasType = AliasType; }
	}

	/// <summary>Marks the handler of a window or component message with the message's id.</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class MessageMethodAttribute : Attribute
	{
		public readonly int Message;
		public MessageMethodAttribute(int Message) { this.Message = Message; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class TSetElementTypeAttribute : Attribute
	{
		public readonly Type ElementType;
		public TSetElementTypeAttribute(Type ElementType) { this.ElementType = ElementType; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class TSubrangeAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class TUInt32SubrangeAttribute : Attribute
	{
		public TUInt32SubrangeAttribute(uint Low, uint High, Type BaseType) { }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class TInt32SubrangeAttribute : Attribute
	{
		public TInt32SubrangeAttribute(int Low, int High, Type BaseType) { }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class VariantAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class IInterfaceAttribute : Attribute
	{
	}
}

namespace Borland.Delphi.Design
{
}
