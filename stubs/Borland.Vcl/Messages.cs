// Stand-in for the VCL.NET Messages unit: message objects handed to window procedures and handlers.
// Written from the project's call sites; it is not Borland's code.
using System;

namespace Borland.Vcl
{
	public partial class TMessage
	{
	}

	public partial class TWMKey
	{
	}
}
