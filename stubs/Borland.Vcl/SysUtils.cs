// Stand-in for the VCL.NET units SysUtils, StrUtils, Math and Types: the routines the project's code
// calls, with Delphi's semantics, written from the call sites. It is not Borland's code.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Borland.Vcl.Units
{
	public static partial class SysUtils
	{
		/// <summary>Compares ignoring ASCII case; 0 when equal.</summary>
		public static int CompareText(string S1, string S2)
		{
			return string.Compare(S1 ?? "", S2 ?? "", StringComparison.OrdinalIgnoreCase);
		}

		public static int CompareStr(string S1, string S2)
		{
			return Borland.Delphi.Units.System.CompareStr(S1, S2);
		}

		public static string Trim(string S)
		{
			if (S == null) return "";
			int Start = 0, End = S.Length - 1;
			while (Start <= End && S[Start] <= ' ') Start++;
			while (End >= Start && S[End] <= ' ') End--;
			return S.Substring(Start, End - Start + 1);
		}

		public static int StrToIntDef(string S, int Default)
		{
			int Result;
			return TryStrToInt(S, out Result) ? Result : Default;
		}

		public static int StrToInt(string S)
		{
			int Result;
			if (!TryStrToInt(S, out Result)) throw new FormatException("'" + S + "' is not a valid integer value");
			return Result;
		}

		/// <summary>Decimal or $hex, with blanks around it allowed.</summary>
		private static bool TryStrToInt(string S, out int Value)
		{
			S = Trim(S);
			if (S.StartsWith("$") || S.StartsWith("-$"))
			{
				bool Neg = S[0] == '-';
				bool Ok = int.TryParse(S.Substring(Neg ? 2 : 1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out Value);
				if (Neg) Value = -Value;
				return Ok;
			}
			return int.TryParse(S, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out Value);
		}

		public static string IntToStr(int Value)
		{
			return Value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Delphi's Format: %[index:][-][width][.prec]type with the types d u s x f n e g m p.</summary>
		public static string Format(string Fmt, params object[] Args)
		{
			StringBuilder Result = new StringBuilder();
			int ArgIndex = 0;
			for (int P = 0; P < Fmt.Length; P++)
			{
				if (Fmt[P] != '%') { Result.Append(Fmt[P]); continue; }
				P++;
				if (P < Fmt.Length && Fmt[P] == '%') { Result.Append('%'); continue; }
				int Start = P;
				while (P < Fmt.Length && char.IsDigit(Fmt[P])) P++;
				if (P < Fmt.Length && Fmt[P] == ':') { ArgIndex = int.Parse(Fmt.Substring(Start, P - Start)); P++; }
				else P = Start;
				bool Left = P < Fmt.Length && Fmt[P] == '-';
				if (Left) P++;
				int Width = ReadNumber(Fmt, ref P, ref ArgIndex, Args);
				int Prec = -1;
				if (P < Fmt.Length && Fmt[P] == '.') { P++; Prec = ReadNumber(Fmt, ref P, ref ArgIndex, Args); }
				if (P >= Fmt.Length) throw new FormatException("Format '" + Fmt + "' invalid or incompatible with argument");
				object Arg = Args[ArgIndex++];
				string S;
				switch (char.ToLowerInvariant(Fmt[P]))
				{
					case 'd':
					case 'u':
						// A negative value prints with its minus sign in this stub, where Delphi's
						// %u shows the 32-bit unsigned value (-1 as 4294967295).
						S = Convert.ToInt64(Arg).ToString(CultureInfo.InvariantCulture);
						if (Prec > 0) S = S.StartsWith("-") ? "-" + S.Substring(1).PadLeft(Prec, '0') : S.PadLeft(Prec, '0');
						break;
					case 'x':
						// Widened to 64 bits, a negative value gives sixteen hex digits here (-1
						// as FFFFFFFFFFFFFFFF), where Delphi gives the 32-bit FFFFFFFF.
						S = Convert.ToInt64(Arg).ToString("X", CultureInfo.InvariantCulture);
						if (Prec > 0) S = S.PadLeft(Prec, '0');
						break;
					case 's': S = Convert.ToString(Arg, CultureInfo.InvariantCulture); if (Prec >= 0 && S.Length > Prec) S = S.Substring(0, Prec); break;
					// The f, n and m types use the invariant culture's decimal point, thousands
					// separator and currency sign here, not Delphi's FormatSettings and
					// CurrencyString.
					case 'f': S = Convert.ToDouble(Arg).ToString("F" + (Prec < 0 ? 2 : Prec), CultureInfo.InvariantCulture); break;
					case 'n': S = Convert.ToDouble(Arg).ToString("N" + (Prec < 0 ? 2 : Prec), CultureInfo.InvariantCulture); break;
					case 'm': S = Convert.ToDouble(Arg).ToString("C" + (Prec < 0 ? 2 : Prec), CultureInfo.InvariantCulture); break;
					case 'e': S = Convert.ToDouble(Arg).ToString("E" + (Prec < 0 ? 14 : Prec - 1), CultureInfo.InvariantCulture); break;
					case 'g': S = Convert.ToDouble(Arg).ToString("G" + (Prec < 0 ? 15 : Prec), CultureInfo.InvariantCulture); break;
					case 'p': S = Convert.ToInt64(Arg).ToString("X8", CultureInfo.InvariantCulture); break;
					default: throw new FormatException("Format '" + Fmt + "' invalid or incompatible with argument");
				}
				Result.Append(Left ? S.PadRight(Width) : S.PadLeft(Width));
			}
			return Result.ToString();
		}

		private static int ReadNumber(string Fmt, ref int P, ref int ArgIndex, object[] Args)
		{
			if (P < Fmt.Length && Fmt[P] == '*') { P++; return Convert.ToInt32(Args[ArgIndex++]); }
			int Start = P;
			while (P < Fmt.Length && char.IsDigit(Fmt[P])) P++;
			return P > Start ? int.Parse(Fmt.Substring(Start, P - Start)) : 0;
		}

		/// <summary>Replaces OldPattern (all of them with rfReplaceAll), left to right, without rescanning what it puts in.</summary>
		public static string StringReplace(string S, string OldPattern, string NewPattern, TReplaceFlags Flags)
		{
			if (string.IsNullOrEmpty(S) || string.IsNullOrEmpty(OldPattern)) return S ?? "";
			StringComparison How = (Flags & TReplaceFlags.rfIgnoreCase) != 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			StringBuilder Result = new StringBuilder();
			int Start = 0;
			int P;
			while ((P = S.IndexOf(OldPattern, Start, How)) >= 0)
			{
				Result.Append(S, Start, P - Start).Append(NewPattern);
				Start = P + OldPattern.Length;
				if ((Flags & TReplaceFlags.rfReplaceAll) == 0) break;
			}
			return Result.Append(S, Start, S.Length - Start).ToString();
		}

		private static int LastDelimiter(string FileName)
		{
			return FileName.LastIndexOfAny(new[] { '\\', '/', ':' });
		}

		/// <summary>The folder part up to and including the last path delimiter (\ or /).</summary>
		public static string ExtractFilePath(string FileName)
		{
			return FileName.Substring(0, LastDelimiter(FileName) + 1);
		}

		public static string ExtractFileName(string FileName)
		{
			return FileName.Substring(LastDelimiter(FileName) + 1);
		}

		public static string ExtractFileExt(string FileName)
		{
			int P = FileName.LastIndexOf('.');
			return P > LastDelimiter(FileName) ? FileName.Substring(P) : "";
		}

		public static string ChangeFileExt(string FileName, string Extension)
		{
			int P = FileName.LastIndexOf('.');
			return (P > LastDelimiter(FileName) ? FileName.Substring(0, P) : FileName) + Extension;
		}

		public static bool FileExists(string FileName)
		{
			return File.Exists(FileName.Replace('\\', Path.DirectorySeparatorChar));
		}
	}

	public static partial class StrUtils
	{
		/// <summary>1-based position of SubStr in S at or after Offset; 0 when there is none.</summary>
		public static int PosEx(string SubStr, string S, int Offset = 1)
		{
			if (string.IsNullOrEmpty(SubStr) || S == null || Offset < 1 || Offset > S.Length) return 0;
			return S.IndexOf(SubStr, Offset - 1, StringComparison.Ordinal) + 1;
		}
	}

	public static partial class Math
	{
		public static int IfThen(bool AValue, int ATrue, int AFalse = 0)
		{
			return AValue ? ATrue : AFalse;
		}
	}

	public static partial class Types
	{
		public static TRect Rect(int Left, int Top, int Right, int Bottom)
		{
			TRect Result;
			Result.Left = Left;
			Result.Top = Top;
			Result.Right = Right;
			Result.Bottom = Bottom;
			return Result;
		}

		public static TPoint Point(int X, int Y)
		{
			TPoint Result;
			Result.X = X;
			Result.Y = Y;
			return Result;
		}

		/// <summary>Whether P lies in Rect: Left and Top inside, Right and Bottom outside.</summary>
		public static bool PtInRect(TRect Rect, TPoint P)
		{
			return P.X >= Rect.Left && P.X < Rect.Right && P.Y >= Rect.Top && P.Y < Rect.Bottom;
		}
	}

	public static partial class Windows
	{
		private static readonly System.Diagnostics.Stopwatch FClock = System.Diagnostics.Stopwatch.StartNew();

		public static Borland.Delphi.LongBool QueryPerformanceCounter(out long lpPerformanceCount)
		{
			// Counts from when this class is first used, not from system start as the Windows
			// counter does, and never reports failure.
			lpPerformanceCount = FClock.ElapsedTicks;
			return true;
		}

		public static Borland.Delphi.LongBool QueryPerformanceFrequency(out long lpFrequency)
		{
			lpFrequency = System.Diagnostics.Stopwatch.Frequency;
			return true;
		}

		public static Borland.Delphi.LongBool PtInRect(ref TRect lprc, TPoint pt)
		{
			return Types.PtInRect(lprc, pt);
		}
	}
}

namespace Borland.Vcl
{
	public partial struct TRect
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	public partial struct TPoint
	{
		public int X;
		public int Y;
	}
}

namespace Borland.Vcl
{
	/// <summary>The elements of the set TReplaceFlags, by ordinal.</summary>
	public enum TReplaceFlag : byte { rfReplaceAll, rfIgnoreCase };
}
