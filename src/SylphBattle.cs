/*
 * Battle effects that run as timed steps or as drawn scene elements. TShieldToggle, TGravDisc and
 * TBattleRenderer implement ISylphBattleProcess. Process does the step's work; for the timed ones
 * it records a start time on the first call and then returns whether the duration is still
 * running. Activate and Deactivate add a drawable to an ISylphScene and take it off again.
 * TGravDisc and TGauge draw themselves in Render at the depth FGetZ reports. Each type's static
 * constructor first runs the unit class's static constructor, and each nested MetaClass keeps one
 * Instance whose Create builds the outer type.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Borland.Delphi;
using SylphTypes;
using SylphTexture;
using SylphGLUtil;

namespace SylphBattle.Units
{	
	[Serializable]
	[TUnitName("SylphBattle")]
	public partial class SylphBattle
	{
	}
}

namespace SylphBattle
{
	/// <summary>
	/// One-shot step that copies FHitOn onto the character's ShowHitShield flag; it has nothing to
	/// draw.
	/// </summary>
	[TUnitName("SylphBattle")]
	public class TShieldToggle : object, ISylphBattleProcess
	{
		/// <summary>
		/// Runs the unit class's static constructor before any TShieldToggle member is used, so
		/// unit-level setup always comes first.
		/// </summary>
		static TShieldToggle()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphBattle.Units.SylphBattle).TypeHandle);
		}

		protected internal bool FHitOn;

		protected internal TBattleCharacter FCharacter;

		public TShieldToggle(TBattleCharacter Character, bool ShowHit)
		{
			this.FCharacter = Character;
			this.FHitOn = ShowHit;
		}

		public bool Process()
		{
			this.FCharacter.ShowHitShield = this.FHitOn;
			// Returning false reports the step as finished after a single call; calling Process
			// again just sets the same flag again.
			return false;
		}

		/// <summary>
		/// There is no element, so Activate and Deactivate leave the scene unchanged.
		/// </summary>
		public void Activate(ISylphScene Scene)
		{
		}

		public void Deactivate(ISylphScene Scene)
		{
		}

		/// <summary>
		/// Free and the class-query members below forward to Borland.Delphi's TObjectHelper, giving
		/// this type the usual Delphi object surface.
		/// </summary>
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

		/// <summary>
		/// Class reference for TShieldToggle: the constructor stores the instance type handle,
		/// Instance is made once in the static constructor, and the virtual Create builds an
		/// instance from the same arguments as the real constructor.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaClass : TClass
		{
			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TShieldToggle).TypeHandle;
			}

			public static MetaClass Instance;
			static MetaClass()
			{
				Instance = new MetaClass();
				// Runs TShieldToggle's static constructor after Instance is set, so the outer type
				// and its unit are initialised before the metaclass is used.
				RuntimeHelpers.RunClassConstructor(typeof(TShieldToggle).TypeHandle);
			}

			public virtual object Create(TBattleCharacter Character, bool ShowHit)
			{
				return new TShieldToggle(Character, ShowHit);
			}
		}
	}

	/// <summary>
	/// Disc effect placed on a target that either grows to full size (force) or shrinks to nothing
	/// (gravity) over FDuration.
	/// </summary>
	[TUnitName("SylphBattle")]
	public class TGravDisc : object, ISylphBattleProcess, ISylphStackableElement, ISylphElement
	{
		static TGravDisc()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphBattle.Units.SylphBattle).TypeHandle);
		}

		/// <summary>
		/// Zero means not started yet; Process sets it from SSys.CurrentTime, and Render draws
		/// nothing while it is still zero.
		/// </summary>
		protected internal int FStarted;

		protected internal int FDuration;

		protected internal TDisc FDisc;

		/// <summary>
		/// 1 makes Render scale the disc up from 0 to 1; -1 makes it scale down from 1 to 0.
		/// </summary>
		protected internal int FDirection;

		public TGravDisc(int Duration, bool Force, TBattleCharacter Target)
		{
			this.FDuration = Duration;
			this.FStarted = 0;
			if (Force)
			{
				this.FDirection = 1;
				// The disc's Z is the target image's Z plus 0.2, so the disc gets its own stacking
				// depth next to the character.
				this.FDisc = new TDisc(18, 900f, (float)(Target.FImage.Z + 0.2), SylphTexture.Units.SylphTexture.Get("battle\\force-attack-disc"));
				this.FDisc.Rotation = -75f;
				this.FDisc.BlendType = TBlendType.btAdditive;
				// The force disc is centred on the target's head point, and the gravity disc below
				// on its mid point.
				this.FDisc.X = (Target.CalcHead().X);
				this.FDisc.Y = (Target.CalcHead().Y);
			}
			else
			{
				this.FDirection = -1;
				this.FDisc = new TDisc(18, 300f, (float)(Target.FImage.Z + 0.2), SylphTexture.Units.SylphTexture.Get("battle\\gravity-attack-disc"));
				// Delphi's Random() returns a value in [0, 1), so the gravity disc's tilt falls
				// between -75 and 75 degrees, while the force disc always uses -75.
				this.FDisc.Rotation = (float)(Borland.Delphi.Units.System.Random() * 150d - 75d);
				this.FDisc.BlendType = TBlendType.btTransparent;
				this.FDisc.X = (Target.CalcMid().X);
				this.FDisc.Y = (Target.CalcMid().Y);
			}

		}

		public bool Process()
		{
			if (this.FStarted == 0)
				this.FStarted = (int)SylphSys.Units.SylphSys.SSys.CurrentTime();
			// True while the time since start is at most FDuration, including the moment it equals
			// FDuration.
			return SylphSys.Units.SylphSys.SSys.TimeSince((uint)this.FStarted) <= this.FDuration;
		}

		public void Activate(ISylphScene Scene)
		{
			Scene.Add(this);
		}

		public void Deactivate(ISylphScene Scene)
		{
			Scene.Remove(this);
		}

		public void Render()
		{
			float Progress;
			// Example: FDuration 500 and 250 elapsed give Progress 0.5, so the force disc is at
			// half size and growing while the gravity disc is at half size and shrinking.
			Progress = (float)((double)SylphSys.Units.SylphSys.SSys.TimeSince((uint)this.FStarted) / (double)this.FDuration);
			if (this.FStarted != 0)
			{
				if (this.FDirection == 1)
					this.FDisc.Scale = Progress;
				else
					this.FDisc.Scale = (float)(1d - Progress);
				this.FDisc.Render();
			}

		}

		protected internal float FGetZ()
		{
			// Depth comes from the disc itself, which was built with the target-relative Z.
			return ((ISylphStackableElement)this.FDisc).FGetZ();
		}

		float ISylphStackableElement.FGetZ()
		{
			return FGetZ();
		}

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

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TClass
		{
			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TGravDisc).TypeHandle;
			}

			public static MetaClass Instance;
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TGravDisc).TypeHandle);
			}

			public virtual object Create(int Duration, bool Force, TBattleCharacter Target)
			{
				return new TGravDisc(Duration, Force, Target);
			}
		}
	}

	/// <summary>
	/// Keeps any scene element on screen for a set time. The element is in the scene between
	/// Activate and Deactivate, and Process reports whether Duration has run since its first call.
	/// </summary>
	[TUnitName("SylphBattle")]
	public class TBattleRenderer : object, ISylphBattleProcess
	{
		static TBattleRenderer()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphBattle.Units.SylphBattle).TypeHandle);
		}

		protected internal ISylphElement FElement;

		protected internal int FStarted;

		protected internal int FDuration;

		public TBattleRenderer(ISylphElement Element, int Duration)
		{
			this.FElement = Element;
			this.FDuration = Duration;
			this.FStarted = 0;
		}

		public bool Process()
		{
			if (this.FStarted == 0)
				this.FStarted = (int)SylphSys.Units.SylphSys.SSys.CurrentTime();
			// Same timing rule as TGravDisc: the first call records the start time, and the result
			// stays true until the elapsed time exceeds FDuration.
			return SylphSys.Units.SylphSys.SSys.TimeSince((uint)this.FStarted) <= this.FDuration;
		}

		public void Activate(ISylphScene Scene)
		{
			Scene.Add(this.FElement);
		}

		public void Deactivate(ISylphScene Scene)
		{
			Scene.Remove(this.FElement);
		}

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

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TClass
		{
			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TBattleRenderer).TypeHandle;
			}

			public static MetaClass Instance;
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TBattleRenderer).TypeHandle);
			}

			public virtual object Create(ISylphElement Element, int Duration)
			{
				return new TBattleRenderer(Element, Duration);
			}
		}
	}

	/// <summary>
	/// LayoutKind.Auto leaves field order and packing to the runtime, so the struct has no fixed
	/// memory layout for interop.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct TPotentialTarget
	{
		static TPotentialTarget()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphBattle.Units.SylphBattle).TypeHandle);
		}

		public int Index;
		public float Weight;
	}

	/// <summary>
	/// Horizontal bar gauge drawn at FPosition, with a background bar of full width and a fill bar
	/// whose width is proportional to the drawn value.
	/// </summary>
	[TUnitName("SylphBattle")]
	public class TGauge : object, ISylphStackableElement, ISylphElement
	{
		static TGauge()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphBattle.Units.SylphBattle).TypeHandle);
		}

		protected internal TVertex FPosition;

		protected internal float FWidth;

		protected internal float FMax;

		protected internal float FCurrent;

		/// <summary>
		/// This is the value actually drawn; Render moves it toward FCurrent a little each frame,
		/// so a change in Current animates instead of jumping.
		/// </summary>
		protected internal float FCurrentDraw;

		/// <summary>
		/// Created on the first Render with a fixed height of 8 and reused for both bars, so its
		/// width and colour are set again before each draw.
		/// </summary>
		protected internal TShape FShape;

		public TGauge(TVertex Position, float Width)
		{
			this.FPosition = Position;
			this.FWidth = Width;
		}

		/// <summary>
		/// A dark bar FWidth long and a green one over it for the current value; the drawn value follows
		/// Current at the whole gauge per second.
		/// </summary>
		public void Render()
		{
			// Step is FMax scaled by the frame period over 1000. Example: FMax 100 and a period of
			// 50 give a step of 5, so a drawn value of 60 reaches a Current of 40 in four frames,
			// and Min/Max stop it from overshooting.
			float Step = (float)(this.FMax * SylphSys.Units.SylphSys.SSys.CurrentPeriod() / 1000d);
			if (this.FCurrentDraw < this.FCurrent)
				this.FCurrentDraw = Math.Min(this.FCurrent, this.FCurrentDraw + Step);
			else
				this.FCurrentDraw = Math.Max(this.FCurrent, this.FCurrentDraw - Step);
			if (this.FShape == null)
			{
				this.FShape = new TShape();
				this.FShape.Height = 8f;
			}
			this.FShape.X = this.FPosition.X;
			this.FShape.Y = this.FPosition.Y;
			this.FShape.Z = this.FPosition.Z;
			this.FShape.Width = this.FWidth;
			this.FShape.Colour = 0xC0202020u;
			this.FShape.Render();
			// With FMax at 0 or below only the background bar is drawn, which avoids dividing by
			// zero.
			if (this.FMax > 0)
			{
				// Example: FWidth 200, FCurrentDraw 50 and FMax 100 make the fill bar 100 wide.
				this.FShape.Width = this.FWidth * this.FCurrentDraw / this.FMax;
				this.FShape.Colour = 0xFF20C020u;
				this.FShape.Render();
			}
		}

		[Browsable(false)]
		public float Max
		{
			get
			{
				return this.FMax;
			}
			set
			{
				// Setting Max or Current leaves FCurrentDraw alone; the bar catches up over the
				// next frames.
				this.FMax = value;
			}
		}

		[Browsable(false)]
		public float Current
		{
			get
			{
				return this.FCurrent;
			}
			set
			{
				this.FCurrent = value;
			}
		}

		protected internal float FGetZ()
		{
			// The stacking depth is the gauge position's Z.
			return this.FPosition.Z;
		}

		float ISylphStackableElement.FGetZ()
		{
			return FGetZ();
		}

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
				this.FInstanceTypeHandle = typeof(TGauge).TypeHandle;
			}

			public static MetaClass Instance;
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TGauge).TypeHandle);
			}

			public virtual object Create(TVertex Position, float Width)
			{
				return new TGauge(Position, Width);
			}
		}
	}

	/// <summary>
	/// Battle error: a scene element or battle process that failed.
	/// </summary>
	[TUnitName("SylphBattle")]
	public class ESylphBattle : Exception
	{
		public ESylphBattle(string Message) : base(Message)
		{
		}

		/// <summary>
		/// Builds the exception through Borland.Vcl.ExceptionHelper, formatting Msg with Args; Self
		/// tells it which exception class to create.
		/// </summary>
		public static Exception CreateFmt(ESylphBattleClass Self, string Msg, object[] Args)
		{
			return Borland.Vcl.ExceptionHelper.CreateFmt(Self, Msg, Args);
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ESylphBattleClass : TClass
		{
			/// <summary>
			/// Set by a field initializer when the class is first used, rather than in a static
			/// constructor as the other metaclasses do.
			/// </summary>
			public static ESylphBattleClass Instance = new ESylphBattleClass();

			public ESylphBattleClass()
			{
				this.FInstanceTypeHandle = typeof(ESylphBattle).TypeHandle;
			}
		}
	}
}
