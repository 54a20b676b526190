using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Vcl;

namespace SylphScene.Units
{
	public sealed class SylphScene
	{
		internal static readonly uint BIN_SAVE;

		static SylphScene()
		{
			BIN_SAVE = 4056809861;
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Graphics).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphTypes.Units.SylphTypes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Classes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphAudio.Units.SylphAudio).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphGLUtil.Units.SylphGLUtil).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Types).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Windows).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphSys.Units.SylphSys).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphData.Units.SylphData).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.SysUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Math).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphScript.Units.SylphScript).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphTransition.Units.SylphTransition).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphEffects.Units.SylphEffects).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphTexture.Units.SylphTexture).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphArchive.Units.SylphArchive).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.StrUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.DateUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphBattle.Units.SylphBattle).TypeHandle);
		}

		internal static int SortByZ(object Item1, object Item2)
		{
			float E;
			float F;
			if (Item1 is SylphTypes.ISylphStackableElement)
			{
				E = (Item1 as SylphTypes.ISylphStackableElement).FGetZ();
			}
			else
			{
				E = 1;
			}
			if (Item2 is SylphTypes.ISylphStackableElement)
			{
				F = (Item2 as SylphTypes.ISylphStackableElement).FGetZ();
			}
			else
			{
				F = 1;
			}
			int Result;
			float Diff;
			Diff = E - F;
			if (float.IsInfinity(Diff) || float.IsNaN(Diff))
			{
				throw new OverflowException();
			}
			Result = (sbyte)global::System.Math.Sign((double)Diff);
			return Result;
		}
	}
}
