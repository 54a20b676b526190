using System.Runtime.CompilerServices;

namespace Borland.Vcl.Units
{
	public sealed class DateUtils
	{
		public static readonly ushort[] DaysPerYear;

		public static double ApproxDaysPerMonth;

		public static double ApproxDaysPerYear;

		internal static readonly ushort[] CDayMap;

		internal static global::Borland.Delphi.TDateTime CJDToMJDOffset;

		static DateUtils()
		{
			DaysPerYear = new ushort[] { 365, 366 };
			ApproxDaysPerMonth = 30.4375;
			ApproxDaysPerYear = 365.25;
			CDayMap = new ushort[] { 7, 1, 2, 3, 4, 5, 6 };
			CJDToMJDOffset = (global::Borland.Delphi.TDateTime)2.4000005E+06;
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(SysUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Types).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Math).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(SysConst).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(RTLConsts).TypeHandle);
		}
	}
}
