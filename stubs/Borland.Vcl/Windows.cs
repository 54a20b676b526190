// Stand-in for the Win32 API as VCL.NET's Windows unit declares it: handle attributes and records.
// Written from the project's call sites; it is not Microsoft's or Borland's code.
using System;

namespace Borland.Vcl
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class HWNDAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class HDCAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class HMONITORAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class HRESULTAttribute : Attribute { }

	public partial struct tagMSG
	{
	}

	public partial struct tagLOGFONT
	{
	}

	public partial struct tagTEXTMETRIC
	{
	}

	/// <summary>The elements of the set TOwnerDrawState, by ordinal.</summary>
	public enum TOwnerDrawStateFlag : byte { odSelected, odGrayed, odDisabled, odChecked, odFocused, odDefault, odHotLight, odInactive, odNoAccel, odNoFocusRect, odReserved1, odReserved2, odComboBoxEdit };
}
