using Borland.Vcl;
using Xunit;
using Types = Borland.Vcl.Units.Types;
using Windows = Borland.Vcl.Units.Windows;

namespace SylphNet.Tests
{
	/// <summary>The project's VCL components on the host, as a program uses them (run alone: they use the display).</summary>
	[Collection("VclDisplay")]
	public class ComponentTests
	{
		[Fact]
		public void AnAlignedChildFillsTheClientAreaLessThePadding()
		{
			TScrollBox Box = new TScrollBox(null);
			Box.SetBounds(0, 0, 300, 200);
			TWinControl Child = new TWinControl(Box) { Align = TAlign.alClient, Parent = Box };
			Assert.Equal(0, (int)Box.Padding.Left);
			Box.Padding.Left = Box.Padding.Top = Box.Padding.Right = Box.Padding.Bottom = (TMarginSize)10;
			Assert.Equal(Types.Rect(10, 10, 290, 190), Child.BoundsRect);
			Box.Free();
		}

	}
}
