using System;
using System.Globalization;
using Borland.Delphi;

namespace SylphTypes.Units
{
	/// <summary>
	/// Unit-wide routines of SylphTypes: number text in the engine's own format.
	/// </summary>
	[TUnitName("SylphTypes")]
	public sealed class SylphTypes
	{
		/// <summary>
		/// Picture file extensions the data manager tries, in order.
		/// </summary>
		public static readonly string[] GRAPHICS_EXTS = { ".png", ".jpg", ".bmp" };

		/// <summary>
		/// String to float, with '.' as decimal point; throws on text that is not a number.
		/// </summary>
		public static double SToF(string S)
		{
			double Result = double.Parse(S, NumberStyles.Float, CultureInfo.InvariantCulture);
			if (double.IsNaN(Result) || double.IsInfinity(Result))
			{
				throw new FormatException("'" + S + "' is not a valid floating point value");
			}
			return Result;
		}

		/// <summary>
		/// String to float, Default when the text is empty or not a number.
		/// </summary>
		public static double SToFDef(string S, double Default)
		{
			try
			{
				return SToF(S);
			}
			catch (Exception)
			{
				return Default;
			}
		}

		/// <summary>
		/// Float to string: '.' as decimal point, 15 significant digits, no exponent.
		/// </summary>
		public static string FToS(double V)
		{
			return V.ToString("0." + new string('#', 340), CultureInfo.InvariantCulture);
		}

		static SylphTypes()
		{
		}
	}
}
