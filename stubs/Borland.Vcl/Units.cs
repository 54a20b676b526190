// Stand-in for the smaller VCL.NET units the window framework calls: SysUtils and Types additions,
// Consts (the message texts), Themes, HelpIntfs, ActnList, ExtCtrls' TTimer, and the units only named
// in unit initialisation. Written from the project's call sites; it is not Borland's code.
using System;
using System.ComponentModel;
using Borland.Delphi;

namespace Borland.Vcl
{
	public class EAbort : Exception
	{
		public EAbort(string Msg) : base(Msg) { }
	}

	public struct TSysLocale
	{
		public bool MiddleEast;
	}

	public partial class TThemeServices
	{
		internal int FChanges;
		/// <summary>The theme changed: counted; the host draws with the current theme anyway.</summary>
		public void ApplyThemeChange() { FChanges++; }
	}

	public interface IHelpSystem
	{
		bool Hook(int Handle, string HelpFile, ushort Comand, int Data);
		void ShowContextHelp(int ContextID, string HelpFileName);
		void ShowHelp(string HelpKeyword, string HelpFileName);
		void ShowTopicHelp(string Topic, string HelpFileName);
	}

	/// <summary>There is no help viewer here: the help system keeps the last request.</summary>
	public class THelpSystem : IHelpSystem
	{
		public string LastFile, LastTopic;
		public int LastContext;
		public bool Hook(int Handle, string HelpFile, ushort Comand, int Data) { LastFile = HelpFile; LastContext = Data; return true; }
		public void ShowContextHelp(int ContextID, string HelpFileName) { LastContext = ContextID; LastFile = HelpFileName; }
		public void ShowHelp(string HelpKeyword, string HelpFileName) { LastTopic = HelpKeyword; LastFile = HelpFileName; }
		public void ShowTopicHelp(string Topic, string HelpFileName) { LastTopic = Topic; LastFile = HelpFileName; }
	}

	public partial class TCustomAction : TBasicAction
	{
		public bool Enabled = true, DisableIfNoHandler = true;
		public TCustomAction(Component AOwner) : base(AOwner) { }
		public override bool Execute() { return Enabled && base.Execute(); }
	}

	public partial class THintAction : TCustomAction
	{
		public string Hint = "";
		public THintAction(Component AOwner) : base(AOwner) { DisableIfNoHandler = false; }
	}

	public partial class TCustomActionList : Component
	{
		public TCustomActionList(Component AOwner) { TComponentHelper.Create(this, AOwner); }

		/// <summary>The key is a short cut of one of the list's actions: none are kept here.</summary>
		public bool IsShortCut(ref TWMKey Message) { return false; }
	}

	/// <summary>Calls OnTimer every Interval milliseconds while enabled (a WinForms timer, run by the message loop).</summary>
	public partial class TTimer : Component, IDisposable
	{
		private readonly System.Windows.Forms.Timer FTimer = new System.Windows.Forms.Timer { Interval = 1000 };
		private bool FEnabled = true;
		private TNotifyEvent FOnTimer;

		public TTimer(Component AOwner)
		{
			TComponentHelper.Create(this, AOwner);
			FTimer.Tick += (S, E) => { if (FOnTimer != null) FOnTimer(this); };
		}

		private void Update() { FTimer.Enabled = FEnabled && FOnTimer != null && FTimer.Interval > 0; }
		public bool Enabled { get { return FEnabled; } set { FEnabled = value; Update(); } }
		public uint Interval { get { return (uint)FTimer.Interval; } set { FTimer.Interval = (int)Math.Max(value, 1); Update(); } }
		public void set_OnTimer(TNotifyEvent Value) { FOnTimer = Value; Update(); }
		public new void Dispose() { FTimer.Dispose(); TComponentHelper.Destroy(this); base.Dispose(); }
	}
}

namespace Borland.Vcl.Units
{
	public static partial class SysUtils
	{
		public static TSysLocale SysLocale;

		/// <summary>Frees the object and clears the reference.</summary>
		public static void FreeAndNil(ref object Obj)
		{
			object Temp = Obj;
			Obj = null;
			TObjectHelper.Free(Temp);
		}

		/// <summary>Rereads the number and date formats, which come from the current culture here.</summary>
		public static void GetFormatSettings() { System.Globalization.CultureInfo.CurrentCulture.ClearCachedData(); }

		public static void RaiseLastWin32Error() { throw new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error()); }

		/// <summary>Shows an exception that is not an Exception object.</summary>
		public static void ShowException(object ExceptObject, IntPtr ExceptAddr)
		{
			Windows.MessageBox(0, "Exception " + (ExceptObject != null ? ExceptObject.GetType().Name : "nil") + " at " + ExceptAddr.ToString("X8") + ".", "Error", 0x10);
		}
	}

	public static partial class Types
	{
		public static TRect Bounds(int ALeft, int ATop, int AWidth, int AHeight) { return Rect(ALeft, ATop, ALeft + AWidth, ATop + AHeight); }

		public static bool OffsetRect(ref TRect lprc, int dx, int dy)
		{
			lprc.Left += dx;
			lprc.Right += dx;
			lprc.Top += dy;
			lprc.Bottom += dy;
			return true;
		}
	}

	/// <summary>The framework's message texts, found by LoadResString.</summary>
	public static partial class Consts
	{
		public const string SCannotFocus = "Cannot focus a disabled or invisible window";
		public const string SChangeIconSize = "Cannot change the size of an icon";
		public const string SDuplicateMenus = "Menu '%s' is already being used by another form";
		public const string SIconToClipboard = "Clipboard does not support Icons";
		public const string SMDIChildNotVisible = "Cannot hide an MDI Child Form";
		public const string STrayIconCreateError = "Cannot create shell notification icon";
		public const string STrayIconRemoveError = "Cannot remove shell notification icon";
		public const string SWindowClass = "Error creating window class";
	}

	public static partial class Themes
	{
		private static readonly TThemeServices FThemeServices = new TThemeServices();
		public static TThemeServices ThemeServices() { return FThemeServices; }
	}

	public static partial class HelpIntfs
	{
		private static readonly THelpSystem FHelpSystem = new THelpSystem();
		public static void GetHelpSystem(out IHelpSystem System) { System = FHelpSystem; }
	}

	public static partial class ImgList { }
	public static partial class StdCtrls { }
	public static partial class Dialogs { }
	public static partial class Variants { }
	public static partial class Contnrs { }
	public static partial class SysConst { }
	public static partial class RTLConsts { }
}

namespace Borland.Vcl.Design.DesignIntf { }
namespace Borland.Vcl.Design.DesignEditors { }
