using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using csgl;
using modmath;
using FmodLib;
using Borland.Delphi;
using Borland.Vcl;
using SylphGLUtil;
using SylphScene;

namespace SylphTypes
{
	#region Public types and variables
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
	internal struct fb
	{
		public string S;
	};
	#endregion
}
