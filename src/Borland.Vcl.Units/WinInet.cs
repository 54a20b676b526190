/*
 * Makes sure the System and Windows types finish static initialization, then calls an empty
 * Initialization hook.
 */
using System.Runtime.CompilerServices;
namespace Borland.Vcl.Units
{
	internal sealed class WinInet
	{
		static WinInet()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
			Initialization();
		}
		internal static void Initialization()
		{
		}
	}
}
