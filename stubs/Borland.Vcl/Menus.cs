// Stand-in for the VCL.NET Menus unit. Written from the project's call sites; it is not Borland's code.
using System;
using System.ComponentModel;

namespace Borland.Vcl
{
	public partial class TMenuItem
	{
	}
}
