// Stand-in for the VCL.NET ActiveX unit. Written from the project's call sites; it is not Borland's code.
using System;

namespace Borland.Vcl
{
	public partial struct tagSTATSTG
	{
	}
}

namespace Borland.Vcl.Units
{
	public static partial class ActiveX
	{
	}
}
