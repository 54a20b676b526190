using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace SylphTransition.Units
{
	public sealed class SylphTransition
	{
		static SylphTransition()
		{
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.SysUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Classes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphScene.Units.SylphScene).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphTypes.Units.SylphTypes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Graphics).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Math).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphSys.Units.SylphSys).TypeHandle);
		}

		public static TSylphTransition GetTransition(string Name, SylphScene.TInterpreter Owner, TStringList Parms)
		{
			TSylphTransition Result = null;
			if (SysUtils.CompareStr(Name, "fadein") == 0)
			{
				Result = new TFadeInTransition(Owner, Parms);
			}
			if (SysUtils.CompareStr(Name, "fadeout") == 0)
			{
				Result = new TFadeOutTransition(Owner, Parms);
			}
			return Result;
		}
	}
}
