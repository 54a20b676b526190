// Stand-in for the VCL.NET Menus unit: menus and menu items over the host's menu handles, found by
// command id, handle or short cut. Written from the project's call sites; it is not Borland's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Delphi;
using Windows = Borland.Vcl.Units.Windows;

namespace Borland.Vcl
{
	public interface IMenuItem
	{
		void MeasureItem(TCanvas ACanvas, ref int Width, ref int Height);
	}

	public partial class TMenuItem : Component, IMenuItem, IDisposable
	{
		private static int FNextCommand = 1;
		internal readonly List<TMenuItem> FItems = new List<TMenuItem>();
		internal TMenuItem FParent;
		internal uint FHandle;
		internal TNotifyEvent FOnClick;
		/// <summary>
		/// Command ids come from a static counter and are never reused after an item is freed,
		/// unlike the VCL, which takes them from a pool and gives them back on destruction.
		/// </summary>
		public readonly int Command = FNextCommand++;
		public string Caption = "", Hint = "";
		public bool Enabled = true, Visible = true;
		public ushort ShortCut;
		public THelpContext HelpContext;

		public TMenuItem(Component AOwner) { TComponentHelper.Create(this, AOwner); }

		public void Dispose() { if (FHandle != 0) Windows.DestroyMenu(FHandle); FHandle = 0; TComponentHelper.Destroy(this); base.Dispose(); }
		public int Count { get { return FItems.Count; } }
		public TMenuItem this[int Index] { get { return FItems[Index]; } }
		public void set_OnClick(TNotifyEvent Value) { FOnClick = Value; }
		public void Add(TMenuItem Item) { Item.FParent = this; FItems.Add(Item); }
		public virtual void Click() { if (Enabled && FOnClick != null) FOnClick(this); }
		public void FreeNotification(Component AComponent) { TComponentHelper.FreeNotification(this, AComponent); }
		/// <summary>
		/// Does nothing in this stub; in the VCL it updates the item's action link.
		/// </summary>
		public void InitiateAction() { }

		/// <summary>The host menu of the item's children, built on first use.</summary>
		public uint Handle { get { if (FHandle == 0) RebuildHandle(); return FHandle; } }

		internal void RebuildHandle()
		{
			if (FHandle != 0) Windows.DestroyMenu(FHandle);
			FHandle = Windows.CreatePopupMenu();
			// Only direct children are appended, as plain strings, greyed with flag 1 (MF_GRAYED)
			// when disabled; unlike the VCL, no child gets its own submenu attached.
			foreach (TMenuItem Item in FItems)
				if (Item.Visible) Windows.AppendMenu(FHandle, Item.Enabled ? 0u : 1u, (uint)Item.Command, Item.Caption);
		}

		/// <summary>Hot keys and separator lines are kept as the captions give them.</summary>
		internal bool InternalRethinkHotkeys(bool ForceRethink) { return false; }
		internal bool InternalRethinkLines(bool ForceRethink) { return false; }

		internal TMenuItem Find(Predicate<TMenuItem> Match)
		{
			foreach (TMenuItem Item in FItems)
			{
				if (Match(Item)) return Item;
				TMenuItem Result = Item.Find(Match);
				if (Result != null) return Result;
			}
			return null;
		}

		void IMenuItem.MeasureItem(TCanvas ACanvas, ref int Width, ref int Height)
		{
			Width = ACanvas.TextWidth(Caption.Replace("&", "")) + 16;
			Height = ACanvas.TextHeight(Caption) + 4;
		}
	}

	public partial class TMenu : Component, IDisposable
	{
		protected internal bool Disposed_;
		protected internal TMenuItem FItems;
		protected internal bool FParentBiDiMode = true, FOwnerDraw;
		protected internal TBiDiMode FBiDiMode;
		protected internal uint FWindowHandle;
		internal TMenuAutoFlag FAutoHotkeys, FAutoLineReduction;
		internal TCustomImageList FImages;
		internal TMenuChangeEvent FOnChange;

		public TMenu(Component AOwner)
		{
			TComponentHelper.Create(this, AOwner);
			FItems = new TMenuItem(this);
		}

		public virtual void Dispose()
		{
			if (Disposed_) return;
			FItems.Dispose();
			TComponentHelper.Destroy(this);
			base.Dispose();
			Disposed_ = true;
		}

		public string Name { get { return TComponentHelper.GetName(this); } }
		public TMenuItem Items { get { return FItems; } }
		public uint Handle { get { return FItems.Handle; } }
		public uint WindowHandle { get { return FWindowHandle; } set { FWindowHandle = value; } }
		public TMenuAutoFlag AutoHotkeys { get { return FAutoHotkeys; } set { FAutoHotkeys = value; } }
		public TMenuAutoFlag AutoLineReduction { get { return FAutoLineReduction; } set { FAutoLineReduction = value; } }
		public TBiDiMode BiDiMode { get { return FBiDiMode; } set { FBiDiMode = value; FParentBiDiMode = false; } }
		public bool stored_BiDiMode() { return !FParentBiDiMode; }
		public bool ParentBiDiMode { get { return FParentBiDiMode; } set { FParentBiDiMode = value; ParentBiDiModeChanged(); } }
		public TCustomImageList Images { get { return FImages; } set { FImages = value; } }
		public bool OwnerDraw { get { return FOwnerDraw; } set { FOwnerDraw = value; } }
		public TMenuChangeEvent get_OnChange() { return FOnChange; }
		public void set_OnChange(TMenuChangeEvent Value) { FOnChange = Value; }
		public event TMenuChangeEvent OnChange { add { FOnChange = value; } remove { if (FOnChange == value) FOnChange = null; } }

		/// <summary>Right-to-left menus are not drawn differently here.</summary>
		protected internal void AdjustBiDiBehavior() { }

		public void ParentBiDiModeChanged()
		{
			TControl Owner = TComponentHelper.get_Owner(this) as TControl;
			if (FParentBiDiMode && Owner != null) FBiDiMode = Owner.BiDiMode;
		}

		public TMenuItem FindItem(int Value, TFindItemKind Kind)
		{
			return FItems.Find(Item => Kind == TFindItemKind.fkCommand ? Item.Command == Value : Kind == TFindItemKind.fkHandle ? Item.FHandle == (uint)Value : Item.ShortCut == Value);
		}

		public THelpContext GetHelpContext(int Value, bool ByCommand)
		{
			TMenuItem Item = FindItem(Value, ByCommand ? TFindItemKind.fkCommand : TFindItemKind.fkHandle);
			return Item != null ? Item.HelpContext : 0;
		}

		/// <summary>Clicks the enabled item whose short cut is the key with the shift keys held (scShift, scCtrl, scAlt).</summary>
		public bool IsShortCut(ref TWMKey Message)
		{
			TShiftState Shift = TWinControl.KeyDataToShiftState(Message.KeyData);
			int ShortCut = Message.CharCode | ((Shift & TShiftState.ssShift) != 0 ? 0x2000 : 0) | ((Shift & TShiftState.ssCtrl) != 0 ? 0x4000 : 0) | ((Shift & TShiftState.ssAlt) != 0 ? 0x8000 : 0);
			TMenuItem Item = FindItem(ShortCut, TFindItemKind.fkShortCut);
			if (Item == null || !Item.Enabled) return false;
			Item.Click();
			return true;
		}

		/// <summary>Answers a menu character with the item whose caption marks it (&amp;X): MNC_EXECUTE and its index.</summary>
		public void ProcessMenuChar(TWMMenuChar Message)
		{
			string Key = "&" + (char)(ushort)Message.WParam;
			for (int I = 0; I < FItems.Count; I++)
				if (FItems[I].Caption.IndexOf(Key, StringComparison.OrdinalIgnoreCase) >= 0) { Message.Result = (2 << 16) | I; return; }
		}

		public class TMenuClass : TClass
		{
			public static TMenuClass Instance = new TMenuClass();
			public TMenuClass() { FInstanceTypeHandle = typeof(TMenu).TypeHandle; }
			public virtual object CreateInstance(Component AOwner) { return new TMenu(AOwner); }
		}
	}

	public partial class TMainMenu : TMenu
	{
		private readonly List<TMainMenu> FMerged = new List<TMainMenu>();
		public bool AutoMerge;

		public TMainMenu(Component AOwner) : base(AOwner) { }

		public void FreeNotification(Component AComponent) { TComponentHelper.FreeNotification(this, AComponent); }
		/// <summary>
		/// Merge only records the menu for DispatchCommand to search; the VCL's Merge inserts the
		/// other menu's items by GroupIndex.
		/// </summary>
		public void Merge(TMainMenu Menu) { if (Menu != null && !FMerged.Contains(Menu)) FMerged.Add(Menu); }
		public void Unmerge(TMainMenu Menu) { FMerged.Remove(Menu); }

		/// <summary>Clicks the item with the command id, in this menu or a merged one.</summary>
		public bool DispatchCommand(ushort ACommand)
		{
			TMenuItem Item = FindItem(ACommand, TFindItemKind.fkCommand);
			foreach (TMainMenu M in FMerged) if (Item == null) Item = M.FindItem(ACommand, TFindItemKind.fkCommand);
			if (Item == null) return false;
			Item.Click();
			return true;
		}

		/// <summary>Tells the item whose submenu opens (its OnClick).</summary>
		public bool DispatchPopup(uint AHandle)
		{
			TMenuItem Item = FindItem((int)AHandle, TFindItemKind.fkHandle);
			if (Item == null) return false;
			Item.Click();
			return true;
		}
	}

	/// <summary>The popup menus of the application, and the window their commands come to.</summary>
	public partial class TPopupList : TList
	{
		private uint FWindow;

		public uint Window { get { if (FWindow == 0) FWindow = Units.WinUtils.AllocateHWnd(WndProc); return FWindow; } }

		private void WndProc(ref TMessage Message)
		{
			// Only WM_COMMAND (0x111) is answered; WM_INITMENUPOPUP, WM_MENUSELECT and the others
			// the VCL's popup list handles go to DefWindowProc.
			if (Message.Msg == 0x111)
				foreach (object Menu in this)
					if (((TPopupMenu)Menu).FindItem((ushort)Message.WParam, TFindItemKind.fkCommand) is TMenuItem Item) { Item.Click(); return; }
			Message.Result = Units.Forms.DefWindowProc(FWindow, Message.Msg, Message.WParam, Message.LParam);
		}
	}

	/// <summary>TrackPopupMenu flags: [right-to-left, TPopupAlignment] and [TTrackButton].</summary>
	public static class TrackPopupMenuConsts
	{
		public static readonly int[,] Flags = { { 0, 8, 4 }, { 8, 0, 4 } };
		public static readonly int[] Buttons = { 2, 0 };
	}
}

namespace Borland.Vcl.Units
{
	public static partial class Menus
	{
		public static readonly TPopupList PopupList = new TPopupList();

		public static TControl FindPopupControl(TPoint Pos) { return Controls.FindDragTarget(Pos, false); }

		/// <summary>Draws an item: the highlight when selected, the caption without its &amp; marks.</summary>
		public static void DrawMenuItem(TMenuItem MenuItem, TCanvas ACanvas, TRect ARect, TOwnerDrawState State)
		{
			ACanvas.Brush.Color = (State & TOwnerDrawState.odSelected) != 0 ? TColor.clHighlight : TColor.clMenu;
			ACanvas.FillRect(ARect);
			// No image, check mark or short-cut text is drawn, and & marks are dropped rather than
			// underlining the next letter as the VCL does.
			ACanvas.TextOut(ARect.Left + 8, ARect.Top + 2, MenuItem.Caption.Replace("&", ""));
		}
	}
}
