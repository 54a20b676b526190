using System.Runtime.CompilerServices;

namespace SylphEffects.Units
{
	public sealed class SylphEffects
	{
		static SylphEffects()
		{
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphGLUtil.Units.SylphGLUtil).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphTexture.Units.SylphTexture).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphTypes.Units.SylphTypes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphScene.Units.SylphScene).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Types).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Graphics).TypeHandle);
		}
	}
}
