// Stand-in for the VCL.NET Messages unit: message objects handed to window procedures and handlers.
// A wrapper (TWMKey, TWMPaint...) made from a message reads and writes that message, so a handler's
// Result reaches the sender. Written from the project's call sites; it is not Borland's code.
using System;
using System.Runtime.InteropServices;

namespace Borland.Vcl
{
	public partial class TMessage
	{
		internal TMessage FData;
		private uint FMsg;
		private int FWParam;
		private int FLParam;
		private int FResult;

		public TMessage() { FData = this; }

		public TMessage(uint Msg, int WParam, int LParam) : this()
		{
			FMsg = Msg;
			FWParam = WParam;
			FLParam = LParam;
		}

		/// <summary>A view on Message: reads and writes go to it.</summary>
		public TMessage(TMessage Message) { FData = Message.FData; }

		public uint Msg { get { return FData.FMsg; } set { FData.FMsg = value; } }
		public int WParam { get { return FData.FWParam; } set { FData.FWParam = value; } }
		public int LParam { get { return FData.FLParam; } set { FData.FLParam = value; } }
		public int Result { get { return FData.FResult; } set { FData.FResult = value; } }

		/// <summary>The message this one stands on.</summary>
		public TMessage OriginalMessage { get { return FData; } }

		protected static T Rec<T>(int P) { return P == 0 ? default(T) : (T)Marshal.PtrToStructure(new IntPtr(P), typeof(T)); }

		protected static void SetRec<T>(int P, T Value) { if (P != 0) Marshal.StructureToPtr(Value, new IntPtr(P), false); }
	}

	public partial class TWMNoParams : TMessage { public TWMNoParams(TMessage M) : base(M) { } }
	public partial class TWMNCPaint : TMessage { public TWMNCPaint(TMessage M) : base(M) { } }
	public partial class TWMNCCreate : TMessage { public TWMNCCreate(TMessage M) : base(M) { } }
	public partial class TWMQueryEndSession : TMessage { public TWMQueryEndSession(TMessage M) : base(M) { } }
	public partial class TWMMenuChar : TMessage { public TWMMenuChar(TMessage M) : base(M) { } }

	public partial class TWMPaint : TMessage
	{
		public TWMPaint(TMessage M) : base(M) { }
		public uint DC { get { return (uint)WParam; } set { WParam = (int)value; } }
	}

	public partial class TWMEraseBkgnd : TMessage
	{
		public TWMEraseBkgnd(TMessage M) : base(M) { }
		public uint DC { get { return (uint)WParam; } }
	}

	public partial class TWMPosition : TMessage
	{
		public TWMPosition(TMessage M) : base(M) { }
		public short XPos { get { return (short)LParam; } }
		public short YPos { get { return (short)(LParam >> 16); } }
	}

	public partial class TWMNCHitMessage : TWMPosition
	{
		public TWMNCHitMessage(TMessage M) : base(M) { }
		public int HitTest { get { return WParam; } }
	}

	/// <summary>Mouse messages: the keys in WParam, the client position in LParam.</summary>
	public partial class TWMMouse : TWMPosition
	{
		public TWMMouse(TMessage M) : base(M) { }
		public int Keys { get { return WParam; } }
		public TSmallPoint Pos { get { TSmallPoint P; P.X = XPos; P.Y = YPos; return P; } }
	}

	public partial class TWMCommand : TMessage
	{
		public TWMCommand(TMessage M) : base(M) { }
		public ushort ItemID { get { return (ushort)WParam; } }
		public uint Ctl { get { return (uint)LParam; } }
	}

	public partial class TWMInitMenuPopup : TMessage
	{
		public TWMInitMenuPopup(TMessage M) : base(M) { }
		public uint MenuPopup { get { return (uint)WParam; } }
	}

	public partial class TWMMenuSelect : TMessage
	{
		public TWMMenuSelect(TMessage M) : base(M) { }
		public int IDItem { get { return (ushort)WParam; } }
		public int MenuFlag { get { return (ushort)(WParam >> 16); } }
		public uint Menu { get { return (uint)LParam; } }
	}

	public partial class TWMActivate : TMessage
	{
		public TWMActivate(TMessage M) : base(M) { }
		public int Active { get { return (ushort)WParam; } }
	}

	public partial class TWMSysCommand : TMessage
	{
		public TWMSysCommand(TMessage M) : base(M) { }
		public int CmdType { get { return WParam; } }
		public int Key { get { return (ushort)LParam; } }
	}

	public partial class TWMShowWindow : TMessage
	{
		public TWMShowWindow(TMessage M) : base(M) { }
		public int Status { get { return LParam; } }
	}

	public partial class TWMMDIActivate : TMessage
	{
		public TWMMDIActivate(TMessage M) : base(M) { }
		public uint ActiveWnd { get { return (uint)LParam; } }
	}

	public partial class TWMNextDlgCtl : TMessage
	{
		public TWMNextDlgCtl(TMessage M) : base(M) { }
		public int CtlFocus { get { return WParam; } }
		public int Handle { get { return LParam; } }
	}

	public partial class TWMHelp : TMessage
	{
		public TWMHelp(TMessage M) : base(M) { }
		public tagHELPINFO HelpInfo { get { return Rec<tagHELPINFO>(LParam); } }
	}

	public partial class TWMGetMinMaxInfo : TMessage
	{
		public TWMGetMinMaxInfo(TMessage M) : base(M) { }
		public tagMINMAXINFO MinMaxInfo { get { return Rec<tagMINMAXINFO>(LParam); } set { SetRec(LParam, value); } }
	}

	public partial class TWMWindowPosMsg : TMessage
	{
		public TWMWindowPosMsg(TMessage M) : base(M) { }
		public tagWINDOWPOS WindowPos { get { return Rec<tagWINDOWPOS>(LParam); } set { SetRec(LParam, value); } }
	}

	public partial class TWMNCCalcSize : TMessage
	{
		public TWMNCCalcSize(TMessage M) : base(M) { }
		public tagNCCALCSIZE_PARAMS CalcSize_Params { get { return Rec<tagNCCALCSIZE_PARAMS>(LParam); } set { SetRec(LParam, value); } }
	}

	public partial class TWMDrawItem : TMessage
	{
		public TWMDrawItem(TMessage M) : base(M) { }
		public tagDRAWITEMSTRUCT DrawItemStruct { get { return Rec<tagDRAWITEMSTRUCT>(LParam); } }
	}

	public partial class TWMMeasureItem : TMessage
	{
		public TWMMeasureItem(TMessage M) : base(M) { }
		public tagMEASUREITEMSTRUCT MeasureItemStruct { get { return Rec<tagMEASUREITEMSTRUCT>(LParam); } set { SetRec(LParam, value); } }
	}

	/// <summary>Key and character messages: the virtual key (or character) in WParam, the key data in LParam.</summary>
	public partial class TWMKey : TMessage
	{
		public TWMKey(TMessage M) : base(M) { }
		public ushort CharCode { get { return (ushort)WParam; } set { WParam = value; } }
		public int KeyData { get { return LParam; } }
	}

	public partial class TWMSize : TMessage
	{
		public TWMSize(TMessage M) : base(M) { }
		public int SizeType { get { return WParam; } }
	}

	public partial class TWMScroll : TMessage
	{
		public TWMScroll(TMessage M) : base(M) { }
		public int ScrollCode { get { return (short)WParam; } }
		public int Pos { get { return (short)(WParam >> 16); } }
		public int ScrollBar { get { return LParam; } }
	}

	public partial class TWMActivateApp : TMessage
	{
		public TWMActivateApp(TMessage M) : base(M) { }
		public int Active { get { return WParam; } }
	}

	public partial class TWMEnable : TMessage
	{
		public TWMEnable(TMessage M) : base(M) { }
		public int Enabled { get { return WParam; } }
	}

	public partial class TWMEndSession : TMessage
	{
		public TWMEndSession(TMessage M) : base(M) { }
		public int EndSession { get { return WParam; } }
	}

	public partial class TWMSettingChange : TMessage
	{
		public TWMSettingChange(TMessage M) : base(M) { }
		public int Flag { get { return WParam; } }
		public string Section { get { return LParam == 0 ? "" : Marshal.PtrToStringAuto(new IntPtr(LParam)); } }
	}

	/// <summary>A component message that carries objects rather than numbers.</summary>
	public partial class TCMObjectMsg : TMessage
	{
		public TCMObjectMsg() { }
		public TCMObjectMsg(TMessage M) : base(M) { }
	}

	public partial class TCMHintInfo : TCMObjectMsg
	{
		public THintInfo HintInfo;
	}

	public partial class TCMCancelMode : TCMObjectMsg
	{
		public TControl Sender;
	}

	public partial class TCMParentFontChanged : TCMObjectMsg
	{
		public TCMParentFontChanged(TMessage M) : base(M) { }
		public TFont Font;
	}

	public partial class TCMPopupHWndDestroy : TMessage
	{
		public TCMPopupHWndDestroy(TMessage M) : base(M) { }
		public TPopupFormInfo PopupFormInfo { get { return Rec<TPopupFormInfo>(WParam); } }
		public uint PopupControlWnd { get { return (uint)LParam; } }
	}

	public partial class TCMCreatePopup : TMessage
	{
		public TCMCreatePopup(TMessage M) : base(M) { }
		public int PopupID { get { return WParam; } }
		public uint OwnerWnd { get { return (uint)LParam; } }
	}
}

namespace Borland.Vcl.Units
{
	public static partial class Messages
	{
		public const int WM_DESTROY = 0x2, WM_SIZE = 0x5, WM_ACTIVATE = 0x6, WM_SETFOCUS = 0x7, WM_KILLFOCUS = 0x8;
		public const int WM_PAINT = 0xF, WM_CLOSE = 0x10, WM_QUERYENDSESSION = 0x11, WM_QUIT = 0x12;
		public const int WM_ERASEBKGND = 0x14, WM_SHOWWINDOW = 0x18, WM_ENDSESSION = 0x16, WM_SETICON = 0x80;
		public const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_CHAR = 0x102, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105, WM_SYSCHAR = 0x106;
		public const int WM_SYSCOMMAND = 0x112, WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, WM_LBUTTONDBLCLK = 0x203;
		public const int WM_RBUTTONDOWN = 0x204, WM_RBUTTONUP = 0x205, WM_RBUTTONDBLCLK = 0x206, WM_MBUTTONDOWN = 0x207;
		public const int WM_MBUTTONUP = 0x208, WM_MBUTTONDBLCLK = 0x209, WM_MOUSEWHEEL = 0x20A;
		public const int CM_BASE = 0xB000, CM_ACTIVATE = CM_BASE, CM_DEACTIVATE = CM_BASE + 1, CM_VISIBLECHANGED = CM_BASE + 11;
		public const int CM_ENABLEDCHANGED = CM_BASE + 12, CM_COLORCHANGED = CM_BASE + 13, CM_FONTCHANGED = CM_BASE + 14;
		public const int CM_TEXTCHANGED = CM_BASE + 18, CM_SHOWINGCHANGED = CM_BASE + 25, CN_BASE = 0xBC00;

		/// <summary>The message a wrapper stands on.</summary>
		public static TMessage UnwrapMessage(object Message)
		{
			return ((TMessage)Message).FData;
		}
	}
}
