using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Borland.Delphi;
using Borland.Vcl;
using SylphTypes;
using SylphGLUtil;

namespace SylphScene
{
	#region Submodule-wide constants, types, and variables
	/// <summary>
	/// Input waiting substates.
	/// </summary>
	public enum TInputWaitState : byte
	{
		/// <summary>
		/// Backed by byte; the states are 0 to 5 in declaration order.
		/// </summary>
		iwDrawing, iwWaitDraw, iwWaitScroll, iwScroll, iwWaitDone, iwDone
	}
	#endregion

	#region Internal constants, types, and variables
	/// <summary>
	/// Miscellaneous private constants.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1, Size=1)]
	internal unsafe struct IdentCharSets
	{
		/// <summary>Identifier start characters (A-Z a-z _) as a 256-bit set: bit C and 7 of byte C shr 3.</summary>
		internal static readonly byte[] IDENT_START = {
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xFE, 0xFF, 0xFF, 0x87, 0xFE, 0xFF, 0xFF, 0x07,
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
		};

		/// <summary>Identifier characters (A-Z a-z _ 0-9), the same layout.</summary>
		internal static readonly byte[] IDENT_CHARS = {
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xFF, 0x03, 0xFE, 0xFF, 0xFF, 0x87, 0xFE, 0xFF, 0xFF, 0x07,
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
		};
	}

	/// <summary>
	/// Record to pass to script loading of an interpreter.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct ScriptLoadFrame
	{
		public TStringList SL;
		/// <summary>
		/// LayoutKind.Auto leaves the field order to the runtime, so this struct cannot be
		/// marshalled to native code.
		/// </summary>
		public TInterpreter Owner;
	};

	/// <summary>
	/// Record to pass to template expansion.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct TemplateFrame
	{
		public string Template;
	};
	#endregion
}
