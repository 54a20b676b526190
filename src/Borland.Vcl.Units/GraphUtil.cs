/*
 * Builds the unit's read-only lookup tables once, when the type is first used: a table pairing web
 * color names with integers, four three-point arrow shapes, and two small two-entry arrays. After
 * the tables are in place, the static constructor forces the listed dependency types to initialize
 * and then calls Initialization, which resets a set of per-thread cache fields. The tables are
 * shared by all threads. The cache fields live separately on each thread, so the reset in
 * Initialization only touches the thread that runs it.
 */
using System;
using System.Runtime.CompilerServices;
namespace Borland.Vcl.Units
{
	public sealed class GraphUtil
	{
		/// <summary>
		/// Holds one entry per named color in the order written in the static constructor, not
		/// sorted by name or value; readonly fixes the array reference, not the entries inside it.
		/// </summary>
		public static readonly TIdentMapEntry[] WebNamedColors;
		/// <summary>
		/// Four rows of three points with coordinates from 0 to 2. In each row the middle point is
		/// the tip and the other two are the base ends. Row 0 tips toward smaller X, row 1 toward
		/// larger X, row 2 toward smaller Y and row 3 toward larger Y.
		/// </summary>
		internal static readonly TPoint[,] ArrowPts;
		/// <summary>
		/// ThreadStatic gives each thread its own copy of this and the following cache fields, so
		/// no locking is needed. A thread that never ran Initialization sees zero or default
		/// values, which are the same values Initialization writes.
		/// </summary>
		[ThreadStatic]
		internal static int CachedHighlightLum;
		[ThreadStatic]
		internal static TColor CachedHighlightColor;
		[ThreadStatic]
		internal static TColor CachedHighlight;
		[ThreadStatic]
		internal static int CachedShadowLum;
		[ThreadStatic]
		internal static TColor CachedShadowColor;
		[ThreadStatic]
		internal static TColor CachedShadow;
		[ThreadStatic]
		internal static int CachedColorValue;
		[ThreadStatic]
		internal static int CachedLumValue;
		[ThreadStatic]
		internal static TColor CachedColorAdjustLuma;
		/// <summary>
		/// This and OffsetValue each hold two entries, so only indexes 0 and 1 are valid; any other
		/// index throws IndexOutOfRangeException.
		/// </summary>
		internal static readonly uint[] cGradientDirections;
		internal static readonly int[] OffsetValue;
		static GraphUtil()
		{
			// Each row goes through WebColor, which fills both Value and Name of a new entry; the
			// integers are stored exactly as written, with no conversion.
			WebNamedColors = new TIdentMapEntry[]
			{
				WebColor(16448255, @"clWebSnow"),
				WebColor(15792895, @"clWebFloralWhite"),
				WebColor(16118015, @"clWebLavenderBlush"),
				WebColor(15136253, @"clWebOldLace"),
				WebColor(15794175, @"clWebIvory"),
				WebColor(14481663, @"clWebCornSilk"),
				WebColor(14480885, @"clWebBeige"),
				WebColor(14150650, @"clWebAntiqueWhite"),
				WebColor(11788021, @"clWebWheat"),
				WebColor(16775408, @"clWebAliceBlue"),
				WebColor(16775416, @"clWebGhostWhite"),
				WebColor(16443110, @"clWebLavender"),
				WebColor(15660543, @"clWebSeashell"),
				WebColor(14745599, @"clWebLightYellow"),
				WebColor(14020607, @"clWebPapayaWhip"),
				WebColor(11394815, @"clWebNavajoWhite"),
				WebColor(11920639, @"clWebMoccasin"),
				WebColor(8894686, @"clWebBurlywood"),
				WebColor(16777200, @"clWebAzure"),
				WebColor(16449525, @"clWebMintcream"),
				WebColor(15794160, @"clWebHoneydew"),
				WebColor(15134970, @"clWebLinen"),
				WebColor(13499135, @"clWebLemonChiffon"),
				WebColor(13495295, @"clWebBlanchedAlmond"),
				WebColor(12903679, @"clWebBisque"),
				WebColor(12180223, @"clWebPeachPuff"),
				WebColor(9221330, @"clWebTan"),
				WebColor(65535, @"clWebYellow"),
				WebColor(36095, @"clWebDarkOrange"),
				WebColor(255, @"clWebRed"),
				WebColor(139, @"clWebDarkRed"),
				WebColor(128, @"clWebMaroon"),
				WebColor(6053069, @"clWebIndianRed"),
				WebColor(7504122, @"clWebSalmon"),
				WebColor(5275647, @"clWebCoral"),
				WebColor(55295, @"clWebGold"),
				WebColor(4678655, @"clWebTomato"),
				WebColor(3937500, @"clWebCrimson"),
				WebColor(2763429, @"clWebBrown"),
				WebColor(1993170, @"clWebChocolate"),
				WebColor(6333684, @"clWebSandyBrown"),
				WebColor(8036607, @"clWebLightSalmon"),
				WebColor(8421616, @"clWebLightCoral"),
				WebColor(42495, @"clWebOrange"),
				WebColor(17919, @"clWebOrangeRed"),
				WebColor(2237106, @"clWebFirebrick"),
				WebColor(1262987, @"clWebSaddleBrown"),
				WebColor(2970272, @"clWebSienna"),
				WebColor(4163021, @"clWebPeru"),
				WebColor(8034025, @"clWebDarkSalmon"),
				WebColor(9408444, @"clWebRosyBrown"),
				WebColor(11200750, @"clWebPaleGoldenrod"),
				WebColor(13826810, @"clWebLightGoldenrodYellow"),
				WebColor(32896, @"clWebOlive"),
				WebColor(2263842, @"clWebForestGreen"),
				WebColor(3145645, @"clWebGreenYellow"),
				WebColor(65407, @"clWebChartreuse"),
				WebColor(9498256, @"clWebLightGreen"),
				WebColor(13959039, @"clWebAquamarine"),
				WebColor(5737262, @"clWebSeaGreen"),
				WebColor(2139610, @"clWebGoldenRod"),
				WebColor(9234160, @"clWebKhaki"),
				WebColor(2330219, @"clWebOliveDrab"),
				WebColor(32768, @"clWebGreen"),
				WebColor(3329434, @"clWebYellowGreen"),
				WebColor(64636, @"clWebLawnGreen"),
				WebColor(10025880, @"clWebPaleGreen"),
				WebColor(11193702, @"clWebMediumAquamarine"),
				WebColor(7451452, @"clWebMediumSeaGreen"),
				WebColor(755384, @"clWebDarkGoldenRod"),
				WebColor(7059389, @"clWebDarkKhaki"),
				WebColor(3107669, @"clWebDarkOliveGreen"),
				WebColor(25600, @"clWebDarkgreen"),
				WebColor(3329330, @"clWebLimeGreen"),
				WebColor(65280, @"clWebLime"),
				WebColor(8388352, @"clWebSpringGreen"),
				WebColor(10156544, @"clWebMediumSpringGreen"),
				WebColor(9419919, @"clWebDarkSeaGreen"),
				WebColor(11186720, @"clWebLightSeaGreen"),
				WebColor(15658671, @"clWebPaleTurquoise"),
				WebColor(16777184, @"clWebLightCyan"),
				WebColor(15128749, @"clWebLightBlue"),
				WebColor(16436871, @"clWebLightSkyBlue"),
				WebColor(15570276, @"clWebCornFlowerBlue"),
				WebColor(9109504, @"clWebDarkBlue"),
				WebColor(8519755, @"clWebIndigo"),
				WebColor(13422920, @"clWebMediumTurquoise"),
				WebColor(13688896, @"clWebTurquoise"),
				WebColor(16776960, @"clWebCyan"),
				WebColor(15130800, @"clWebPowderBlue"),
				WebColor(15453831, @"clWebSkyBlue"),
				WebColor(14772545, @"clWebRoyalBlue"),
				WebColor(13434880, @"clWebMediumBlue"),
				WebColor(7346457, @"clWebMidnightBlue"),
				WebColor(13749760, @"clWebDarkTurquoise"),
				WebColor(10526303, @"clWebCadetBlue"),
				WebColor(9145088, @"clWebDarkCyan"),
				WebColor(8421376, @"clWebTeal"),
				WebColor(16760576, @"clWebDeepskyBlue"),
				WebColor(16748574, @"clWebDodgerBlue"),
				WebColor(16711680, @"clWebBlue"),
				WebColor(8388608, @"clWebNavy"),
				WebColor(13828244, @"clWebDarkViolet"),
				WebColor(13382297, @"clWebDarkOrchid"),
				WebColor(16711935, @"clWebMagenta"),
				WebColor(9109643, @"clWebDarkMagenta"),
				WebColor(8721863, @"clWebMediumVioletRed"),
				WebColor(9662683, @"clWebPaleVioletRed"),
				WebColor(14822282, @"clWebBlueViolet"),
				WebColor(13850042, @"clWebMediumOrchid"),
				WebColor(14381203, @"clWebMediumPurple"),
				WebColor(8388736, @"clWebPurple"),
				WebColor(9639167, @"clWebDeepPink"),
				WebColor(12695295, @"clWebLightPink"),
				WebColor(15631086, @"clWebViolet"),
				WebColor(14053594, @"clWebOrchid"),
				WebColor(14524637, @"clWebPlum"),
				WebColor(14204888, @"clWebThistle"),
				WebColor(11823615, @"clWebHotPink"),
				WebColor(13353215, @"clWebPink"),
				WebColor(14599344, @"clWebLightSteelBlue"),
				WebColor(15624315, @"clWebMediumSlateBlue"),
				WebColor(10061943, @"clWebLightSlateGray"),
				WebColor(16777215, @"clWebWhite"),
				WebColor(13882323, @"clWebLightgrey"),
				WebColor(8421504, @"clWebGray"),
				WebColor(11829830, @"clWebSteelBlue"),
				WebColor(13458026, @"clWebSlateBlue"),
				WebColor(9470064, @"clWebSlateGray"),
				WebColor(16119285, @"clWebWhiteSmoke"),
				WebColor(12632256, @"clWebSilver"),
				WebColor(6908265, @"clWebDimGray"),
				WebColor(14804223, @"clWebMistyRose"),
				WebColor(9125192, @"clWebDarkSlateBlue"),
				WebColor(5197615, @"clWebDarkSlategray"),
				WebColor(14474460, @"clWebGainsboro"),
				WebColor(11119017, @"clWebDarkGray"),
				WebColor(0, @"clWebBlack")
			};
			// The first index selects the shape and the second the point. Each shape spans two
			// units on one axis and one on the other; for example, row 2 runs from (0,1) to (2,1)
			// with its tip at (1,0).
			TPoint[,] arrowPoints = new TPoint[4, 3];
			arrowPoints[0, 0] = ArrowPoint(1, 0);
			arrowPoints[0, 1] = ArrowPoint(0, 1);
			arrowPoints[0, 2] = ArrowPoint(1, 2);
			arrowPoints[1, 0] = ArrowPoint(0, 0);
			arrowPoints[1, 1] = ArrowPoint(1, 1);
			arrowPoints[1, 2] = ArrowPoint(0, 2);
			arrowPoints[2, 0] = ArrowPoint(0, 1);
			arrowPoints[2, 1] = ArrowPoint(1, 0);
			arrowPoints[2, 2] = ArrowPoint(2, 1);
			arrowPoints[3, 0] = ArrowPoint(0, 0);
			arrowPoints[3, 1] = ArrowPoint(1, 1);
			arrowPoints[3, 2] = ArrowPoint(2, 0);
			ArrowPts = arrowPoints;
			cGradientDirections = new uint[] { 0, 1 };
			OffsetValue = new int[] { 0, 1 };
			// These calls run after every table is filled, so a dependency whose initialization
			// reads back into GraphUtil already finds the tables set; RunClassConstructor does
			// nothing for a type that is already initialized.
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Classes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Graphics).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(SysUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Math).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Consts).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Types).TypeHandle);
			Initialization();
		}
		/// <summary>
		/// Returns a new entry with both fields set; for example, WebColor(0, "clWebBlack") yields
		/// Value 0 and Name clWebBlack.
		/// </summary>
		private static TIdentMapEntry WebColor(int value, string name)
		{
			TIdentMapEntry entry = new TIdentMapEntry();
			entry.Value = value;
			entry.Name = name;
			return entry;
		}
		/// <summary>
		/// Builds a TPoint from raw grid coordinates with no scaling; the arrow rows are made from
		/// these small unit values.
		/// </summary>
		private static TPoint ArrowPoint(int x, int y)
		{
			TPoint point = new TPoint();
			point.X = x;
			point.Y = y;
			return point;
		}
		/// <summary>
		/// Resets every per-thread cache field to zero or default on the calling thread only;
		/// because the method is public, a later call clears that thread's caches again.
		/// </summary>
		public static void Initialization()
		{
			CachedHighlightLum = 0;
			CachedHighlightColor = default(TColor);
			CachedHighlight = default(TColor);
			CachedShadowLum = 0;
			CachedShadowColor = default(TColor);
			CachedShadow = default(TColor);
			CachedColorValue = 0;
			CachedLumValue = 0;
			CachedColorAdjustLuma = default(TColor);
		}
	}
}
