using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using SylphScene;

namespace SylphGLUtil
{
	#region Public types and variables
	/// <summary>
	/// Actual blend of a draw.
	/// </summary>
	public enum TBlendType : byte
	{
		/// <summary>
		/// Alpha blend (interpolate between source and target by alpha ratio).
		/// </summary>
		btTransparent, 
		
		/// <summary>
		/// Additive blend (A parts sum of text then B parts sum of target).
		/// </summary>
		btAdditive, 

		/// <summary>
		/// Multiplicative blend (A parts product of text then B parts sum of target).
		/// </summary>
		btMultiplicative
	}

	/// <summary>
	/// Transition mode of a background image.
	/// </summary>
	public enum TImageTransition : byte
	{
		/// <summary>
		/// Backed by byte, so the values are 0, 1 and 2 in declaration order.
		/// </summary>
		itNone, itFadeIn, itFadeOut
	}
	#endregion

	#region Internal types and variables
	/// <summary>
	/// Record to pass to quad drawing method.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct QuadDrawFrame
	{
		/// <summary>
		/// LayoutKind.Auto lets the runtime order these fields, so this struct cannot be marshalled
		/// to native code or read by offset.
		/// </summary>
		public bool Shadow;
		public uint Colour;
		public float Z;
	}
	#endregion
}
