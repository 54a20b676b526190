using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using SylphGLUtil;
using SylphScene;

namespace SylphTypes
{
	#region Public types and variables
	/// <summary>
	/// Input event kinds: keys carry the virtual key (down, up) or the character (press); mouse events the
	/// scene position packed as (Y shl 16) or (X and $FFFF); the wheel the signed notches.
	/// </summary>
	public enum TInputEvent
	{
		/// <summary>
		/// Mouse example: X 100, Y 50 packs to (50 shl 16) or 100, which is 3276900. A negative X
		/// keeps only its low 16 bits.
		/// </summary>
		ieKeyDown, ieKeyUp, ieKeypress, ieMouseDown, ieMouseClick, ieMouseMove, ieMouseWheel
	}

	/// <summary>
	/// Vertex: position and texture coordinates.
	/// </summary>
	public struct TVertex
	{
		public float X;
		public float Y;
		public float Z;
		/// <summary>
		/// Texture coordinates. On a padded texture the picture ends at MaxS/MaxT, not 1.
		/// </summary>
		public float S;
		public float T;
	}

	/// <summary>
	/// Scene holding renderable elements.
	/// </summary>
	public interface ISylphScene
	{
		void Add(ISylphElement Element);
		void Remove(ISylphElement Element);
	}

	/// <summary>
	/// Element drawn in Z order.
	/// </summary>
	public interface ISylphStackableElement : ISylphElement
	{
		float FGetZ();
	}

	/// <summary>
	/// Element whose state goes into saved games.
	/// </summary>
	public interface ISylphPersistant
	{
		/// <summary>
		/// LoadData must accept the string SaveData produced.
		/// </summary>
		string SaveData();
		void LoadData(string Data);
	}

	/// <summary>
	/// Renderable element interface.
	/// </summary>
	public interface ISylphElement
	{
		/// <summary>
		/// Render the instance.
		/// </summary>
		void Render();
	}

	/// <summary>
	/// Input-handling instance interface.
	/// </summary>
	public interface ISylphInputHandler
	{
		/// <summary>
		/// Handle input event.
		/// </summary>
		/// <param name="Event">Event to handle.</param>
		/// <param name="Parameter">Parameter to the event.</param>
		void Input(TInputEvent Event, uint Parameter);
	}

	/// <summary>
	/// Interpreter.
	/// </summary>
	public interface ISylphInterpreter
	{
		/// <summary>
		/// Instance of the scene that executed it.
		/// </summary>
		[Browsable(false)]
		ISylphScene Scene{get;}
		
		/// <summary>
		/// Option setting by name.
		/// </summary>
		[Browsable(false)]
		[IndexerName("Options")]
		string this[string Name]{get;}

		/// <summary>
		/// Reader of Scene.
		/// </summary>
		ISylphScene FGetScene();

		/// <summary>
		/// Reader of the Options indexer.
		/// </summary>
		string FGetOption(string Name);

		/// <summary>
		/// Retrieve options settings.
		/// </summary>
		/// <param name="Name">
		/// Name of the option.
		/// </param>
		/// <returns>
		/// Value of the option.
		/// </returns>
		string FGetConfig(string Name);

		/// <summary>
		/// Begin or proceed with processing wait.
		/// </summary>
		void Proceed();

		/// <summary>
		/// Pause execution.
		/// </summary>
		void Pause();
		
		/// <summary>
		/// Load and start a script.
		/// </summary>
		/// <param name="ScriptName">Name of the script.</param>
		void Load(string ScriptName);
	}
	#endregion

	#region Internal types and variables
	/// <summary>
	/// Record to pass to masked form index getter method.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct MaskedIndexFrame
	{
		public string S;
	};
	#endregion
}
