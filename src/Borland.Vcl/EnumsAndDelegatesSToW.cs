/*
 * Declares value types and callback signatures used across the library: ordinal enums, bit-flag
 * sets, subrange bounds and event delegates. Set enums such as TTextFormat and TTypeKinds give one
 * bit to each member of an ordinal enum, the one named in TSetElementType, so bit n stands for
 * member n and the two lists must stay aligned. Subrange enums state their bounds twice, as
 * MinValue/MaxValue members and as the subrange attribute's arguments, and the two agree in every
 * case here. Most enums number their members implicitly from 0, so declaration order fixes every
 * stored value. Delegates with ref parameters let a handler write a result back to its caller,
 * such as Allow, DragObject or Message.
 */
using Borland.Delphi;
using System;
using System.IO;
using System.Windows.Forms;

namespace Borland.Vcl
{
	/// <summary>
	/// Stream ownership mode.
	/// </summary>
	public enum TStreamOwnership : byte
	{
		/// <summary>
		/// Numbering is implicit, so soReference is 0 and is the value of any unassigned field of
		/// this type; soOwned is 1.
		/// </summary>
		soReference,
		soOwned,
	};

	/// <summary>
	/// Length of a Soundex code.
	/// </summary>
	[TUInt32Subrange(1u, 2147483647u, typeof(uint))]
	[TSubrange]
	public enum TSoundexLength : uint
	{
		/// <summary>
		/// MinValue matches the attribute's lower bound of 1u. default(TSoundexLength) is 0, below
		/// this bound, so a value is in range only once it is set to 1 or more.
		/// </summary>
		MinValue = 1,
		/// <summary>
		/// 2147483647 equals int.MaxValue, so every in-range value also fits a signed 32-bit int
		/// even though the backing type is uint.
		/// </summary>
		MaxValue = 2147483647u,
	}

	/// <summary>
	/// Set of TTextFormats.
	/// </summary>
	[Serializable]
	[Flags]
	[TSetElementType(typeof(TTextFormats))]
	public enum TTextFormat : uint
	{
		/// <summary>
		/// Each flag is 1 &lt;&lt; n, where n is the ordinal of the same-named TTextFormats member;
		/// tfBottom is ordinal 0, so it is 1 &lt;&lt; 0 = 1.
		/// </summary>
		tfBottom           = 1 << 0,
		tfCalcRect         = 1 << 1,
		/// <summary>
		/// Worked combination: tfCenter | tfSingleLine | tfVerticalCenter = 4 + 16384 + 65536 =
		/// 81924.
		/// </summary>
		tfCenter           = 1 << 2,
		tfEditControl      = 1 << 3,
		tfEndEllipsis      = 1 << 4,
		tfPathEllipsis     = 1 << 5,
		tfExpandTabs       = 1 << 6,
		tfExternalLeading  = 1 << 7,
		/// <summary>
		/// tfLeft is 1 &lt;&lt; 8 = 256. tfLeft, tfCenter and tfRight are separate bits, so the
		/// type itself lets more than one be set at once.
		/// </summary>
		tfLeft             = 1 << 8,
		tfModifyString     = 1 << 9,
		tfNoClip           = 1 << 10,
		tfNoPrefix         = 1 << 11,
		tfRight            = 1 << 12,
		tfRtlReading       = 1 << 13,
		tfSingleLine       = 1 << 14,
		tfTop              = 1 << 15,
		tfVerticalCenter   = 1 << 16,
		/// <summary>
		/// The highest bit used is 17 (131072), so all 18 flags together make 262143, well inside
		/// the uint backing type.
		/// </summary>
		tfWordBreak        = 1 << 17,
	}

	/// <summary>
	/// Text drawing flag.
	/// </summary>
	public enum TTextFormats : byte
	{
		/// <summary>
		/// Ordinal counterpart of TTextFormat: member n here corresponds to flag 1 &lt;&lt; n
		/// there, so both lists must keep the same 18 members in the same order.
		/// </summary>
		tfBottom,
		tfCalcRect,
		tfCenter,
		tfEditControl,
		tfEndEllipsis,
		tfPathEllipsis,
		tfExpandTabs,
		tfExternalLeading,
		tfLeft,
		tfModifyString,
		tfNoClip,
		tfNoPrefix,
		tfRight,
		tfRtlReading,
		tfSingleLine,
		tfTop,
		tfVerticalCenter,
		/// <summary>
		/// tfWordBreak is ordinal 17, matching TTextFormat.tfWordBreak = 1 &lt;&lt; 17; a new
		/// member here would need a flag at 1 &lt;&lt; 18 there.
		/// </summary>
		tfWordBreak,
	};

	/// <summary>
	/// Button visual state.
	/// </summary>
	public enum TThemedButton : byte
	{
		/// <summary>
		/// Like every per-element TThemed enum in this file, it opens with a DontCare member at 0
		/// and a Root member at 1, so default(TThemedButton) is tbButtonDontCare.
		/// </summary>
		tbButtonDontCare,
		tbButtonRoot,
		/// <summary>
		/// Push buttons take Normal, Hot, Pressed, Disabled, Defaulted (2 to 6). Radio and check
		/// boxes then take four states per check condition: radio unchecked is 7 to 10 and radio
		/// checked is 11 to 14.
		/// </summary>
		tbPushButtonNormal,
		tbPushButtonHot,
		tbPushButtonPressed,
		tbPushButtonDisabled,
		tbPushButtonDefaulted,
		tbRadioButtonUncheckedNormal,
		tbRadioButtonUncheckedHot,
		tbRadioButtonUncheckedPressed,
		tbRadioButtonUncheckedDisabled,
		tbRadioButtonCheckedNormal,
		tbRadioButtonCheckedHot,
		tbRadioButtonCheckedPressed,
		tbRadioButtonCheckedDisabled,
		tbCheckBoxUncheckedNormal,
		tbCheckBoxUncheckedHot,
		tbCheckBoxUncheckedPressed,
		tbCheckBoxUncheckedDisabled,
		tbCheckBoxCheckedNormal,
		tbCheckBoxCheckedHot,
		tbCheckBoxCheckedPressed,
		tbCheckBoxCheckedDisabled,
		tbCheckBoxMixedNormal,
		tbCheckBoxMixedHot,
		tbCheckBoxMixedPressed,
		tbCheckBoxMixedDisabled,
		tbGroupBoxNormal,
		tbGroupBoxDisabled,
		/// <summary>
		/// tbUserButton is 29, the last of 30 members.
		/// </summary>
		tbUserButton,
	};

	/// <summary>
	/// Clock visual state.
	/// </summary>
	public enum TThemedClock : byte
	{
		tcClockDontCare,
		tcClockRoot,
		tcTimeNormal,
	};

	/// <summary>
	/// Combo Box visual state.
	/// </summary>
	public enum TThemedComboBox : byte
	{
		tcComboBoxDontCare,
		tcComboBoxRoot,
		tcDropDownButtonNormal,
		tcDropDownButtonHot,
		tcDropDownButtonPressed,
		tcDropDownButtonDisabled,
	};

	/// <summary>
	/// Edit control visual state.
	/// </summary>
	public enum TThemedEdit : byte
	{
		teEditDontCare,
		teEditRoot,
		teEditTextNormal,
		teEditTextHot,
		teEditTextSelected,
		teEditTextDisabled,
		teEditTextFocused,
		teEditTextReadOnly,
		teEditTextAssist,
		teEditCaret,
	};

	/// <summary>
	/// Common themed component visual state.
	/// </summary>
	public enum TThemedElement : byte
	{
		/// <summary>
		/// Element kinds run from teButton = 0 to teWindow = 23. Each has a matching per-element
		/// TThemed enum in this file, such as teButton with TThemedButton. This enum has no
		/// DontCare or Root entry, so its default is teButton.
		/// </summary>
		teButton,
		teClock,
		teComboBox,
		teEdit,
		teExplorerBar,
		teHeader,
		teListView,
		teMenu,
		tePage,
		teProgress,
		teRebar,
		teScrollBar,
		teSpin,
		teStartPanel,
		teStatus,
		teTab,
		teTaskBand,
		teTaskBar,
		teToolBar,
		teToolTip,
		teTrackBar,
		teTrayNotify,
		teTreeview,
		/// <summary>
		/// teWindow is ordinal 23, the highest of the 24 members.
		/// </summary>
		teWindow,
	};

	/// <summary>
	/// Explorer bar visual state.
	/// </summary>
	public enum TThemedExplorerBar : byte
	{
		tebExplorerBarDontCare,
		tebExplorerBarRoot,
		/// <summary>
		/// Header background, close and pin parts each take only Normal, Hot and Pressed, with no
		/// Disabled state; the 33 members run from 0 to 32.
		/// </summary>
		tebHeaderBackgroundNormal,
		tebHeaderBackgroundHot,
		tebHeaderBackgroundPressed,
		tebHeaderCloseNormal,
		tebHeaderCloseHot,
		tebHeaderClosePressed,
		tebHeaderPinNormal,
		tebHeaderPinHot,
		tebHeaderPinPressed,
		tebHeaderPinSelectedNormal,
		tebHeaderPinSelectedHot,
		tebHeaderPinSelectedPressed,
		tebIEBarMenuNormal,
		tebIEBarMenuHot,
		tebIEBarMenuPressed,
		tebNormalGroupBackground,
		tebNormalGroupCollapseNormal,
		tebNormalGroupCollapseHot,
		tebNormalGroupCollapsePressed,
		tebNormalGroupExpandNormal,
		tebNormalGroupExpandHot,
		tebNormalGroupExpandPressed,
		tebNormalGroupHead,
		tebSpecialGroupBackground,
		tebSpecialGroupCollapseSpecial,
		tebSpecialGroupCollapseHot,
		tebSpecialGroupCollapsePressed,
		tebSpecialGroupExpandSpecial,
		tebSpecialGroupExpandHot,
		tebSpecialGroupExpandPressed,
		tebSpecialGroupHead,
	};

	/// <summary>
	/// List view header visual state.
	/// </summary>
	public enum TThemedHeader : byte
	{
		thHeaderDontCare,
		thHeaderRoot,
		thHeaderItemNormal,
		thHeaderItemHot,
		thHeaderItemPressed,
		thHeaderItemLeftNormal,
		thHeaderItemLeftHot,
		thHeaderItemLeftPressed,
		thHeaderItemRightNormal,
		thHeaderItemRightHot,
		thHeaderItemRightPressed,
		/// <summary>
		/// The two sort-arrow entries, 11 and 12, are named by arrow direction, not by interaction
		/// state.
		/// </summary>
		thHeaderSortArrowSortedUp,
		thHeaderSortArrowSortedDown,
	};

	/// <summary>
	/// List view visual state.
	/// </summary>
	public enum TThemedListview : byte
	{
		tlListviewDontCare,
		tlListviewRoot,
		tlListItemNormal,
		tlListItemHot,
		tlListItemSelected,
		tlListItemDisabled,
		tlListItemSelectedNotFocus,
		tlListGroup,
		tlListDetail,
		tlListSortDetail,
		tlEmptyText,
	};

	/// <summary>
	/// Menu visual state.
	/// </summary>
	public enum TThemedMenu : byte
	{
		tmMenuDontCare,
		tmMenuRoot,
		tmMenuItemNormal,
		tmMenuItemSelected,
		tmMenuItemDemoted,
		tmMenuDropDown,
		tmMenuBarItem,
		tmMenuBarDropDown,
		tmChevron,
		tmSeparator,
	};

	/// <summary>
	/// Page visual state.
	/// </summary>
	public enum TThemedPage : byte
	{
		/// <summary>
		/// Vertical up and down parts come first (tpUpNormal 2 to tpDownDisabled 9), then
		/// horizontal ones (10 to 17), each in Normal, Hot, Pressed, Disabled order.
		/// </summary>
		tpPageDontCare,
		tpPageRoot,
		tpUpNormal,
		tpUpHot,
		tpUpPressed,
		tpUpDisabled,
		tpDownNormal,
		tpDownHot,
		tpDownPressed,
		tpDownDisabled,
		tpUpHorzNormal,
		tpUpHorzHot,
		tpUpHorzPressed,
		tpUpHorzDisabled,
		tpDownHorzNormal,
		tpDownHorzHot,
		tpDownHorzPressed,
		tpDownHorzDisabled,
	};

	/// <summary>
	/// Progress bar visual state.
	/// </summary>
	public enum TThemedProgress : byte
	{
		tpProgressDontCare,
		tpProgressRoot,
		tpBar,
		tpBarVert,
		tpChunk,
		tpChunkVert,
	};

	/// <summary>
	/// Rebar visual state.
	/// </summary>
	public enum TThemedRebar : byte
	{
		trRebarDontCare,
		trRebarRoot,
		trGripper,
		trGripperVert,
		trBandNormal,
		trBandHot,
		trBandPressed,
		trBandDisabled,
		trBandChecked,
		trBandHotChecked,
		trChevronNormal,
		trChevronHot,
		trChevronPressed,
		trChevronDisabled,
		trChevronVertNormal,
		trChevronVertHot,
		trChevronVertPressed,
		trChevronVertDisabled,
	};

	/// <summary>
	/// Scroll bar visual state.
	/// </summary>
	public enum TThemedScrollBar : byte
	{
		tsScrollBarDontCare,
		tsScrollBarRoot,
		/// <summary>
		/// Arrow, thumb, track and gripper parts each take four states in Normal, Hot, Pressed,
		/// Disabled order. A part's k-th state is its Normal value plus k, for example
		/// tsArrowBtnUpNormal 2 and tsArrowBtnUpDisabled 5, then tsArrowBtnDownNormal 6.
		/// </summary>
		tsArrowBtnUpNormal,
		tsArrowBtnUpHot,
		tsArrowBtnUpPressed,
		tsArrowBtnUpDisabled,
		tsArrowBtnDownNormal,
		tsArrowBtnDownHot,
		tsArrowBtnDownPressed,
		tsArrowBtnDownDisabled,
		tsArrowBtnLeftNormal,
		tsArrowBtnLeftHot,
		tsArrowBtnLeftPressed,
		tsArrowBtnLeftDisabled,
		tsArrowBtnRightNormal,
		tsArrowBtnRightHot,
		tsArrowBtnRightPressed,
		tsArrowBtnRightDisabled,
		tsThumbBtnHorzNormal,
		tsThumbBtnHorzHot,
		tsThumbBtnHorzPressed,
		tsThumbBtnHorzDisabled,
		tsThumbBtnVertNormal,
		tsThumbBtnVertHot,
		tsThumbBtnVertPressed,
		tsThumbBtnVertDisabled,
		tsLowerTrackHorzNormal,
		tsLowerTrackHorzHot,
		tsLowerTrackHorzPressed,
		tsLowerTrackHorzDisabled,
		tsUpperTrackHorzNormal,
		tsUpperTrackHorzHot,
		tsUpperTrackHorzPressed,
		tsUpperTrackHorzDisabled,
		tsLowerTrackVertNormal,
		tsLowerTrackVertHot,
		tsLowerTrackVertPressed,
		tsLowerTrackVertDisabled,
		tsUpperTrackVertNormal,
		tsUpperTrackVertHot,
		tsUpperTrackVertPressed,
		tsUpperTrackVertDisabled,
		tsGripperHorzNormal,
		tsGripperHorzHot,
		tsGripperHorzPressed,
		tsGripperHorzDisabled,
		tsGripperVertNormal,
		tsGripperVertHot,
		tsGripperVertPressed,
		tsGripperVertDisabled,
		tsSizeBoxRightAlign,
		/// <summary>
		/// tsSizeBoxLeftAlign is 51, the last of 52 members; the two size-box entries have no state
		/// variants.
		/// </summary>
		tsSizeBoxLeftAlign,
	};

	/// <summary>
	/// Spin control visual state.
	/// </summary>
	public enum TThemedSpin : byte
	{
		/// <summary>
		/// Same layout as TThemedPage: vertical up and down parts at 2 to 9, horizontal ones at 10
		/// to 17, with four states each.
		/// </summary>
		tsSpinDontCare,
		tsSpinRoot,
		tsUpNormal,
		tsUpHot,
		tsUpPressed,
		tsUpDisabled,
		tsDownNormal,
		tsDownHot,
		tsDownPressed,
		tsDownDisabled,
		tsUpHorzNormal,
		tsUpHorzHot,
		tsUpHorzPressed,
		tsUpHorzDisabled,
		tsDownHorzNormal,
		tsDownHorzHot,
		tsDownHorzPressed,
		tsDownHorzDisabled,
	};

	/// <summary>
	/// Start Panel visual state.
	/// </summary>
	public enum TThemedStartPanel : byte
	{
		tspStartPanelDontCare,
		tspStartPanelRoot,
		tspUserPane,
		tspMorePrograms,
		tspMoreProgramsArrowNormal,
		tspMoreProgramsArrowHot,
		tspMoreProgramsArrowPressed,
		tspProgList,
		tspProgListSeparator,
		tspPlacesList,
		tspPlacesListSeparator,
		tspLogOff,
		tspLogOffButtonsNormal,
		tspLogOffButtonsHot,
		tspLogOffButtonsPressed,
		tspUserPicture,
		tspPreview,
	};

	/// <summary>
	/// Status bar visual state.
	/// </summary>
	public enum TThemedStatus : byte
	{
		tsStatusDontCare,
		tsStatusRoot,
		tsPane,
		tsGripperPane,
		tsGripper,
	};

	/// <summary>
	/// Tab visual state.
	/// </summary>
	public enum TThemedTab : byte
	{
		ttTabDontCare,
		ttTabRoot,
		/// <summary>
		/// Each tab-item variant takes five states in Normal, Hot, Selected, Disabled, Focused
		/// order, so ttTabItemNormal is 2 and ttTabItemLeftEdgeNormal is 7.
		/// </summary>
		ttTabItemNormal,
		ttTabItemHot,
		ttTabItemSelected,
		ttTabItemDisabled,
		ttTabItemFocused,
		ttTabItemLeftEdgeNormal,
		ttTabItemLeftEdgeHot,
		ttTabItemLeftEdgeSelected,
		ttTabItemLeftEdgeDisabled,
		ttTabItemLeftEdgeFocused,
		ttTabItemRightEdgeNormal,
		ttTabItemRightEdgeHot,
		ttTabItemRightEdgeSelected,
		ttTabItemRightEdgeDisabled,
		ttTabItemRightEdgeFocused,
		ttTabItemBothEdgeNormal,
		ttTabItemBothEdgeHot,
		ttTabItemBothEdgeSelected,
		ttTabItemBothEdgeDisabled,
		ttTabItemBothEdgeFocused,
		ttTopTabItemNormal,
		ttTopTabItemHot,
		ttTopTabItemSelected,
		ttTopTabItemDisabled,
		ttTopTabItemFocused,
		ttTopTabItemLeftEdgeNormal,
		ttTopTabItemLeftEdgeHot,
		ttTopTabItemLeftEdgeSelected,
		ttTopTabItemLeftEdgeDisabled,
		ttTopTabItemLeftEdgeFocused,
		ttTopTabItemRightEdgeNormal,
		ttTopTabItemRightEdgeHot,
		ttTopTabItemRightEdgeSelected,
		ttTopTabItemRightEdgeDisabled,
		ttTopTabItemRightEdgeFocused,
		ttTopTabItemBothEdgeNormal,
		ttTopTabItemBothEdgeHot,
		ttTopTabItemBothEdgeSelected,
		ttTopTabItemBothEdgeDisabled,
		ttTopTabItemBothEdgeFocused,
		ttPane,
		/// <summary>
		/// Eight variants of five states make 40 tab-item values (2 to 41); ttPane is 42 and ttBody
		/// is 43, the last of 44 members.
		/// </summary>
		ttBody,
	};

	/// <summary>
	/// Task band visual state.
	/// </summary>
	public enum TThemedTaskBand : byte
	{
		ttbTaskBandDontCare,
		ttbTaskBandRoot,
		ttbGroupCount,
		ttbFlashButton,
		ttpFlashButtonGroupMenu,
	};

	/// <summary>
	/// Task bar visual state.
	/// </summary>
	public enum TThemedTaskBar : byte
	{
		ttTaskBarDontCare,
		ttTaskBarRoot,
		ttbTimeNormal,
	};

	/// <summary>
	/// Tool bar visual state.
	/// </summary>
	public enum TThemedToolBar : byte
	{
		ttbToolBarDontCare,
		ttbToolBarRoot,
		/// <summary>
		/// Button-like parts take six states in Normal, Hot, Pressed, Disabled, Checked, CheckedHot
		/// order, so ttbButtonNormal is 2 and ttbDropDownButtonNormal is 8.
		/// </summary>
		ttbButtonNormal,
		ttbButtonHot,
		ttbButtonPressed,
		ttbButtonDisabled,
		ttbButtonChecked,
		ttbButtonCheckedHot,
		ttbDropDownButtonNormal,
		ttbDropDownButtonHot,
		ttbDropDownButtonPressed,
		ttbDropDownButtonDisabled,
		ttbDropDownButtonChecked,
		ttbDropDownButtonCheckedHot,
		ttbSplitButtonNormal,
		ttbSplitButtonHot,
		ttbSplitButtonPressed,
		ttbSplitButtonDisabled,
		ttbSplitButtonChecked,
		ttbSplitButtonCheckedHot,
		ttbSplitButtonDropDownNormal,
		ttbSplitButtonDropDownHot,
		ttbSplitButtonDropDownPressed,
		ttbSplitButtonDropDownDisabled,
		ttbSplitButtonDropDownChecked,
		ttbSplitButtonDropDownCheckedHot,
		ttbSeparatorNormal,
		ttbSeparatorHot,
		ttbSeparatorPressed,
		ttbSeparatorDisabled,
		ttbSeparatorChecked,
		ttbSeparatorCheckedHot,
		ttbSeparatorVertNormal,
		ttbSeparatorVertHot,
		ttbSeparatorVertPressed,
		ttbSeparatorVertDisabled,
		ttbSeparatorVertChecked,
		/// <summary>
		/// ttbSeparatorVertCheckedHot is 37, the last of 38 members.
		/// </summary>
		ttbSeparatorVertCheckedHot,
	};

	/// <summary>
	/// Tooltip visual state.
	/// </summary>
	public enum TThemedToolTip : byte
	{
		tttToolTipDontCare,
		tttToolTipRoot,
		tttStandardNormal,
		tttStandardLink,
		tttStandardTitleNormal,
		tttStandardTitleLink,
		tttBaloonNormal,
		tttBaloonLink,
		tttBaloonTitleNormal,
		tttBaloonTitleLink,
		tttCloseNormal,
		tttCloseHot,
		tttClosePressed,
	};

	/// <summary>
	/// Track bar visual state.
	/// </summary>
	public enum TThemedTrackBar : byte
	{
		ttbTrackBarDontCare,
		ttbTrackBarRoot,
		ttbTrack,
		ttbTrackVert,
		/// <summary>
		/// Thumb parts take five states, and here Focused comes before Disabled. So ttbThumbNormal
		/// is 4, ttbThumbDisabled is 8 and ttbThumbBottomNormal is 9.
		/// </summary>
		ttbThumbNormal,
		ttbThumbHot,
		ttbThumbPressed,
		ttbThumbFocused,
		ttbThumbDisabled,
		ttbThumbBottomNormal,
		ttbThumbBottomHot,
		ttbThumbBottomPressed,
		ttbThumbBottomFocused,
		ttbThumbBottomDisabled,
		ttbThumbTopNormal,
		ttbThumbTopHot,
		ttbThumbTopPressed,
		ttbThumbTopFocused,
		ttbThumbTopDisabled,
		ttbThumbVertNormal,
		ttbThumbVertHot,
		ttbThumbVertPressed,
		ttbThumbVertFocused,
		ttbThumbVertDisabled,
		ttbThumbLeftNormal,
		ttbThumbLeftHot,
		ttbThumbLeftPressed,
		ttbThumbLeftFocused,
		ttbThumbLeftDisabled,
		ttbThumbRightNormal,
		ttbThumbRightHot,
		ttbThumbRightPressed,
		ttbThumbRightFocused,
		ttbThumbRightDisabled,
		ttbThumbTics,
		ttbThumbTicsVert,
	};

	/// <summary>
	/// Tray notify visual state.
	/// </summary>
	public enum TThemedTrayNotify : byte
	{
		ttnTrayNotifyDontCare,
		ttnTrayNotifyRoot,
		ttnBackground,
		ttnAnimBackground,
	};

	/// <summary>
	/// Tree view visual state.
	/// </summary>
	public enum TThemedTreeview : byte
	{
		ttTreeviewDontCare,
		ttTreeviewRoot,
		ttItemNormal,
		ttItemHot,
		ttItemSelected,
		ttItemDisabled,
		ttItemSelectedNotFocus,
		ttGlyphClosed,
		ttGlyphOpened,
		ttBranch,
	};

	/// <summary>
	/// Window visual state.
	/// </summary>
	public enum TThemedWindow : byte
	{
		twWindowDontCare,
		twWindowRoot,
		/// <summary>
		/// Caption parts take Active, Inactive, Disabled; frame parts take Active, Inactive; button
		/// and scroll parts take Normal, Hot, Pushed, Disabled. All values run on without gaps from
		/// 2.
		/// </summary>
		twCaptionActive,
		twCaptionInactive,
		twCaptionDisabled,
		twSmallCaptionActive,
		twSmallCaptionInactive,
		twSmallCaptionDisabled,
		twMinCaptionActive,
		twMinCaptionInactive,
		twMinCaptionDisabled,
		twSmallMinCaptionActive,
		twSmallMinCaptionInactive,
		twSmallMinCaptionDisabled,
		twMaxCaptionActive,
		twMaxCaptionInactive,
		twMaxCaptionDisabled,
		twSmallMaxCaptionActive,
		twSmallMaxCaptionInactive,
		twSmallMaxCaptionDisabled,
		twFrameLeftActive,
		twFrameLeftInactive,
		twFrameRightActive,
		twFrameRightInactive,
		twFrameBottomActive,
		twFrameBottomInactive,
		twSmallFrameLeftActive,
		twSmallFrameLeftInactive,
		twSmallFrameRightActive,
		twSmallFrameRightInactive,
		twSmallFrameBottomActive,
		twSmallFrameBottomInactive,
		twSysButtonNormal,
		twSysButtonHot,
		twSysButtonPushed,
		twSysButtonDisabled,
		twMDISysButtonNormal,
		twMDISysButtonHot,
		twMDISysButtonPushed,
		twMDISysButtonDisabled,
		twMinButtonNormal,
		twMinButtonHot,
		twMinButtonPushed,
		twMinButtonDisabled,
		twMDIMinButtonNormal,
		twMDIMinButtonHot,
		twMDIMinButtonPushed,
		twMDIMinButtonDisabled,
		twMaxButtonNormal,
		twMaxButtonHot,
		twMaxButtonPushed,
		twMaxButtonDisabled,
		twCloseButtonNormal,
		twCloseButtonHot,
		twCloseButtonPushed,
		twCloseButtonDisabled,
		twSmallCloseButtonNormal,
		twSmallCloseButtonHot,
		twSmallCloseButtonPushed,
		twSmallCloseButtonDisabled,
		twMDICloseButtonNormal,
		twMDICloseButtonHot,
		twMDICloseButtonPushed,
		twMDICloseButtonDisabled,
		twRestoreButtonNormal,
		twRestoreButtonHot,
		twRestoreButtonPushed,
		twRestoreButtonDisabled,
		twMDIRestoreButtonNormal,
		twMDIRestoreButtonHot,
		twMDIRestoreButtonPushed,
		twMDIRestoreButtonDisabled,
		twHelpButtonNormal,
		twHelpButtonHot,
		twHelpButtonPushed,
		twHelpButtonDisabled,
		twMDIHelpButtonNormal,
		twMDIHelpButtonHot,
		twMDIHelpButtonPushed,
		twMDIHelpButtonDisabled,
		twHorzScrollNormal,
		twHorzScrollHot,
		twHorzScrollPushed,
		twHorzScrollDisabled,
		twHorzThumbNormal,
		twHorzThumbHot,
		twHorzThumbPushed,
		twHorzThumbDisabled,
		twVertScrollNormal,
		twVertScrollHot,
		twVertScrollPushed,
		twVertScrollDisabled,
		twVertThumbNormal,
		twVertThumbHot,
		twVertThumbPushed,
		twVertThumbDisabled,
		twDialog,
		twCaptionSizingTemplate,
		twSmallCaptionSizingTemplate,
		twFrameLeftSizingTemplate,
		twSmallFrameLeftSizingTemplate,
		twFrameRightSizingTemplate,
		twSmallFrameRightSizingTemplate,
		twFrameBottomSizingTemplate,
		/// <summary>
		/// twSmallFrameBottomSizingTemplate is 104, the last of 105 members, the largest themed
		/// enum here and still well under a byte's 255.
		/// </summary>
		twSmallFrameBottomSizingTemplate,
	};

	/// <summary>
	/// Type information kind.
	/// </summary>
	public enum TTypeKind : byte
	{
		/// <summary>
		/// Kinds are numbered 0 to 17 across these three lines (tkUnknown 0, tkString 5, tkVariant
		/// 12, tkDynArray 17). The order matches TTypeKinds, where kind n is flag 1 &lt;&lt; n.
		/// </summary>
		tkUnknown, tkInteger, tkChar, tkEnumeration, tkFloat,
		tkString, tkSet, tkClass, tkMethod, tkWChar, tkLString, tkWString,
		tkVariant, tkArray, tkRecord, tkInterface, tkInt64, tkDynArray
	}
	
	
	/// <summary>
	/// Set of TTypeKind.
	/// </summary>
	[Serializable]
	[TSetElementType(typeof(TTypeKind))]
	[Flags]
	public enum TTypeKinds : uint
	{
		/// <summary>
		/// Bit n is set for kind n, so the empty set is 0 and tkUnknown, ordinal 0, is the flag 1
		/// rather than 0.
		/// </summary>
		tkUnknown     = 1 << 0,
		/// <summary>
		/// Worked combination: tkInteger | tkInt64 = 2 + 65536 = 65538.
		/// </summary>
		tkInteger     = 1 << 1,
		tkChar        = 1 << 2,
		tkEnumeration = 1 << 3,
		tkFloat       = 1 << 4,
		tkString      = 1 << 5,
		tkSet         = 1 << 6,
		tkClass       = 1 << 7,
		tkMethod      = 1 << 8,
		tkWChar       = 1 << 9,
		tkLString     = 1 << 10,
		tkWString     = 1 << 11,
		tkVariant     = 1 << 12,
		tkArray       = 1 << 13,
		tkRecord      = 1 << 14,
		tkInterface   = 1 << 15,
		tkInt64       = 1 << 16,
		/// <summary>
		/// The top bit used is 17, so the full set of 18 kinds is 262143, inside the uint backing
		/// type.
		/// </summary>
		tkDynArray    = 1 << 17
	}

	/// <summary>
	/// Sign of a value.
	/// </summary>
	[TInt32Subrange(-1, 1, typeof(sbyte))]
	[TSubrange]
	public enum TValueSign : sbyte
	{
		/// <summary>
		/// Only the bounds are named. 0 lies in range but has no member, so (TValueSign)0 is valid,
		/// is the default, and its ToString gives "0".
		/// </summary>
		MinValue = -1,
		MaxValue = 1,
	}

	/// <summary>
	/// Type of a value in a stream.
	/// </summary>
	public enum TValueType : byte
	{
		/// <summary>
		/// Values follow declaration order from vaNull = 0 to vaDouble = 21, for example vaString
		/// 6, vaWString 18 and vaUTF8String 20. Inserting or reordering a member renumbers every
		/// later one.
		/// </summary>
		vaNull,
		vaList,
		vaInt8,
		vaInt16,
		vaInt32,
		vaExtended,
		vaString,
		vaIdent,
		vaFalse,
		vaTrue,
		vaBinary,
		vaSet,
		vaLString,
		vaNil,
		vaCollection,
		vaSingle,
		vaCurrency,
		vaDate,
		vaWString,
		vaInt64,
		vaUTF8String,
		/// <summary>
		/// vaDouble is 21; the 22 values fit the byte backing type.
		/// </summary>
		vaDouble
	}

	/// <summary>
	/// Comparison relationship between variant values.
	/// </summary>
	public enum TVariantRelationship : byte
	{
		/// <summary>
		/// vrEqual is 0, so default(TVariantRelationship) reads as equal.
		/// </summary>
		vrEqual,
		vrLessThan,
		vrGreaterThan,
		vrNotEqual,
	}

	/// <summary>
	/// Window management state.
	/// </summary>
	public enum TWindowState : byte
	{
		/// <summary>
		/// wsNormal is 0 and is the value of any unassigned field of this type.
		/// </summary>
		wsNormal,
		wsMinimized,
		wsMaximized,
	}

	/// <summary>
	/// Layout direction to put tiles.
	/// </summary>
	public enum TTileMode : byte
	{
		tbHorizontal,
		tbVertical,
	}
	
	/// <summary>
	/// Mouse button.
	/// </summary>
	public enum TTrackButton : byte
	{
		/// <summary>
		/// The right button is 0 and the left is 1, so default(TTrackButton) is tbRightButton.
		/// </summary>
		tbRightButton,
		tbLeftButton,
	}
	
	/// <summary>
	/// Timer testing state.
	/// </summary>
	public enum TTimerMode : byte
	{
		/// <summary>
		/// tmShow is 0 and is the default value.
		/// </summary>
		tmShow,
		tmHide,
	}
	
	/// <summary>
	/// Transparency mode.
	/// </summary>
	public enum TTransparentMode : byte
	{
		/// <summary>
		/// tmAuto is 0 and is the default value.
		/// </summary>
		tmAuto,
		tmFixed,
	}
	
	/// <summary>
	/// String list options.
	/// </summary>
	[Serializable]
	[Flags]
	[TSetElementType(typeof(TStringsDefinedFlag))]
	public enum TStringsDefined : byte
	{
		/// <summary>
		/// Flags use bits 0 to 4, so every combination fits the byte backing type; all five
		/// together give 31.
		/// </summary>
		sdDelimiter          = 1 << 0,
		/// <summary>
		/// Worked combination: sdDelimiter | sdQuoteChar = 1 + 2 = 3.
		/// </summary>
		sdQuoteChar          = 1 << 1,
		sdNameValueSeparator = 1 << 2,
		sdLineBreak          = 1 << 3,
		sdStrictDelimiter    = 1 << 4
	}
	
	/// <summary>
	/// Integer type for tab orders.
	/// </summary>
	[TInt32Subrange(-1, 32767, typeof(short))]
	[TSubrange]
	public enum TTabOrder : short
	{
		/// <summary>
		/// The range is -1 to 32767, matching the TInt32Subrange arguments. Since short.MaxValue is
		/// 32767, every non-negative short is allowed, plus -1.
		/// </summary>
		MinValue = -1,
		MaxValue = short.MaxValue
	}

	/// <summary>
	/// Delegate of a thread run method.
	/// </summary>
	public delegate void TThreadMethod();

	/// <summary>
	/// Delegate to retrieve comparison result of two elements in a list.
	/// </summary>
	/// <returns>
	/// Relative order of the two elements.
	/// </returns>
	public delegate int TStringListSortCompare(TStringList List, int Index1, int Index2);
		
	/// <summary>
	/// Delegate to a procedure working on a stream.
	/// </summary>
	public delegate void TStreamProc(TStream Stream);

	/// <summary>
	/// Event raised when a control is undocked.
	/// </summary>
	public delegate void TUnDockEvent(object Sender, TControl Client, TWinControl NewTarget, ref bool Allow);

	/// <summary>
	/// Event raised when a drag operation starts.
	/// </summary>
	public delegate void TStartDragEvent(object Sender, ref TDragObject DragObject);

	/// <summary>
	/// Delegate to a window message hook.
	/// </summary>
	public delegate bool TWindowHook(ref TMessage Message);

	/// <summary>
	/// Delegate to a window message handler.
	/// </summary>
	public delegate void TWndMethod(ref TMessage Message);

	/// <summary>
	/// Event raised when a dock operation starts.
	/// </summary>
	public delegate void TStartDockEvent(object Sender, ref TDragDockObject DragObject);

	/// <summary>
	/// Delegate to a writer procedure.
	/// </summary>
	public delegate void TWriterProc(TWriter Writer);
}
