/*
 * Tests the project's VCL components on the WinForms host through the same calls a program makes.
 * It covers popup menus opened by Popup and by a right click, form scrolling by ScrollInView, the
 * scroll bar and the wheel, padding with client alignment, and icon handles shared by canvas, form
 * and tray. Raw window messages go in through VclTests.Input, and Windows.ObjectOfHandle or
 * Control.FromHandle finds the host control behind a VCL handle. The "VclDisplay" collection keeps
 * these tests from running alongside the other display tests.
 */
using System.Runtime.InteropServices;
using Borland.Vcl;
using Xunit;
using Forms = Borland.Vcl.Units.Forms;
using Types = Borland.Vcl.Units.Types;
using Windows = Borland.Vcl.Units.Windows;
using WinForms = System.Windows.Forms;

namespace SylphNet.Tests
{
	/// <summary>The project's VCL components on the host, as a program uses them (run alone: they use the display).</summary>
	[Collection("VclDisplay")]
	public class ComponentTests
	{
		/// <summary>The menu shows at the point; a click on its second item runs that item's OnClick (once).</summary>
		private static void ChooseSecondItem(TPopupMenu Menu, TPoint At, ref int Clicks)
		{
			// Pending messages are handled first so the menu is actually shown before its
			// visibility and place are checked.
			Forms.Application.ProcessMessages();
			WinForms.ContextMenuStrip Shown = (WinForms.ContextMenuStrip)Windows.ObjectOfHandle(Menu.Handle);
			Assert.True(Shown.Visible);
			Assert.Equal(new System.Drawing.Point(At.X, At.Y), Shown.Location);
			int Was = Clicks;
			Shown.Items[1].PerformClick();
			Forms.Application.ProcessMessages();
			Assert.Equal(Was + 1, Clicks);
		}

		[Fact]
		public void APopupMenuPopsUpByItselfAndOnARightClick()
		{
			TForm F = new TForm(null);
			F.SetBounds(40, 30, 300, 200);
			TPopupMenu Menu = new TPopupMenu(F);
			Menu.Items.Add(new TMenuItem(Menu) { Caption = "One" });
			Menu.Items.Add(new TMenuItem(Menu) { Caption = "Two" });
			int Clicks = 0;
			Menu.Items[1].set_OnClick(Sender => Clicks++);
			F.PopupMenu = Menu;
			F.Show();
			Menu.Popup(100, 120);
			ChooseSecondItem(Menu, Types.Point(100, 120), ref Clicks);
			WinForms.Control Window = WinForms.Control.FromHandle(new System.IntPtr(F.Handle));
			// lParam holds y in the high 16 bits and x in the low ones, so (20 << 16) | 10 is (10,
			// 20); wParam 2 marks the right button as down. 0x205 is the matching button-up.
			VclTests.Input(Window, 0x204, 2, (20 << 16) | 10);  // WM_RBUTTONDOWN at (10, 20)
			VclTests.Input(Window, 0x205, 0, (20 << 16) | 10);
			// The right click pops the menu at the clicked point in screen coordinates, not client
			// coordinates.
			ChooseSecondItem(Menu, F.ClientToScreen(Types.Point(10, 20)), ref Clicks);
			F.Free();
		}

		[Fact]
		public void AFormScrollsItsChildWithScrollInViewTheBarAndTheWheel()
		{
			TForm F = new TForm(null) { AutoScroll = true };
			F.SetBounds(0, 0, 200, 200);
			TWinControl Child = new TWinControl(F);
			// The child's bottom edge is at 300 + 40 = 340, below the 200-pixel form, so it is out
			// of view until the form scrolls.
			Child.SetBounds(20, 300, 50, 40);
			Child.Parent = F;
			F.Show();
			WinForms.Control Window = WinForms.Control.FromHandle(new System.IntPtr(F.Handle)), ChildWindow = WinForms.Control.FromHandle(new System.IntPtr(Child.Handle));
			WinForms.ScrollBar Bar = null;
			foreach (WinForms.Control C in Window.Controls) if (C is WinForms.VScrollBar) Bar = (WinForms.ScrollBar)C;
			System.Action<int> Scrolled = Position =>
			{
				Forms.Application.ProcessMessages();
				Assert.Equal(Position, F.VertScrollBar.Position);
				Assert.Equal(Position, Bar.Value);
				// Scrolling moves the child up by the scroll position, on both the VCL side and
				// the host window.
				Assert.Equal(300 - Position, Child.Top);
				Assert.Equal(300 - Position, ChildWindow.Top);
			};
			F.ScrollInView(Child);  // (showing the form may have done it: its focused child comes into view)
			Scrolled(340 - F.ClientHeight);
			// 0x201/0x202 are left button down and up; wParam 1 marks the left button as down.
			VclTests.Input(Bar, 0x201, 1, (20 << 16) | 5);  // a click on the bar above its thumb: a page up
			VclTests.Input(Bar, 0x202, 0, (20 << 16) | 5);
			Scrolled(0);
			// The wheel delta is in the high word of wParam: -120 is one notch toward the user.
			VclTests.Input(Window, 0x20A, -120 << 16, (100 << 16) | 100);  // a notch down: three lines of 8
			Scrolled(24);
			F.ScrollInView(Child);
			Scrolled(340 - F.ClientHeight);
			Child.Free();
			F.Free();
		}

		[Fact]
		public void AnAlignedChildFillsTheClientAreaLessThePadding()
		{
			TScrollBox Box = new TScrollBox(null);
			Box.SetBounds(0, 0, 300, 200);
			Box.HandleNeeded();
			TWinControl Child = new TWinControl(Box) { Align = TAlign.alClient, Parent = Box };
			Assert.Equal(0, (int)Box.Padding.Left);
			Box.Padding.Left = Box.Padding.Top = Box.Padding.Right = Box.Padding.Bottom = (TMarginSize)10;
			// The 300 x 200 box less 10 on each side gives the rectangle from (10, 10) to (290,
			// 190).
			Assert.Equal(Types.Rect(10, 10, 290, 190), Child.BoundsRect);
			Box.Free();
		}

		[Fact]
		public void AnIconHandleIsTheHostsOnACanvasAFormAndATrayIcon()
		{
			uint H = Windows.LoadIcon(0, 32516);  // IDI_ASTERISK
			TIcon Icon = new TIcon();
			Icon.LoadFromResourceID(0, 32516);
			Assert.Equal(H, Icon.Handle);
			TBitmap B = new TBitmap { Width = 32, Height = 32 };
			B.Canvas.Draw(0, 0, Icon);
			long Sum = 0;
			for (int Y = 0; Y < 32; Y++)
				for (int X = 0; X < 96; X++) Sum += Marshal.ReadByte(B[Y], X);
			Assert.True(Sum > 0);
			TForm F = new TForm(null);
			Assert.NotEqual(H, Windows.GetClassLong(F.Handle, -14));  // GCL_HICON: the application's icon
			F.Icon = Icon;
			Assert.Equal(H, Windows.GetClassLong(F.Handle, -14));
			TCustomTrayIcon Tray = new TCustomTrayIcon(null) { Icon = Icon, Visible = true };
			Assert.Equal(H, Tray.Data.hIcon);
			TIcon Shared = new TIcon();
			Shared.Assign(Icon);
			// Releasing the copy's handle returns nonzero, yet Icon still holds the same handle.
			Assert.NotEqual(0u, Shared.ReleaseHandle());
			Assert.Equal(H, Icon.Handle);  // the icon that shared the image keeps it
			Tray.Free();
			F.Free();
		}
	}
}
