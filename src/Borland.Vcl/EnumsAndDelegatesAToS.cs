/*
 * Declares the shared vocabulary of the VCL layer: a COM stream interface, two plain interfaces,
 * and many enums and delegate types that other code uses for event handlers, options and state.
 * Ordinal enums name positions, and the [Flags] "set" enums pair with them through
 * TSetElementType, so that each flag bit equals 1 shifted left by the matching ordinal;
 * TFontStyle.fsStrikeOut = 3 gives TFontStyles.fsStrikeOut = 8. Subrange enums expose only
 * MinValue and MaxValue and repeat those bounds in a TUInt32Subrange or TInt32Subrange attribute.
 * Delegates hand results back to the raiser through ref parameters or a return value.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl{
	#region IStream
	/// <summary>
	/// Managed view of a COM stream. ComImport makes the runtime treat the interface as defined
	/// outside this assembly, and InterfaceIsIUnknown means calls go through a vtable with no
	/// IDispatch. The slot order therefore follows the declaration order, so reordering, inserting
	/// or removing any method here shifts every later slot and calls the wrong native function.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("0000000C-0000-0000-C000-000000000046")]
	public interface IStream {
		/// <summary>
		/// PreserveSig on each method makes the int HRESULT come back as a plain return value, so
		/// failures do not turn into exceptions. Every caller must check the returned code itself.
		/// SizeParamIndex = 1 tells the marshaler to size pv from cb, the second parameter counting
		/// from zero, so cb must not exceed pv.Length.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int Read( [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pv, int cb, IntPtr pcbRead );
		/// <summary>
		/// Marshals pv in only, with cb elements taken from the array. pcbWritten is a raw pointer
		/// for the count written, so the caller owns the memory it points to.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int Write( [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pv, int cb, IntPtr pcbWritten );
		/// <summary>
		/// dlibMove is a signed 64-bit offset and dwOrigin picks the base it is measured from. The
		/// new position is written through the libNewPosition pointer rather than returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int Seek( long dlibMove, int dwOrigin, IntPtr libNewPosition );
		/// <summary>
		/// Takes the new size as a 64-bit value. Like the other methods, it reports success or
		/// failure only through its HRESULT.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int SetSize( long libNewSize );
		/// <summary>
		/// Takes another IStream as the destination and a 64-bit byte count. The read and written
		/// totals come back through the two raw pointers, which the caller must allocate.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int CopyTo( IStream stm, long cb, IntPtr cbRead, IntPtr cbWritten );
		/// <summary>
		/// Commit and Revert take no data and only return an HRESULT. Commit passes its flags
		/// through as a plain int.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int Commit( int grfCommitFlags );
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int Revert();
		/// <summary>
		/// The offset and length are 64-bit, and dwLockType is passed through unchanged.
		/// UnlockRegion on the next line uses the same shape, so an unlock needs the same three
		/// values as its lock.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int LockRegion( long libOffset, long cb, int dwLockType );
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int UnlockRegion( long libOffset, long cb, int dwLockType );
		/// <summary>
		/// Fills a tagSTATSTG struct through the out parameter. grfStatFlag is forwarded as an int.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int Stat( out tagSTATSTG statstg, int grfStatFlag );
		/// <summary>
		/// Returns a second stream through the out parameter, which the runtime wraps as another
		/// IStream.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: HRESULT]
		int Clone( out IStream stm );
	}
	#endregion

	#region IStreamPersist
	/// <summary>
	/// Carries a Guid but, unlike IStream, no ComImport, so it is an ordinary managed interface.
	/// Implementers move their content to and from a TStream.
	/// </summary>
	[Guid("B8CD12A3-267A-11D4-83DA-00C04F60B2DD")]
	public interface IStreamPersist {
		void LoadFromStream( TStream Stream );
		void SaveToStream( TStream Stream );
	}
	#endregion

	#region IWinControl
	/// <summary>
	/// Three operations on a windowed control: choose the next control, adjust creation parameters,
	/// and react to a change of focus.
	/// </summary>
	public interface IWinControl {
		void SelectNext( TWinControl CurControl, bool GoForward, bool CheckTabStop );
		/// <summary>
		/// Params is passed by ref so the implementer edits the caller's TCreateParams in place.
		/// Changes to a copy would be lost.
		/// </summary>
		void CreateParams( ref TCreateParams Params );
		void FocusChanged( TWinControl NewFocusControl );
	}
	#endregion

	#region TActionEvent
	/// <summary>
	/// The bool Handled is passed by ref, so a handler reports back by assigning it. An assignment
	/// to the TBasicAction parameter itself is not seen by the caller.
	/// </summary>
	public delegate void TActionEvent( TBasicAction Action, ref bool Handled );
	#endregion

	#region TActionListState
	/// <summary>
	/// Three states stored in one byte, with values 0 to 2.
	/// </summary>
	public enum TActionListState : byte { asNormal = 0x0, asSuspended = 0x1, asSuspendedEnabled = 0x2 };
	#endregion

	#region TAdvancedMenuDrawItemEvent
	/// <summary>
	/// Unlike TMenuDrawItemEvent, which carries a bool Selected, this passes the full
	/// TOwnerDrawState flag set.
	/// </summary>
	public delegate void TAdvancedMenuDrawItemEvent( Object Sender, TCanvas ACanvas, TRect ARect, TOwnerDrawState State );
	#endregion

	#region TAlign
	/// <summary>
	/// Seven ordinal values, 0 to 6, held in a byte.
	/// </summary>
	public enum TAlign : byte { alNone = 0x0, alTop = 0x1, alBottom = 0x2, alLeft = 0x3, alRight = 0x4, alClient = 0x5, alCustom = 0x6 };
	#endregion

	#region TAlignInsertBeforeEvent
	/// <summary>
	/// One of the few event types here that returns a value. The bool result is how the handler
	/// answers for the pair C1 and C2.
	/// </summary>
	public delegate bool TAlignInsertBeforeEvent( TWinControl Sender, TControl C1, TControl C2 );
	#endregion

	#region TAlignPositionEvent
	/// <summary>
	/// The handler can overwrite the proposed bounds through the four ref ints and may also change
	/// AlignRect. AlignInfo is passed by value, so changes to it stay local.
	/// </summary>
	public delegate void TAlignPositionEvent( TWinControl Sender, TControl Control, ref int NewLeft, ref int NewTop, ref int NewWidth, ref int NewHeight, ref TRect AlignRect, TAlignInfo AlignInfo );
	#endregion

	#region TAlignment
	public enum TAlignment : byte { taLeftJustify = 0x0, taRightJustify = 0x1, taCenter = 0x2 };
	#endregion

	#region TAncestorNotFoundEvent
	/// <summary>
	/// Component is ref so the handler can supply or replace the instance the reader will use.
	/// TClass carries a TAliasType attribute naming its Delphi type.
	/// </summary>
	public delegate void TAncestorNotFoundEvent( TReader Reader, string ComponentName, [TAliasType(typeof(global::Borland.Delphi.TClass))] global::Borland.Delphi.TClass ComponentClass, ref Component Component );
	#endregion

	#region TAnchorKind
	/// <summary>
	/// Ordinal positions 0 to 3. TAnchors derives its bit for each of these.
	/// </summary>
	public enum TAnchorKind : byte { akLeft = 0, akTop = 1, akRight = 2, akBottom = 3 };
	#endregion

	#region TAnchors
	/// <summary>
	/// Set type over TAnchorKind: each bit is 1 &lt;&lt; ordinal, so akBottom (3) becomes 8, and
	/// akLeft | akTop = 1 | 2 = 3. The set member names match the TAnchorKind names, so code that
	/// uses both must qualify them.
	/// </summary>
	[System.SerializableAttribute()]
	[System.FlagsAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TAnchorKind))]
	public enum TAnchors : byte { akLeft = 1, akTop = 2, akRight = 4, akBottom = 8 };
	#endregion

	#region TBalloonFlags
	/// <summary>
	/// Four values in a byte. bfNone is 0 and is the default of a zero-initialised field.
	/// </summary>
	public enum TBalloonFlags : byte { bfNone = 0x0, bfInfo = 0x1, bfWarning = 0x2, bfError = 0x3 };
	#endregion

	#region TBevelCut
	public enum TBevelCut : byte { bvNone = 0x0, bvLowered = 0x1, bvRaised = 0x2, bvSpace = 0x3 };
	#endregion

	#region TBevelEdge
	/// <summary>
	/// Ordinal edges 0 to 3. The matching set is TBevelEdges.
	/// </summary>
	public enum TBevelEdge : byte { beLeft = 0x0, beTop = 0x1, beRight = 0x2, beBottom = 0x3 };
	#endregion

	#region TBevelEdges
	/// <summary>
	/// Set over TBevelEdge with bits 1, 2, 4 and 8. All four together give 15, which still fits the
	/// byte base type.
	/// </summary>
	[TSetElementType(typeof(global::Borland.Vcl.TBevelEdge))]
	[System.SerializableAttribute()]
	[System.FlagsAttribute()]
	public enum TBevelEdges : byte { beLeft = 1, beTop = 2, beRight = 4, beBottom = 8 };
	#endregion

	#region TBevelKind
	public enum TBevelKind : byte { bkNone = 0x0, bkTile = 0x1, bkSoft = 0x2, bkFlat = 0x3 };
	#endregion

	#region TBevelWidth
	/// <summary>
	/// Subrange from 1 to 0x7FFFFFFF, the largest positive 32-bit signed value. C# accepts any uint
	/// cast to this enum, so only the code that reads the TUInt32Subrange attribute or checks
	/// MinValue and MaxValue keeps the range. The default value of a field is 0, which is below
	/// MinValue.
	/// </summary>
	[TUInt32Subrange(1,2147483647,typeof(uint))]
	[TSubrange]
	public enum TBevelWidth : uint { MinValue = 0x00000001, MaxValue = 0x7FFFFFFF };
	#endregion

	#region TBiDiMode
	public enum TBiDiMode : byte { bdLeftToRight = 0x0, bdRightToLeft = 0x1, bdRightToLeftNoAlign = 0x2, bdRightToLeftReadingOnly = 0x3 };
	#endregion

	#region TBitmapHandleType
	public enum TBitmapHandleType : byte { bmDIB = 0x0, bmDDB = 0x1 };
	#endregion

	#region TBooleanToStringRule
	/// <summary>
	/// No explicit values, so C# numbers the members 0, 1 and 2 in declaration order. Reordering
	/// them changes the stored numbers.
	/// </summary>
	public enum TBooleanToStringRule : byte { bsrAsIs, bsrLower, bsrUpper };
	#endregion

	#region TBorderIcon
	/// <summary>
	/// Ordinal 0 to 3. TBorderIcons maps biHelp (3) to bit 8.
	/// </summary>
	public enum TBorderIcon : byte { biSystemMenu = 0x0, biMinimize = 0x1, biMaximize = 0x2, biHelp = 0x3 };
	#endregion

	#region TBorderIcons
	/// <summary>
	/// Set over TBorderIcon: biSystemMenu | biMaximize = 1 | 4 = 5.
	/// </summary>
	[System.SerializableAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TBorderIcon))]
	[System.FlagsAttribute()]
	public enum TBorderIcons : byte { biSystemMenu = 1, biMinimize = 2, biMaximize = 4, biHelp = 8 };
	#endregion

	#region TBorderStyle
	/// <summary>
	/// Subrange of TFormBorderStyle limited to 0 and 1. Its two members carry the same names and
	/// numbers as the first two TFormBorderStyle members, so a cast between the two types keeps the
	/// meaning only for values 0 and 1.
	/// </summary>
	[TUInt32Subrange(0,1,typeof(TFormBorderStyle))]
	[TSubrange]
	public enum TBorderStyle : byte { bsNone = 0x0, bsSingle = 0x1 };
	#endregion

	#region TBorderWidth
	/// <summary>
	/// Subrange 0 to 0x7FFFFFFF on a uint base. Zero is allowed here, unlike TBevelWidth.
	/// </summary>
	[TSubrange]
	[TUInt32Subrange(0x0,0x7FFFFFFF,typeof(uint))]
	public enum TBorderWidth : uint { MinValue = 0x00000000, MaxValue = 0x7FFFFFFF };
	#endregion

	#region TBrushStyle
	/// <summary>
	/// Eight brush styles with values 0 to 7.
	/// </summary>
	public enum TBrushStyle : byte { bsSolid = 0x0, bsClear = 0x1, bsHorizontal = 0x2, bsVertical = 0x3, bsFDiagonal = 0x4, bsBDiagonal = 0x5, bsCross = 0x6, bsDiagCross = 0x7 };
	#endregion

	#region TCachedDataBit
	public enum TCachedDataBit : byte { ciMinValue = 0x0, ciMaxValue = 0x1, ciParams = 0x2 };
	#endregion

	#region TCachedDataBits
	/// <summary>
	/// Set over TCachedDataBit: ciParams, ordinal 2, maps to 4.
	/// </summary>
	[System.FlagsAttribute()]
	[System.SerializableAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TCachedDataBit))]
	public enum TCachedDataBits : byte { ciMinValue = 1, ciMaxValue = 2, ciParams = 4 };
	#endregion

	#region TCanResizeEvent
	/// <summary>
	/// All three values are ref. The handler may shrink or grow NewWidth and NewHeight, or clear
	/// Resize to refuse the change.
	/// </summary>
	public delegate void TCanResizeEvent( Object Sender, ref int NewWidth, ref int NewHeight, ref bool Resize );
	#endregion

	#region TCanvasOrientation
	public enum TCanvasOrientation : byte { coLeftToRight = 0x0, coRightToLeft = 0x1 };
	#endregion

	#region TCanvasState
	/// <summary>
	/// The set type here is the singular name and takes TCanvasStates, the plural, as its element
	/// type. csBrushValid ordinal 3 maps to bit 8, and all four bits together give 15.
	/// </summary>
	[TSetElementType(typeof(global::Borland.Vcl.TCanvasStates))]
	[System.SerializableAttribute()]
	[System.FlagsAttribute()]
	public enum TCanvasState : byte { csHandleValid = 1, csFontValid = 2, csPenValid = 4, csBrushValid = 8 };
	#endregion

	#region TCanvasStates
	/// <summary>
	/// Ordinal companion of TCanvasState, with values 0 to 3.
	/// </summary>
	public enum TCanvasStates : byte { csHandleValid = 0, csFontValid = 1, csPenValid = 2, csBrushValid = 3 };
	#endregion

	#region TCloseAction
	public enum TCloseAction : byte { caNone = 0x0, caHide = 0x1, caFree = 0x2, caMinimize = 0x3 };
	#endregion

	#region TCloseEvent
	/// <summary>
	/// Action is ref, so the handler picks one of the TCloseAction values and the caller reads it
	/// back after the call.
	/// </summary>
	public delegate void TCloseEvent( Object Sender, ref TCloseAction Action );
	#endregion

	#region TCloseQueryEvent
	/// <summary>
	/// CanClose is ref. A handler that leaves it alone keeps whatever value the caller passed in.
	/// </summary>
	public delegate void TCloseQueryEvent( Object Sender, ref bool CanClose );
	#endregion

	#region TCollectionNotification
	/// <summary>
	/// Implicit numbering: cnAdded 0, cnExtracting 1, cnDeleting 2.
	/// </summary>
	public enum TCollectionNotification : byte { cnAdded, cnExtracting, cnDeleting };
	#endregion

	#region TCompareTextProc
	/// <summary>
	/// Returns a bool for a pair of strings. Whether a comparison ignores case is up to the
	/// delegate target.
	/// </summary>
	public delegate bool TCompareTextProc( string AText, string AOther );
	#endregion

	#region TComponentState
	/// <summary>
	/// Twelve flags from 1 to 2048 (bit 11). A byte holds only 8 bits, so the base type is ushort.
	/// </summary>
	[System.FlagsAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TComponentStateFlag))]
	[System.SerializableAttribute()]
	public enum TComponentState : ushort { csLoading = 1, csReading = 2, csWriting = 4, csDestroying = 8, csDesigning = 16, csAncestor = 32, csUpdating = 64, csFixups = 128, csFreeNotification = 256, csInline = 512, csDesignInstance = 1024, csNotificationSent = 2048 };
	#endregion

	#region TComponentStyle
	/// <summary>
	/// Four flags in one byte, 1 to 8.
	/// </summary>
	[System.FlagsAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TComponentStyleFlag))]
	[System.SerializableAttribute()]
	public enum TComponentStyle : byte { csInheritable = 1, csCheckPropAvail = 2, csSubComponent = 4, csTransient = 8 };
	#endregion

	#region TConstrainedResizeEvent
	/// <summary>
	/// All four limits are ref, so a handler tightens or relaxes them in place.
	/// </summary>
	public delegate void TConstrainedResizeEvent( Object Sender, ref int MinWidth, ref int MinHeight, ref int MaxWidth, ref int MaxHeight );
	#endregion

	#region TConstraintSize
	/// <summary>
	/// Size subrange 0 to 0x7FFFFFFF. The same bounds are used by TBorderWidth and TMarginSize.
	/// </summary>
	[TSubrange]
	[TUInt32Subrange(0x0,0x7FFFFFFF,typeof(uint))]
	public enum TConstraintSize : uint { MinValue = 0x00000000, MaxValue = 0x7FFFFFFF };
	#endregion

	#region TContextPopupEvent
	public delegate void TContextPopupEvent( Object Sender, TPoint MousePos, ref bool Handled );
	#endregion

	#region TControlState
	/// <summary>
	/// Fifteen flags reaching 16384 (bit 14), which needs the ushort base.
	/// </summary>
	[System.SerializableAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TControlStateFlag))]
	[System.FlagsAttribute()]
	public enum TControlState : ushort { csLButtonDown = 1, csClicked = 2, csPalette = 4, csReadingState = 8, csAlignmentNeeded = 16, csFocusing = 32, csCreating = 64, csPaintCopy = 128, csCustomPaint = 256, csDestroyingHandle = 512, csDocking = 1024, csDesignerHide = 2048, csPanning = 4096, csRecreating = 8192, csAligning = 16384 };
	#endregion

	#region TControlStyle
	/// <summary>
	/// Twenty-one flags reaching 1048576 = 1 &lt;&lt; 20, which is past 16 bits and so needs the
	/// uint base. A new flag must be the next power of two, 2097152.
	/// </summary>
	[System.FlagsAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TControlStyleFlag))]
	[System.SerializableAttribute()]
	public enum TControlStyle : uint { csAcceptsControls = 1, csCaptureMouse = 2, csDesignInteractive = 4, csClickEvents = 8, csFramed = 16, csSetCaption = 32, csOpaque = 64, csDoubleClicks = 128, csFixedWidth = 256, csFixedHeight = 512, csNoDesignVisible = 1024, csReplicatable = 2048, csNoStdEvents = 4096, csDisplayDragImage = 8192, csReflector = 16384, csActionClient = 32768, csMenuEvents = 65536, csNeedsBorderPaint = 131072, csParentBackground = 262144, csPannable = 524288, csAlignWithMargins = 1048576 };
	#endregion

	#region TCreateComponentEvent
	/// <summary>
	/// Component is ref so the handler can supply the instance to create, for the given
	/// ComponentClass.
	/// </summary>
	public delegate void TCreateComponentEvent( TReader Reader, [TAliasType(typeof(global::Borland.Delphi.TClass))] global::Borland.Delphi.TClass ComponentClass, ref Component Component );
	#endregion

	#region TDefaultMonitor
	/// <summary>
	/// Four monitor choices, 0 to 3.
	/// </summary>
	public enum TDefaultMonitor : byte { dmDesktop = 0x0, dmPrimary = 0x1, dmMainForm = 0x2, dmActiveForm = 0x3 };
	#endregion

	#region TDockDropEvent
	public delegate void TDockDropEvent( Object Sender, TDragDockObject Source, int X, int Y );
	#endregion

	#region TDockOrientation
	public enum TDockOrientation : byte { doNoOrient = 0x0, doHorizontal = 0x1, doVertical = 0x2 };
	#endregion

	#region TDockOverEvent
	/// <summary>
	/// Accept is the only ref parameter. X and Y and the TDragState describe the moment and cannot
	/// be changed by the handler.
	/// </summary>
	public delegate void TDockOverEvent( Object Sender, TDragDockObject Source, int X, int Y, TDragState State, ref bool Accept );
	#endregion

	#region TDragDropEvent
	/// <summary>
	/// Source is a plain Object, unlike TDockDropEvent, which passes a TDragDockObject.
	/// </summary>
	public delegate void TDragDropEvent( Object Sender, Object Source, int X, int Y );
	#endregion

	#region TDragKind
	public enum TDragKind : byte { dkDrag = 0x0, dkDock = 0x1 };
	#endregion

	#region TDragMessage
	public enum TDragMessage : byte { dmDragEnter = 0x0, dmDragLeave = 0x1, dmDragMove = 0x2, dmDragDrop = 0x3, dmDragCancel = 0x4, dmFindTarget = 0x5 };
	#endregion

	#region TDragMode
	public enum TDragMode : byte { dmManual = 0x0, dmAutomatic = 0x1 };
	#endregion

	#region TDragOperation
	/// <summary>
	/// Internal, so it is visible only inside this assembly. Its values are 0 to 2.
	/// </summary>
	internal enum TDragOperation : byte { dopNone = 0, dopDrag = 1, dopDock = 2 };
	#endregion

	#region TDragOverEvent
	/// <summary>
	/// Same shape as TDockOverEvent except that Source is untyped.
	/// </summary>
	public delegate void TDragOverEvent( Object Sender, Object Source, int X, int Y, TDragState State, ref bool Accept );
	#endregion

	#region TDragState
	public enum TDragState : byte { dsDragEnter = 0x0, dsDragLeave = 0x1, dsDragMove = 0x2 };
	#endregion

	#region TDrawingStyle
	public enum TDrawingStyle : byte { dsFocus = 0x0, dsSelected = 0x1, dsNormal = 0x2, dsTransparent = 0x3 };
	#endregion

	#region TDuplicates
	/// <summary>
	/// Three policies, 0 to 2. dupIgnore is 0, so a zero-initialised field holds that policy.
	/// </summary>
	public enum TDuplicates : byte { dupIgnore = 0x0, dupAccept = 0x1, dupError = 0x2 };
	#endregion

	#region TEndDragEvent
	public delegate void TEndDragEvent( Object Sender, Object Target, int X, int Y );
	#endregion

	#region TExceptionEvent
	/// <summary>
	/// Passes the exception object itself; the delegate returns nothing.
	/// </summary>
	public delegate void TExceptionEvent( Object Sender, Exception E );
	#endregion

	#region TFNAbortProc
	/// <summary>
	/// Handle values are carried as UInt32 and tagged with HDC or HWND attributes, here and in the
	/// other TFN delegates. The result is a Delphi LongBool rather than a C# bool.
	/// </summary>
	public delegate Borland.Delphi.LongBool TFNAbortProc( [HDC] UInt32 DC, int p2 );
	#endregion

	#region TFNHookProc
	/// <summary>
	/// Three ints in and one int out.
	/// </summary>
	public delegate int TFNHookProc( int code, int wparam, int lparam );
	#endregion

	#region TFNOldFontEnumProc
	/// <summary>
	/// Both structs are passed by ref, so the callee reads the caller's tagLOGFONT and
	/// tagTEXTMETRIC storage without a copy.
	/// </summary>
	public delegate int TFNOldFontEnumProc( ref global::Borland.Vcl.tagLOGFONT logfont, ref global::Borland.Vcl.tagTEXTMETRIC textmetric, UInt32 dword, int lparam );
	#endregion

	#region TFNThreadStartRoutine
	/// <summary>
	/// Receives a raw IntPtr and returns a UInt32.
	/// </summary>
	public delegate UInt32 TFNThreadStartRoutine( IntPtr lpThreadParameter );
	#endregion

	#region TFNTimerProc
	public delegate void TFNTimerProc( [HWND] UInt32 p1, UInt32 p2, UInt32 p3, UInt32 p4 );
	#endregion

	#region TFNWndEnumProc
	/// <summary>
	/// Returns LongBool, just as TFNAbortProc does.
	/// </summary>
	public delegate Borland.Delphi.LongBool TFNWndEnumProc( [HWND] UInt32 p1, int p2 );
	#endregion

	#region TFNWndProc
	/// <summary>
	/// Takes a tagged 32-bit handle, a UInt32 and two ints, and returns an int.
	/// </summary>
	public delegate int TFNWndProc( [HWND] UInt32 p1, UInt32 p2, int p3, int p4 );
	#endregion

	#region TFilerFlag
	public enum TFilerFlag : byte { ffInherited = 0x0, ffChildPos = 0x1, ffInline = 0x2 };
	#endregion

	#region TFilerFlags
	/// <summary>
	/// Set over TFilerFlag: ffInline (2) maps to 4, and ffInherited | ffChildPos = 3.
	/// </summary>
	[System.SerializableAttribute()]
	[System.FlagsAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TFilerFlag))]
	public enum TFilerFlags : byte { ffInherited = 1, ffChildPos = 2, ffInline = 4 };
	#endregion

	#region TFillStyle
	public enum TFillStyle : byte { fsSurface = 0x0, fsBorder = 0x1 };
	#endregion

	#region TFinalizeHWNDNotify
	/// <summary>
	/// Receives the handle as a tagged UInt32.
	/// </summary>
	public delegate void TFinalizeHWNDNotify( [HWND] UInt32 Handle );
	#endregion

	#region TFindAncestorEvent
	/// <summary>
	/// Both ancestors are ref outputs, so the handler can fill in either one for the named
	/// component.
	/// </summary>
	public delegate void TFindAncestorEvent( TWriter Writer, Component Component, string Name, ref Component Ancestor, ref Component RootAncestor );
	#endregion

	#region TFindComponentClassEvent
	/// <summary>
	/// ComponentClass is ref here, while TCreateComponentEvent passes it by value, so this handler
	/// can replace the class found for ClassName.
	/// </summary>
	public delegate void TFindComponentClassEvent( TReader Reader, string ClassName, [TAliasType(typeof(global::Borland.Delphi.TClass))] ref global::Borland.Delphi.TClass ComponentClass );
	#endregion

	#region TFindComponentInstanceEvent
	/// <summary>
	/// Instance is a ref Object, so the handler can return any object for the given name.
	/// </summary>
	public delegate void TFindComponentInstanceEvent( TReader Reader, string Name, ref Object Instance );
	#endregion

	#region TFindGlobalComponent
	/// <summary>
	/// Returns the Component found for Name instead of using a ref out parameter.
	/// </summary>
	public delegate Component TFindGlobalComponent( string Name );
	#endregion

	#region TFindItemKind
	public enum TFindItemKind : byte { fkCommand = 0x0, fkHandle = 0x1, fkShortCut = 0x2 };
	#endregion

	#region TFindMethodEvent
	/// <summary>
	/// Address is a ref MemberInfo. The handler can supply the member or set Error.
	/// </summary>
	public delegate void TFindMethodEvent( TReader Reader, string MethodName, ref global::System.Reflection.MemberInfo Address, ref bool Error );
	#endregion

	#region TFindMethodInstanceEvent
	/// <summary>
	/// Same pattern as TFindMethodEvent, but it returns a TMethod.
	/// </summary>
	public delegate void TFindMethodInstanceEvent( TReader Reader, String MethodName, ref TMethod Method, ref bool Error);
	#endregion

	#region TFindMethodNameEvent
	/// <summary>
	/// The writer passes the TMethod in, and the handler may rewrite MethodName.
	/// </summary>
	public delegate void TFindMethodNameEvent( TWriter Writer, TMethod Method, ref string MethodName );
	#endregion

	#region TFloatFormat
	public enum TFloatFormat : byte { ffGeneral = 0x0, ffExponent = 0x1, ffFixed = 0x2, ffNumber = 0x3, ffCurrency = 0x4 };
	#endregion

	#region TFloatType
	public enum TFloatType : byte { ftSingle = 0x0, ftDouble = 0x1, ftExtended = 0x2, ftComp = 0x3, ftCurr = 0x4 };
	#endregion

	#region TFontPitch
	public enum TFontPitch : byte { fpDefault = 0x0, fpVariable = 0x1, fpFixed = 0x2 };
	#endregion

	#region TFontStyle
	/// <summary>
	/// Ordinal styles 0 to 3. TFontStyles is the matching set.
	/// </summary>
	public enum TFontStyle : byte { fsBold = 0x0, fsItalic = 0x1, fsUnderline = 0x2, fsStrikeOut = 0x3 };
	#endregion

	#region TFontStyles
	/// <summary>
	/// Set over TFontStyle: fsBold | fsUnderline = 1 | 4 = 5.
	/// </summary>
	[System.FlagsAttribute()]
	[System.SerializableAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TFontStyle))]
	public enum TFontStyles : byte { fsBold = 1, fsItalic = 2, fsUnderline = 4, fsStrikeOut = 8 };
	#endregion

	#region TForEachZoneProc
	public delegate void TForEachZoneProc( TDockZone Zone );
	#endregion

	#region TFormBorderStyle
	/// <summary>
	/// Six border styles, 0 to 5. TBorderStyle covers only 0 and 1 of these.
	/// </summary>
	public enum TFormBorderStyle : byte { bsNone = 0x0, bsSingle = 0x1, bsSizeable = 0x2, bsDialog = 0x3, bsToolWindow = 0x4, bsSizeToolWin = 0x5 };
	#endregion

	#region TFormState
	/// <summary>
	/// Six form-state flags, 1 to 32, in a byte.
	/// </summary>
	[System.SerializableAttribute()]
	[System.FlagsAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TFormStateFlag))]
	public enum TFormState : byte { fsCreating = 1, fsVisible = 2, fsShowing = 4, fsModal = 8, fsCreatedMDIChild = 16, fsActivated = 32 };
	#endregion

	#region TFormStyle
	public enum TFormStyle : byte { fsNormal = 0x0, fsMDIChild = 0x1, fsMDIForm = 0x2, fsStayOnTop = 0x3 };
	#endregion

	#region TGetChildProc
	public delegate void TGetChildProc( Component Child );
	#endregion

	#region TGetClass
	/// <summary>
	/// The TClass parameter carries the same TAliasType attribute as the reader events.
	/// </summary>
	public delegate void TGetClass( [TAliasType(typeof(global::Borland.Delphi.TClass))] global::Borland.Delphi.TClass AClass );
	#endregion

	#region TGetHandleEvent
	/// <summary>
	/// Handle is ref, so the handler writes the handle value back to the caller.
	/// </summary>
	public delegate void TGetHandleEvent( [HWND] ref UInt32 Handle );
	#endregion

	#region TGetLookupInfoEvent
	/// <summary>
	/// All four references are ref. Ancestor is typed MarshalByRefObject, not Component.
	/// </summary>
	public delegate void TGetLookupInfoEvent( ref MarshalByRefObject Ancestor, ref Component Root, ref Component LookupRoot, ref Component RootAncestor );
	#endregion

	#region TGetSiteInfoEvent
	/// <summary>
	/// InfluenceRect and CanDock are ref outputs. MousePos is read-only for the handler.
	/// </summary>
	public delegate void TGetSiteInfoEvent( Object Sender, TControl DockClient, ref TRect InfluenceRect, TPoint MousePos, ref bool CanDock );
	#endregion

	#region THelpContext
	/// <summary>
	/// Signed subrange from -2147483647 to 2147483647. The TInt32Subrange attribute carries the
	/// same bounds.
	/// </summary>
	[TInt32Subrange(-2147483647,2147483647,typeof(int))]
	[TSubrange]
	public enum THelpContext : int { MinValue = -2147483647, MaxValue = 2147483647 };
	#endregion

	#region THelpEvent
	/// <summary>
	/// Returns a bool and also takes CallHelp by ref, so the handler reports two results.
	/// </summary>
	public delegate bool THelpEvent( ushort Command, Object Data, ref bool CallHelp );
	#endregion

	#region THelpType
	public enum THelpType : byte { htKeyword = 0x0, htContext = 0x1 };
	#endregion

	#region THintEvent
	/// <summary>
	/// Both values are ref, so the handler can rewrite the hint text and veto showing it.
	/// </summary>
	public delegate void THintEvent( ref string HintStr, ref bool CanShow );
	#endregion

	#region TIdentToInt
	/// <summary>
	/// TIdentToInt and TIntToIdent are mirror images. Each returns whether it converted and hands
	/// the result back through its ref parameter.
	/// </summary>
	public delegate bool TIdentToInt( string Ident, ref int Int );
	#endregion

	#region TIdleEvent
	public delegate void TIdleEvent( Object Sender, ref bool Done );
	#endregion

	#region TImageType
	public enum TImageType : byte { itImage = 0x0, itMask = 0x1 };
	#endregion

	#region TImeMode
	/// <summary>
	/// Twelve input-method modes, 0x0 to 0xB.
	/// </summary>
	public enum TImeMode : byte { imDisable = 0x0, imClose = 0x1, imOpen = 0x2, imDontCare = 0x3, imSAlpha = 0x4, imAlpha = 0x5, imHira = 0x6, imSKata = 0x7, imKata = 0x8, imChinese = 0x9, imSHanguel = 0xA, imHanguel = 0xB };
	#endregion

	#region TIntToIdent
	public delegate bool TIntToIdent( int Int, ref string Ident );
	#endregion

	#region TIsUniqueGlobalComponentName
	public delegate bool TIsUniqueGlobalComponentName( string Name );
	#endregion

	#region TIterator
	/// <summary>
	/// Internal delegate over TMenuItem that returns a bool.
	/// </summary>
	internal delegate bool TIterator( TMenuItem MenuItem );
	#endregion

	#region TKeyEvent
	/// <summary>
	/// Key is a ref ushort, so a handler can change the key or replace it; Shift is read-only.
	/// </summary>
	public delegate void TKeyEvent( Object Sender, ref ushort Key, TShiftState Shift );
	#endregion

	#region TKeyPressEvent
	/// <summary>
	/// Key is a ref char, so the handler can replace the character.
	/// </summary>
	public delegate void TKeyPressEvent( Object Sender, ref char Key );
	#endregion

	#region TListAssignOp
	/// <summary>
	/// Six operations with implicit values 0 to 5.
	/// </summary>
	public enum TListAssignOp : byte { laCopy, laAnd, laOr, laXor, laSrcUnique, laDestUnique };
	#endregion

	#region TListNotification
	public enum TListNotification : byte { lnAdded, lnExtracted, lnDeleted };
	#endregion

	#region TListSortCompare
	/// <summary>
	/// Returns an int for a pair of objects, the usual shape for an ordering comparison.
	/// </summary>
	public delegate int TListSortCompare( Object Item1, Object Item2 );
	#endregion

	#region TLoadResource
	public enum TLoadResource : byte { lrDefaultColor = 0x0, lrDefaultSize = 0x1, lrFromFile = 0x2, lrMap3DColors = 0x3, lrTransparent = 0x4, lrMonoChrome = 0x5 };
	#endregion

	#region TLoadResources
	/// <summary>
	/// Set over TLoadResource: lrMonoChrome, ordinal 5, maps to 32.
	/// </summary>
	[System.SerializableAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TLoadResource))]
	[System.FlagsAttribute()]
	public enum TLoadResources : byte { lrDefaultColor = 1, lrDefaultSize = 2, lrFromFile = 4, lrMap3DColors = 8, lrTransparent = 16, lrMonoChrome = 32 };
	#endregion

	#region TLocaleOptions
	public enum TLocaleOptions : byte { loInvariantLocale = 0x0, loUserLocale = 0x1 };
	#endregion

	#region TMarginSize
	[TUInt32Subrange(0x0,0x7FFFFFFF,typeof(uint))]
	[TSubrange]
	public enum TMarginSize : uint { MinValue = 0x00000000, MaxValue = 0x7FFFFFFF };
	#endregion

	#region TMenuAnimation
	/// <summary>
	/// Flags type whose element type is the plural TMenuAnimations. maNone ordinal 4 maps to 16.
	/// </summary>
	[System.SerializableAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TMenuAnimations))]
	[System.FlagsAttribute()]
	public enum TMenuAnimation : byte { maLeftToRight = 1, maRightToLeft = 2, maTopToBottom = 4, maBottomToTop = 8, maNone = 16 };
	#endregion

	#region TMenuAnimations
	public enum TMenuAnimations : byte { maLeftToRight = 0x0, maRightToLeft = 0x1, maTopToBottom = 0x2, maBottomToTop = 0x3, maNone = 0x4 };
	#endregion

	#region TMenuAutoFlag
	/// <summary>
	/// Subrange of TMenuItemAutoFlag limited to 0 and 1, which leaves out maParent (2).
	/// </summary>
	[TUInt32Subrange(0,1,typeof(TMenuItemAutoFlag))]
	[TSubrange]
	public enum TMenuAutoFlag : byte { maAutomatic = 0x0, maManual = 0x1 };
	#endregion

	#region TMenuBreak
	public enum TMenuBreak : byte { mbNone = 0x0, mbBreak = 0x1, mbBarBreak = 0x2 };
	#endregion

	#region TMenuChangeEvent
	public delegate void TMenuChangeEvent( Object Sender, TMenuItem Source, bool Rebuild );
	#endregion

	#region TMenuDrawItemEvent
	public delegate void TMenuDrawItemEvent( Object Sender, TCanvas ACanvas, TRect ARect, bool Selected );
	#endregion

	#region TMenuItemAutoFlag
	public enum TMenuItemAutoFlag : byte { maAutomatic = 0x0, maManual = 0x1, maParent = 0x2 };
	#endregion

	#region TMenuMeasureItemEvent
	public delegate void TMenuMeasureItemEvent( Object Sender, TCanvas ACanvas, ref int Width, ref int Height );
	#endregion

	#region TMessageEvent
	/// <summary>
	/// Msg is a ref tagMSG, so the handler sees and can alter the caller's message struct.
	/// </summary>
	public delegate void TMessageEvent( ref global::Borland.Vcl.tagMSG Msg, ref bool Handled );
	#endregion

	#region TMethodKind
	/// <summary>
	/// Ten method kinds, 0 to 9.
	/// </summary>
	public enum TMethodKind : byte { mkProcedure = 0x0, mkFunction = 0x1, mkConstructor = 0x2, mkDestructor = 0x3, mkClassProcedure = 0x4, mkClassFunction = 0x5, mkClassConstructor = 0x6, mkOperatorOverload = 0x7, mkSafeProcedure = 0x8, mkSafeFunction = 0x9 };
	#endregion

	#region TMonitorDefaultTo
	public enum TMonitorDefaultTo : byte { mdNearest = 0x0, mdNull = 0x1, mdPrimary = 0x2 };
	#endregion

	#region TMonitorEnumProc
	/// <summary>
	/// The monitor handle is an int tagged HMONITOR, while the DC is a UInt32. The rectangle is
	/// passed by ref.
	/// </summary>
	public delegate bool TMonitorEnumProc( [HMONITOR] int hm, [HDC] UInt32 dc, ref TRect r, int l );
	#endregion

	#region TMouseActivate
	public enum TMouseActivate : byte { maDefault = 0x0, maActivate = 0x1, maActivateAndEat = 0x2, maNoActivate = 0x3, maNoActivateAndEat = 0x4 };
	#endregion

	#region TMouseActivateEvent
	/// <summary>
	/// MouseActivate is ref. The handler picks one of the TMouseActivate values, and the other
	/// parameters are inputs.
	/// </summary>
	public delegate void TMouseActivateEvent( Object Sender, TMouseButton Button, TShiftState Shift, int X, int Y, int HitTest, ref TMouseActivate MouseActivate );
	#endregion

	#region TMouseButton
	public enum TMouseButton : byte { mbLeft = 0x0, mbRight = 0x1, mbMiddle = 0x2 };
	#endregion

	#region TMouseEvent
	public delegate void TMouseEvent( Object Sender, TMouseButton Button, TShiftState Shift, int X, int Y );
	#endregion

	#region TMouseMoveEvent
	public delegate void TMouseMoveEvent( Object Sender, TShiftState Shift, int X, int Y );
	#endregion

	#region TMouseWheelEvent
	/// <summary>
	/// Handled is ref. WheelDelta is a signed int, so its sign tells the two wheel directions
	/// apart.
	/// </summary>
	public delegate void TMouseWheelEvent( Object Sender, TShiftState Shift, int WheelDelta, TPoint MousePos, ref bool Handled );
	#endregion

	#region TMouseWheelUpDownEvent
	public delegate void TMouseWheelUpDownEvent( Object Sender, TShiftState Shift, TPoint MousePos, ref bool Handled );
	#endregion

	#region TNotifyEvent
	/// <summary>
	/// The simplest event shape: it receives only the sender.
	/// </summary>
	public delegate void TNotifyEvent( Object Sender );
	#endregion

	#region TNullCompareRule
	/// <summary>
	/// Implicit values 0 to 2.
	/// </summary>
	public enum TNullCompareRule : byte { ncrError, ncrStrict, ncrLoose };
	#endregion

	#region TOperation
	public enum TOperation : byte { opInsert = 0x0, opRemove = 0x1 };
	#endregion

	#region TOrdType
	public enum TOrdType : byte { otSByte = 0x0, otUByte = 0x1, otSWord = 0x2, otUWord = 0x3, otSLong = 0x4, otULong = 0x5 };
	#endregion

	#region TOverlay
	/// <summary>
	/// Subrange 0 to 3 on a byte.
	/// </summary>
	[TUInt32Subrange(0,3,typeof(byte))]
	[TSubrange]
	public enum TOverlay : byte { MinValue = 0x00, MaxValue = 0x03 };
	#endregion

	#region TOwnerDrawState
	/// <summary>
	/// Thirteen owner-draw flags up to 4096 (bit 12), so the base is ushort.
	/// </summary>
	[System.FlagsAttribute()]
	[System.SerializableAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TOwnerDrawStateFlag))]
	public enum TOwnerDrawState : ushort { odSelected = 1, odGrayed = 2, odDisabled = 4, odChecked = 8, odFocused = 16, odDefault = 32, odHotLight = 64, odInactive = 128, odNoAccel = 256, odNoFocusRect = 512, odReserved1 = 1024, odReserved2 = 2048, odComboBoxEdit = 4096 };
	#endregion

	#region TParamFlag
	public enum TParamFlag : byte { pfVar = 0x0, pfConst = 0x1, pfArray = 0x2, pfAddress = 0x3, pfReference = 0x4, pfOut = 0x5 };
	#endregion

	#region TParamFlags
	/// <summary>
	/// Set over TParamFlag: pfOut, ordinal 5, maps to 32.
	/// </summary>
	[System.FlagsAttribute()]
	[System.SerializableAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TParamFlag))]
	public enum TParamFlags : byte { pfVar = 1, pfConst = 2, pfArray = 4, pfAddress = 8, pfReference = 16, pfOut = 32 };
	#endregion

	#region TPenMode
	/// <summary>
	/// Sixteen pen modes, 0x0 to 0xF.
	/// </summary>
	public enum TPenMode : byte { pmBlack = 0x0, pmWhite = 0x1, pmNop = 0x2, pmNot = 0x3, pmCopy = 0x4, pmNotCopy = 0x5, pmMergePenNot = 0x6, pmMaskPenNot = 0x7, pmMergeNotPen = 0x8, pmMaskNotPen = 0x9, pmMerge = 0xA, pmNotMerge = 0xB, pmMask = 0xC, pmNotMask = 0xD, pmXor = 0xE, pmNotXor = 0xF };
	#endregion

	#region TPenStyle
	public enum TPenStyle : byte { psSolid = 0x0, psDash = 0x1, psDot = 0x2, psDashDot = 0x3, psDashDotDot = 0x4, psClear = 0x5, psInsideFrame = 0x6, psUserStyle = 0x7, psAlternate = 0x8 };
	#endregion

	#region TPixelFormat
	/// <summary>
	/// Nine pixel formats, 0 to 8.
	/// </summary>
	public enum TPixelFormat : byte { pfDevice = 0x0, pf1bit = 0x1, pf4bit = 0x2, pf8bit = 0x3, pf15bit = 0x4, pf16bit = 0x5, pf24bit = 0x6, pf32bit = 0x7, pfCustom = 0x8 };
	#endregion

	#region TPopupAlignment
	public enum TPopupAlignment : byte { paLeft = 0x0, paRight = 0x1, paCenter = 0x2 };
	#endregion

	#region TPopupMode
	public enum TPopupMode : byte { pmNone = 0x0, pmAuto = 0x1, pmExplicit = 0x2 };
	#endregion

	#region TPosition
	public enum TPosition : byte { poDesigned = 0x0, poDefault = 0x1, poDefaultPosOnly = 0x2, poDefaultSizeOnly = 0x3, poScreenCenter = 0x4, poDesktopCenter = 0x5, poMainFormCenter = 0x6, poOwnerFormCenter = 0x7 };
	#endregion

	#region TPrintScale
	public enum TPrintScale : byte { poNone = 0x0, poProportional = 0x1, poPrintToFit = 0x2 };
	#endregion

	#region TPrinterCapabilities
	/// <summary>
	/// Set over TPrinterCapability: pcCollation (2) maps to 4.
	/// </summary>
	[TSetElementType(typeof(global::Borland.Vcl.TPrinterCapability))]
	[System.FlagsAttribute()]
	[System.SerializableAttribute()]
	public enum TPrinterCapabilities : byte { pcCopies = 1, pcOrientation = 2, pcCollation = 4 };
	#endregion

	#region TPrinterCapability
	public enum TPrinterCapability : byte { pcCopies = 0x0, pcOrientation = 0x1, pcCollation = 0x2 };
	#endregion

	#region TPrinterOrientation
	public enum TPrinterOrientation : byte { poPortrait = 0x0, poLandscape = 0x1 };
	#endregion

	#region TPrinterState
	public enum TPrinterState : byte { psNoHandle = 0x0, psHandleIC = 0x1, psHandleDC = 0x2 };
	#endregion

	#region TProgressEvent
	/// <summary>
	/// All parameters are by value, so this event only informs and gets nothing back. PercentDone
	/// is a byte.
	/// </summary>
	public delegate void TProgressEvent( Object Sender, TProgressStage Stage, byte PercentDone, bool RedrawNow, TRect R, string Msg );
	#endregion

	#region TProgressStage
	public enum TProgressStage : byte { psStarting = 0x0, psRunning = 0x1, psEnding = 0x2 };
	#endregion

	#region TReadComponentsProc
	public delegate void TReadComponentsProc( Component Component );
	#endregion

	#region TReaderError
	/// <summary>
	/// Handled is ref, so a handler can mark the reader's error as dealt with.
	/// </summary>
	public delegate void TReaderError( TReader Reader, string Message, ref bool Handled );
	#endregion

	#region TReaderProc
	public delegate void TReaderProc( TReader Reader );
	#endregion

	#region TReferenceNameEvent
	public delegate void TReferenceNameEvent( TReader Reader, ref string Name );
	#endregion

	#region TReplaceFlags
	/// <summary>
	/// Two flags, 1 and 2. Both set gives 3.
	/// </summary>
	[System.FlagsAttribute()]
	[System.SerializableAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TReplaceFlag))]
	public enum TReplaceFlags : byte { rfReplaceAll = 1, rfIgnoreCase = 2 };
	#endregion

	#region TResType
	public enum TResType : byte { rtBitmap = 0x0, rtCursor = 0x1, rtIcon = 0x2 };
	#endregion

	#region TScalingFlags
	/// <summary>
	/// Six scaling flags, 1 to 32.
	/// </summary>
	[System.FlagsAttribute()]
	[System.SerializableAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TScalingFlag))]
	public enum TScalingFlags : byte { sfLeft = 1, sfTop = 2, sfWidth = 4, sfHeight = 8, sfFont = 16, sfDesignSize = 32 };
	#endregion

	#region TScrollBarInc
	/// <summary>
	/// Subrange 1 to 32767 on a ushort. Zero lies outside the range.
	/// </summary>
	[TUInt32Subrange(1,32767,typeof(ushort))]
	[TSubrange]
	public enum TScrollBarInc : ushort { MinValue = 0x0001, MaxValue = 0x7FFF };
	#endregion

	#region TScrollBarKind
	public enum TScrollBarKind : byte { sbHorizontal = 0x0, sbVertical = 0x1 };
	#endregion

	#region TScrollBarStyle
	public enum TScrollBarStyle : byte { ssRegular = 0x0, ssFlat = 0x1, ssHotTrack = 0x2 };
	#endregion

	#region TSeekOrigin
	/// <summary>
	/// Three origins, 0 to 2, held in a byte.
	/// </summary>
	public enum TSeekOrigin : byte { soBeginning = 0x0, soCurrent = 0x1, soEnd = 0x2 };
	#endregion

	#region TSetNameEvent
	/// <summary>
	/// Name is ref, so the handler may rename the component the reader is loading.
	/// </summary>
	public delegate void TSetNameEvent( TReader Reader, Component Component, ref string Name );
	#endregion

	#region TSettingChangeEvent
	/// <summary>
	/// Result is ref and is the handler's answer; Flag and Section are inputs.
	/// </summary>
	public delegate void TSettingChangeEvent( Object Sender, int Flag, string Section, ref int Result );
	#endregion

	#region TShiftState
	/// <summary>
	/// Seven flags, 1 to 64. A combination such as ssShift | ssCtrl = 5 is a normal value.
	/// </summary>
	[System.SerializableAttribute()]
	[System.FlagsAttribute()]
	[TSetElementType(typeof(global::Borland.Vcl.TShiftStateFlag))]
	public enum TShiftState : byte { ssShift = 1, ssAlt = 2, ssCtrl = 4, ssLeft = 8, ssRight = 16, ssMiddle = 32, ssDouble = 64 };
	#endregion

	#region TShortCutEvent
	/// <summary>
	/// Msg is a ref TWMKey. Handled is ref too.
	/// </summary>
	public delegate void TShortCutEvent( ref TWMKey Msg, ref bool Handled );
	#endregion

	#region TShowAction
	public enum TShowAction : byte { saIgnore = 0x0, saRestore = 0x1, saMinimize = 0x2, saMaximize = 0x3 };
	#endregion

	#region TShowHintEvent
	/// <summary>
	/// Three ref values: the text, the veto flag and the THintInfo struct can all be changed in
	/// place.
	/// </summary>
	public delegate void TShowHintEvent( ref string HintStr, ref bool CanShow, ref THintInfo HintInfo );
	#endregion

	#region TSimpleType
	/// <summary>
	/// Thirteen members with values 0x0 to 0xc.
	/// </summary>
	public enum TSimpleType : byte { stErr = 0x0, stEmp = 0x1, stNul = 0x2, stBoo = 0x3, stI32 = 0x4, stU32 = 0x5, stI64 = 0x6, stU64 = 0x7, stDec = 0x8, stDtm = 0x9, stDbl = 0xa, stStr = 0xb, stObj = 0xc };
	#endregion
}
