using System.Runtime.CompilerServices;

namespace fOptions.Units
{
	public sealed class fOptions
	{
		static fOptions()
		{
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Classes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.SysUtils).TypeHandle);
		}
	}
}
