using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using csgl;
using modmath;
using FmodLib;
using Borland.Delphi;
using Borland.Vcl;
using SylphTypes;
using SylphGLUtil;
using SylphTable;

namespace SylphScene
{
	#region Submodule-wide constants, types, and variables
	/// <summary>
	/// Input waiting substates.
	/// </summary>
	public enum TInputWaitState : byte
	{
		iwDrawing, iwWaitDraw, iwWaitScroll, iwScroll, iwWaitDone, iwDone
	}
	#endregion

	#region Internal constants, types, and variables
	/// <summary>
	/// Miscellaneous private constants.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1, Size=1)]
	internal unsafe struct ff
	{
		internal static readonly byte[] IDENT_START = {
			(byte)'A', (byte)'B', (byte)'C', (byte)'D', (byte)'E',
			(byte)'F', (byte)'G', (byte)'H', (byte)'I', (byte)'J',
			(byte)'K', (byte)'L', (byte)'M', (byte)'N', (byte)'O',
			(byte)'P', (byte)'Q', (byte)'R', (byte)'S', (byte)'T',
			(byte)'U', (byte)'V', (byte)'W', (byte)'X', (byte)'Y',
			(byte)'Z', (byte)'_', (byte)'a', (byte)'b', (byte)'c',
			(byte)'d', (byte)'e', (byte)'f', (byte)'g', (byte)'h',
			(byte)'i', (byte)'j', (byte)'k', (byte)'l', (byte)'m',
			(byte)'n', (byte)'o', (byte)'p', (byte)'q', (byte)'r',
			(byte)'s', (byte)'t', (byte)'u', (byte)'v', (byte)'w',
			(byte)'x', (byte)'y', (byte)'z'
		};

		internal static readonly byte[] IDENT_CHARS = {
			(byte)'A', (byte)'B', (byte)'C', (byte)'D', (byte)'E',
			(byte)'F', (byte)'G', (byte)'H', (byte)'I', (byte)'J',
			(byte)'K', (byte)'L', (byte)'M', (byte)'N', (byte)'O',
			(byte)'P', (byte)'Q', (byte)'R', (byte)'S', (byte)'T',
			(byte)'U', (byte)'V', (byte)'W', (byte)'X', (byte)'Y',
			(byte)'Z', (byte)'_', (byte)'a', (byte)'b', (byte)'c',
			(byte)'d', (byte)'e', (byte)'f', (byte)'g', (byte)'h',
			(byte)'i', (byte)'j', (byte)'k', (byte)'l', (byte)'m',
			(byte)'n', (byte)'o', (byte)'p', (byte)'q', (byte)'r',
			(byte)'s', (byte)'t', (byte)'u', (byte)'v', (byte)'w',
			(byte)'x', (byte)'y', (byte)'z', (byte)'0', (byte)'1',
			(byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6',
			(byte)'7', (byte)'8', (byte)'9'
		};
	}

	/// <summary>
	/// Record to pass to script loading of an interpreter.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct fg
	{
		public TStringList SL;
		public TInterpreter Owner;
	};

	/// <summary>
	/// Record to pass to template expansion.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct fh
	{
		public string Template;
	};
	#endregion
}
