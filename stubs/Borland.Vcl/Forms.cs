// Stand-in for the VCL.NET Forms unit. Written from the project's call sites; it is not Borland's code.
using System;

namespace Borland.Vcl
{
	/// <summary>The elements of the set TFormState, by ordinal.</summary>
	public enum TFormStateFlag : byte { fsCreating, fsVisible, fsShowing, fsModal, fsCreatedMDIChild, fsActivated };
}
