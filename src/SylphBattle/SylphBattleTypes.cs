using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using SylphScene;
using SylphGLUtil;
using SylphTypes;
using SylphBattleType;

namespace SylphBattle
{
	#region Submodule-wide constants, types, and variables
	/// <summary>
	/// Action to take in one side during battle.
	/// </summary>
	public enum TBattleAction : byte
	{
		/// <summary>
		/// Two runs of type, action and target, for P1 and then P2, with baDone last. As a byte
		/// enum the values are 0 to 6.
		/// </summary>
		baP1Type, baP1Action, baP1Target,
		baP2Type, baP2Action, baP2Target,
		baDone,
	}

	/// <summary>
	/// Delegate to a callback method.
	/// </summary>
	public delegate void TCallback();

	/// <summary>
	/// Delegate to a callback method when choice is made.
	/// </summary>
	public delegate void TChoiceCallback(int Choice);

	/// <summary>
	/// Delegate to a callback method when target is chosen.
	/// </summary>
	public delegate void TTargetCallback(int Side, int Target);
	#endregion

	#region ISylphBattleProcess interface declaration
	/// <summary>
	/// Battle process interface.
	/// </summary>
	public interface ISylphBattleProcess
	{
		/// <summary>
		/// Tick process event.
		/// </summary>
		bool Process();

		/// <summary>
		/// Activate the process.
		/// </summary>
		/// <param name="Scene">Scene to run the process in.</param>
		void Activate(ISylphScene Scene);

		/// <summary>
		/// Deactivate the process.
		/// </summary>
		/// <param name="Scene">Scene to stop the process in.</param>
		void Deactivate(ISylphScene Scene);
	}
	#endregion

	#region Internal types and variables
	/// <summary>
	/// Record to pass to composite process event.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct CompositeFrame
	{
		/// <summary>
		/// Auto layout lets the runtime order the fields, so these structs cannot be marshalled to
		/// native code.
		/// </summary>
		public TCompositeProcess Composite;
		public TBattleCharacter SourceChar;
	};

	/// <summary>
	/// Record to pass to spell composite process event.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct SpellCompositeFrame
	{
		/// <summary>
		/// Three composites held together with the character they are for.
		/// </summary>
		public TCompositeProcess Pre, Comp, Post;
		public TBattleCharacter SourceChar;
	};

	/// <summary>
	/// Record to pass to action data creation.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct SetupFrame
	{
		public TBattleCharacter Chr;
	};
	#endregion
}
