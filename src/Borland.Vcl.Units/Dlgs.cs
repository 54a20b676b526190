/*
 * Forces the Delphi System unit's static setup to run, then calls an empty Initialization hook.
 */
using System.Runtime.CompilerServices;
namespace Borland.Vcl.Units
{
	public sealed class Dlgs
	{
		static Dlgs()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			Initialization();
		}
		public static void Initialization()
		{
		}
	}
}
