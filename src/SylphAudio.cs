/*
 * Runs the class constructors of Classes, SylphTypes and SylphSys before the SylphAudio unit is
 * used. It also defines the audio exception, whose class reference lets ExceptionHelper.CreateFmt
 * build it from a format string and its arguments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;

namespace SylphAudio.Units
{
	/// <summary>
	/// Unit class of SylphAudio (TSylphAudio, TSylphFader in AudioEngine.cs).
	/// </summary>
	[TUnitName("SylphAudio")]
	public sealed class SylphAudio
	{
		/// <summary>
		/// The three RunClassConstructor calls force those units' static setup to run, in this
		/// order, the first time this unit class is touched.
		/// </summary>
		static SylphAudio()
		{
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Classes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphTypes.Units.SylphTypes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphSys.Units.SylphSys).TypeHandle);
		}
	}
}

namespace SylphAudio
{
	/// <summary>
	/// Audio error: an FMOD call that failed.
	/// </summary>
	[TUnitName("SylphAudio")]
	public class ESylphAudio : Exception
	{
		public ESylphAudio(string Message) : base(Message)
		{
		}

		public static Exception CreateFmt(ESylphAudioClass Self, string Msg, object[] Args)
		{
			// Unlike ESylphScript.CreateFmt, this returns the helper's Exception as it is, without
			// a cast.
			return ExceptionHelper.CreateFmt(Self, Msg, Args);
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ESylphAudioClass : TClass
		{
			public static ESylphAudioClass Instance = new ESylphAudioClass();

			public ESylphAudioClass()
			{
				FInstanceTypeHandle = typeof(ESylphAudio).TypeHandle;
			}
		}
	}
}
