/*
 * Makes sure the System, Windows and ActiveX types finish static initialization, then calls this
 * type's empty Initialization hook.
 */
using System.Runtime.CompilerServices;
namespace Borland.Vcl.Units
{
	internal sealed class UrlMon
	{
		static UrlMon()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(ActiveX).TypeHandle);
			Initialization();
		}
		internal static void Initialization()
		{
		}
	}
}
