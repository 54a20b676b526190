/*
 * A script error exception, paired with a class reference so that ExceptionHelper.CreateFmt can
 * build one from a format string and its arguments.
 */
using System;
using Borland.Delphi;
using Borland.Vcl;

namespace SylphScript
{
	/// <summary>
	/// Error in a script or while running it.
	/// </summary>
	[TUnitName("SylphScript")]
	public class ESylphScript : Exception
	{
		public ESylphScript(string Msg) : base(Msg) { }

		public static ESylphScript CreateFmt(ESylphScriptClass Self, string Msg, object[] Args)
		{
			// The class reference passed in carries ESylphScript's type handle, set in
			// ESylphScriptClass's constructor, and the result is cast to that type.
			return (ESylphScript)ExceptionHelper.CreateFmt(Self, Msg, Args);
		}

		[System.Runtime.InteropServices.ComVisibleAttribute(false), System.CLSCompliantAttribute(false)]
		public class ESylphScriptClass : TClass
		{
			public static ESylphScriptClass Instance = new ESylphScriptClass();
			public ESylphScriptClass()
			{
				FInstanceTypeHandle = typeof(ESylphScript).TypeHandle;
			}
		}
	}
}
