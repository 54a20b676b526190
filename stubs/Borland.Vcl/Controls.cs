// Stand-in for the VCL.NET Controls unit: the control classes the project's VCL files build on.
// Written from the project's call sites; it is not Borland's code.
using System;
using System.ComponentModel;

namespace Borland.Vcl
{
	public partial class TControl : Component
	{
	}

	public partial class TWinControl : TControl
	{
	}

	public partial class TDragObject
	{
	}

	public partial class TDragDockObject : TDragObject
	{
	}

	public partial class TDockZone
	{
	}

	public partial struct TAlignInfo
	{
	}

	public partial struct THintInfo
	{
	}

	public partial struct TCreateParams
	{
	}

	/// <summary>The elements of the set TControlState, by ordinal.</summary>
	public enum TControlStateFlag : byte { csLButtonDown, csClicked, csPalette, csReadingState, csAlignmentNeeded, csFocusing, csCreating, csPaintCopy, csCustomPaint, csDestroyingHandle, csDocking, csDesignerHide, csPanning, csRecreating, csAligning };

	/// <summary>The elements of the set TControlStyle, by ordinal.</summary>
	public enum TControlStyleFlag : byte { csAcceptsControls, csCaptureMouse, csDesignInteractive, csClickEvents, csFramed, csSetCaption, csOpaque, csDoubleClicks, csFixedWidth, csFixedHeight, csNoDesignVisible, csReplicatable, csNoStdEvents, csDisplayDragImage, csReflector, csActionClient, csMenuEvents, csNeedsBorderPaint, csParentBackground, csPannable, csAlignWithMargins };

	/// <summary>The elements of the set TScalingFlags, by ordinal.</summary>
	public enum TScalingFlag : byte { sfLeft, sfTop, sfWidth, sfHeight, sfFont, sfDesignSize };
}
