// Stand-in for the VCL.NET Classes unit, the parts the window framework calls: the component
// helper (owner, owned components, name, state, free notifications kept per component), the
// persistent helper, filers, actions, memory streams and the unit's globals. Written from the
// project's call sites; it is not Borland's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Borland.Delphi;

namespace Borland.Vcl
{
	public delegate void THandleExceptionProc(object Sender);
	public delegate void TShowExceptionProc(Exception E);

	public interface IDesignerNotify
	{
		void Notification(Component AnObject, TOperation Operation);
	}

	public interface IPersistentInternalAccess
	{
		void DefineProperties(TFiler Filer);
		MarshalByRefObject GetOwner();
		void AssignTo(MarshalByRefObject Dest);
	}

	public interface IStdInternalAccess
	{
		void SetName(string NewName);
		void GetChildren(TGetChildProc Proc, Component Root);
		Component GetChildOwner();
		Component GetChildParent();
		void Loaded();
		void Notification(Component AComponent, TOperation Operation);
		void PaletteCreated();
		void ReadState(TReader Reader);
		void SetChildOrder(Component Child, int Order);
		void Updating();
		void Updated();
		void ValidateRename(Component AComponent, string CurName, string NewName);
		void ValidateContainer(Component AComponent);
		void ValidateInsert(Component AComponent);
		void WriteState(TWriter Writer);
	}

	/// <summary>What TComponent holds, kept beside each System.ComponentModel.Component.</summary>
	internal sealed class TComponentData
	{
		public Component Owner;
		public string Name = "";
		public object Tag;
		public TComponentState State;
		public TComponentStyle Style;
		public int DesignInfo;
		public TComponentSite Site;
		public readonly List<Component> Components = new List<Component>();
		public readonly List<Component> FreeNotifies = new List<Component>();
	}

	/// <summary>TComponent's methods for System.ComponentModel.Component, called with the component as Self.</summary>
	public static partial class TComponentHelper
	{
		private static readonly ConditionalWeakTable<Component, TComponentData> FData = new ConditionalWeakTable<Component, TComponentData>();

		internal static TComponentData Data(Component Self) { return FData.GetValue(Self, C => new TComponentData()); }

		/// <summary>Tells a component that AComponent is inserted or removed.</summary>
		internal static void Notify(Component Target, Component AComponent, TOperation Operation)
		{
			if (Target is TControl) ((TControl)Target).Notification(AComponent, Operation);
			else if (Target is IStdInternalAccess) ((IStdInternalAccess)Target).Notification(AComponent, Operation);
			else Notification(Target, AComponent, Operation);
		}

		/// <summary>The end of a component's life: free notifications sent, owned components freed, owner left.</summary>
		internal static void Destroy(Component Self)
		{
			Destroying(Self);
			TComponentData D = Data(Self);
			while (D.FreeNotifies.Count > 0)
			{
				Component C = D.FreeNotifies[D.FreeNotifies.Count - 1];
				RemoveFreeNotification(Self, C);
				Notify(C, Self, TOperation.opRemove);
			}
			DestroyComponents(Self);
			if (D.Owner != null) RemoveComponent(D.Owner, Self);
		}

		public static void Create(Component Self, Component AOwner) { if (AOwner != null) InsertComponent(AOwner, Self); }
		public static TComponentState get_ComponentState(Component Self) { return Data(Self).State; }
		public static int get_ComponentCount(Component Self) { return Data(Self).Components.Count; }
		public static Component get_Components(Component Self, int Index) { return Data(Self).Components[Index]; }
		public static Component get_Owner(Component Self) { return Data(Self).Owner; }
		public static MarshalByRefObject GetOwner(Component Self) { return Data(Self).Owner; }
		public static int get_DesignInfo(Component Self) { return Data(Self).DesignInfo; }
		public static void set_DesignInfo(Component Self, int Value) { Data(Self).DesignInfo = Value; }
		public static string GetName(Component Self) { return Data(Self).Name; }
		public static void ChangeName(Component Self, string NewName) { Data(Self).Name = NewName ?? ""; }
		public static bool stored_Name(Component Self) { return (Data(Self).Style & TComponentStyle.csSubComponent) == 0; }
		public static object GetTag(Component Self) { return Data(Self).Tag; }
		public static void SetTag(Component Self, object Value) { Data(Self).Tag = Value; }
		public static string GetNamePath(Component Self) { return GetName(Self); }
		public static Component GetChildOwner(Component Self) { return null; }
		public static Component GetChildParent(Component Self) { return Self; }
		public static Component GetParentComponent(Component Self) { return null; }
		public static bool HasParent(Component Self) { return false; }
		public static void GetChildren(Component Self, TGetChildProc Proc, Component Root) { }
		public static void SetChildOrder(Component Self, Component Child, int Order) { }
		public static void SetParentComponent(Component Self, Component Value) { }
		public static void PaletteCreated(Component Self) { }
		public static void DefineProperties(Component Self, TFiler Filer) { }
		public static void ReadState(Component Self, TReader Reader) { }
		public static void WriteState(Component Self, TWriter Writer) { }
		public static void ValidateInsert(Component Self, Component AComponent) { }
		public static void ValidateContainer(Component Self, Component AComponent) { ValidateInsert(AComponent, Self); }
		public static void UpdateRegistry(TClass Self, bool Register, string ClassID, string ProgID) { }
		public static void Loaded(Component Self) { Data(Self).State &= ~TComponentState.csLoading; }
		public static void Updating(Component Self) { Data(Self).State |= TComponentState.csUpdating; }
		public static void Updated(Component Self) { Data(Self).State &= ~TComponentState.csUpdating; }
		public static void SetSubComponent(Component Self, bool IsSubComponent) { SetStyle(Self, TComponentStyle.csSubComponent, IsSubComponent); }
		public static void SetInline(Component Self, bool Value) { SetState(Self, TComponentState.csInline, Value, false); }
		public static void SetDesignInstance(Component Self, bool Value) { SetState(Self, TComponentState.csDesignInstance, Value, false); }
		public static void SetAncestor(Component Self, bool Value) { SetState(Self, TComponentState.csAncestor, Value, true); }
		public static void SetDesigning(Component Self, bool Value, bool SetChildren) { SetState(Self, TComponentState.csDesigning, Value, SetChildren); }
		public static TComponentSite GetSiteObject(Component Self) { TComponentData D = Data(Self); return D.Site ?? (D.Site = new TComponentSite(Self)); }
		public static void HandleDisposed(Component Self, object Sender, EventArgs Args) { TObjectHelper.Free(Self); }
		public static bool IsImplementorOf(Component Self, object I) { return I != null && object.ReferenceEquals(I, Self); }
		public static TComponentEnumerator GetEnumerator(Component Self) { return new TComponentEnumerator(Self); }
		public static void SetComponentParent(Component Instance, Component Parent) { if (Instance is TControl) ((TControl)Instance).Parent = Parent as TWinControl; }
		public static void ChangeComponentName(Component Instance, string NewName) { SetName(Instance, NewName); }

		private static void SetStyle(Component Self, TComponentStyle Flag, bool Value)
		{
			TComponentData D = Data(Self);
			D.Style = Value ? D.Style | Flag : D.Style & ~Flag;
		}

		private static void SetState(Component Self, TComponentState Flag, bool Value, bool SetChildren)
		{
			TComponentData D = Data(Self);
			D.State = Value ? D.State | Flag : D.State & ~Flag;
			if (SetChildren)
				foreach (Component C in D.Components) SetState(C, Flag, Value, true);
		}

		public static void set_ComponentIndex(Component Self, int Value)
		{
			Component Owner = Data(Self).Owner;
			if (Owner == null) return;
			List<Component> L = Data(Owner).Components;
			L.Remove(Self);
			L.Insert(Math.Max(0, Math.Min(Value, L.Count)), Self);
		}

		/// <summary>
		/// Unlike the VCL's InsertComponent, this stub runs no ValidateRename, so an owner can take
		/// in two components with the same name. It also passes no csDesigning state on to the
		/// inserted component.
		/// </summary>
		public static void InsertComponent(Component Self, Component AComponent)
		{
			ValidateContainer(AComponent, Self);
			TComponentData D = Data(AComponent);
			if (D.Owner != null) RemoveComponent(D.Owner, AComponent);
			Data(Self).Components.Add(AComponent);
			D.Owner = Self;
			Notify(Self, AComponent, TOperation.opInsert);
		}

		public static void RemoveComponent(Component Self, Component AComponent)
		{
			Notify(Self, AComponent, TOperation.opRemove);
			Data(Self).Components.Remove(AComponent);
			Data(AComponent).Owner = null;
		}

		public static void DestroyComponents(Component Self)
		{
			List<Component> L = Data(Self).Components;
			while (L.Count > 0)
			{
				Component C = L[L.Count - 1];
				RemoveComponent(Self, C);
				TObjectHelper.Free(C);
			}
		}

		public static void Destroying(Component Self)
		{
			TComponentData D = Data(Self);
			if ((D.State & TComponentState.csDestroying) != 0) return;
			D.State |= TComponentState.csDestroying;
			foreach (Component C in D.Components.ToArray()) Destroying(C);
		}

		/// <summary>Each of the two is told when the other is freed.</summary>
		public static void FreeNotification(Component Self, Component AComponent)
		{
			if (AComponent == null || AComponent == Self) return;
			if (!Data(Self).FreeNotifies.Contains(AComponent)) Data(Self).FreeNotifies.Add(AComponent);
			if (!Data(AComponent).FreeNotifies.Contains(Self)) Data(AComponent).FreeNotifies.Add(Self);
			Data(Self).State |= TComponentState.csFreeNotification;
		}

		public static void RemoveFreeNotification(Component Self, Component AComponent)
		{
			if (AComponent == null) return;
			Data(Self).FreeNotifies.Remove(AComponent);
			Data(AComponent).FreeNotifies.Remove(Self);
		}

		/// <summary>TComponent's Notification: a removed component leaves the free notifications; owned components hear of it too.</summary>
		public static void Notification(Component Self, Component AComponent, TOperation Operation)
		{
			if (Operation == TOperation.opRemove && AComponent != null) RemoveFreeNotification(Self, AComponent);
			foreach (Component C in Data(Self).Components.ToArray()) Notify(C, AComponent, Operation);
		}

		public static Component FindComponent(Component Self, string AName)
		{
			if (!string.IsNullOrEmpty(AName))
				foreach (Component C in Data(Self).Components)
					if (string.Equals(GetName(C), AName, StringComparison.OrdinalIgnoreCase)) return C;
			return null;
		}

		public static void ValidateRename(Component Self, Component AComponent, string CurName, string NewName)
		{
			Component Found = FindComponent(Self, NewName);
			if (Found != null && Found != AComponent && !string.Equals(CurName, NewName, StringComparison.OrdinalIgnoreCase))
				throw new EComponentError("A component named " + NewName + " already exists");
		}

		/// <summary>
		/// The VCL's SetName does nothing when the name is unchanged and raises EComponentError for
		/// a non-empty name that is not a valid identifier. This stub skips both checks: it only
		/// looks for a duplicate under the owner, then stores any string.
		/// </summary>
		public static void SetName(Component Self, string NewName)
		{
			Component Owner = Data(Self).Owner;
			if (Owner != null) ValidateRename(Owner, Self, GetName(Self), NewName);
			ChangeName(Self, NewName);
		}

		public static bool ExecuteAction(Component Self, TBasicAction Action)
		{
			if (!Action.HandlesTarget(Self)) return false;
			Action.ExecuteTarget(Self);
			return true;
		}

		public static bool UpdateAction(Component Self, TBasicAction Action)
		{
			if (!Action.HandlesTarget(Self)) return false;
			Action.UpdateTarget(Self);
			return true;
		}

		public static bool ReferenceInterface(Component Self, object I, TOperation Operation)
		{
			Component C = I as Component;
			if (C == null) return false;
			if (Operation == TOperation.opInsert) FreeNotification(C, Self); else RemoveFreeNotification(C, Self);
			return true;
		}
	}

	/// <summary>What GetClassHelper gives: the component's own HasParent where it has one.</summary>
	public class TComponentHelperInstance
	{
		private readonly Component FInstance;
		public TComponentHelperInstance(Component Instance) { FInstance = Instance; }
		public bool HasParent() { return FInstance is TControl ? ((TControl)FInstance).HasParent() : TComponentHelper.HasParent(FInstance); }
	}

	public class TComponentSite
	{
		public readonly Component Component;
		public TComponentSite(Component AComponent) { Component = AComponent; }
	}

	public class TComponentEnumerator
	{
		private readonly Component FComponent;
		private int FIndex = -1;
		public TComponentEnumerator(Component AComponent) { FComponent = AComponent; }
		public Component Current { get { return TComponentHelper.get_Components(FComponent, FIndex); } }
		public bool MoveNext() { return ++FIndex < TComponentHelper.get_ComponentCount(FComponent); }
	}

	/// <summary>TPersistent's Assign for any object: the source assigns itself where it knows how, else it is an error.</summary>
	public static partial class TPersistentHelper
	{
		public static void Assign(MarshalByRefObject Self, MarshalByRefObject Source)
		{
			if (Source is IPersistentInternalAccess) ((IPersistentInternalAccess)Source).AssignTo(Self);
			else AssignTo(Source, Self);
		}

		public static void AssignTo(MarshalByRefObject Self, MarshalByRefObject Dest)
		{
			string Name = Self != null ? Self.GetType().Name : "nil";
			throw new InvalidCastException("Cannot assign a " + Name + " to a " + Dest.GetType().Name);
		}

		/// <summary>The designer of the outermost owner; no designers run here, so there is none.</summary>
		public static IDesignerNotify GetRootDesigner(MarshalByRefObject Self) { return null; }
	}

	/// <summary>Reads and writes the defined properties of a component; it keeps what DefineProperty names.</summary>
	public partial class TFiler
	{
		protected readonly Stream FStream;
		internal readonly Dictionary<string, Delegate> FProperties = new Dictionary<string, Delegate>();
		public TFiler(Stream Stream) { FStream = Stream; }
		public virtual void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData) { FProperties[Name] = this is TReader ? (Delegate)ReadData : HasData ? WriteData : null; }
	}

	public partial class TReader : TFiler
	{
		public TReader(Stream Stream) : base(Stream) { }
		/// <summary>
		/// These read raw bytes with no value-type prefix. The VCL's TReader reads a value-type
		/// byte first (vaTrue or vaFalse for booleans, vaInt8, vaInt16 or vaInt32 for integers), so
		/// these methods cannot read a real form stream.
		/// </summary>
		public bool ReadBoolean() { return FStream.ReadByte() > 0; }
		public int ReadInteger() { byte[] B = new byte[4]; FStream.Read(B, 0, 4); return BitConverter.ToInt32(B, 0); }
		public string ReadIdent() { int N = FStream.ReadByte(); byte[] B = new byte[Math.Max(N, 0)]; FStream.Read(B, 0, B.Length); return System.Text.Encoding.ASCII.GetString(B); }
	}

	public partial class TWriter : TFiler
	{
		public TWriter(Stream Stream) : base(Stream) { }
		/// <summary>
		/// This writes four raw bytes. The VCL's TWriter writes a value-type byte followed by the
		/// smallest integer size that holds the value.
		/// </summary>
		public void WriteInteger(int Value) { FStream.Write(BitConverter.GetBytes(Value), 0, 4); }
	}

	/// <summary>An action: the components that handle it as a target carry it out (no OnExecute handler is ever set here).</summary>
	public partial class TBasicAction : Component
	{
		internal TNotifyEvent FOnExecute;
		public TBasicAction(Component AOwner) { TComponentHelper.Create(this, AOwner); }
		public TNotifyEvent get_OnExecute() { return FOnExecute; }
		public virtual bool HandlesTarget(object Target) { return false; }
		public virtual void ExecuteTarget(object Target) { }
		public virtual void UpdateTarget(object Target) { }

		public virtual bool Execute()
		{
			return Units.Forms.Application.ExecuteAction(this) || Units.Forms.Application.DispatchAction(true, this, false);
		}
	}

	public partial class TDataModule : Component
	{
		/// <summary>
		/// For descendant classes, the VCL's TDataModule constructor also loads the components from
		/// the module's form resource. This stub only joins the owner.
		/// </summary>
		public TDataModule(Component AOwner) { TComponentHelper.Create(this, AOwner); }

		public class MetaTDataModule : TClass
		{
			public static MetaTDataModule Instance = new MetaTDataModule();
			public MetaTDataModule() { FInstanceTypeHandle = typeof(TDataModule).TypeHandle; }
			public virtual object Create(Component AOwner) { return new TDataModule(AOwner); }
		}
	}

	public partial class TCustomMemoryStream : TStream
	{
		/// <summary>The stream's buffer: its first Size bytes are the stream's content.</summary>
		public byte[] Memory { get { return ((MemoryStream)FStream).GetBuffer(); } }
	}

	public partial class TMemoryStream : TCustomMemoryStream
	{
		public void SetSize(long NewSize) { SetLength(NewSize); }

		/// <summary>Writes Count bytes of Value, low byte first.</summary>
		public void WriteBuffer(sbyte Value, int Count)
		{
			for (int I = 0; I < Count; I++) WriteByte(I < 8 ? (byte)((long)Value >> (I * 8)) : (byte)(Value < 0 ? 0xFF : 0));
		}
	}

	public abstract partial class TStream
	{
		public void ReadBuffer(byte[] Buffer, int Count)
		{
			int Done = 0, N;
			while (Done < Count && (N = Read(Buffer, Done, Count - Done)) > 0) Done += N;
			// The VCL raises EReadError here, while this stub throws EndOfStreamException.
			if (Done < Count) throw new EndOfStreamException("Stream read error");
		}

		public void WriteBuffer(byte[] Buffer, int Count) { Write(Buffer, 0, Count); }

	}

	public struct TIdentMapEntry
	{
		public int Value;
		public string Name;
	}

	public class EComponentError : Exception
	{
		public EComponentError(string Msg) : base(Msg) { }
	}

	public class EOutOfResources : Exception
	{
		public EOutOfResources(string Msg) : base(Msg) { }
	}

	public class EInvalidOperation : Exception
	{
		public enum TCreateFmtMarker { Default }
		public EInvalidOperation(string Msg) : base(Msg) { }
		public static EInvalidOperation CreateFmt(TCreateFmtMarker Marker, string Msg, object[] Args) { return new EInvalidOperation(Units.SysUtils.Format(Msg, Args)); }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TComponentNameAttribute : Attribute { }
}

namespace Borland.Vcl.Units
{
	public static partial class Classes
	{
		public static THandleExceptionProc ApplicationHandleException;
		public static TShowExceptionProc ApplicationShowException;
		public static TNotifyEvent WakeMainThread;
		public static readonly System.Threading.ReaderWriterLock GlobalNameSpace = new System.Threading.ReaderWriterLock();

		/// <summary>Runs what threads queued for the main thread; nothing queues here (no TThread.Synchronize), so it reports none.</summary>
		public static bool CheckSynchronize(int Timeout) { return false; }

		public static bool DelegatesEqual(Delegate A, Delegate B) { return object.Equals(A, B); }

		/// <summary>Drops the pending references to Root; nothing is read from form files here, so none are pending.</summary>
		public static void RemoveFixupReferences(System.ComponentModel.Component Root, string RootName) { }
	}
}
