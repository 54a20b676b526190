// Stand-in for the Delphi for .NET System unit (unit class Borland.Delphi.Units.System): the string,
// set, math and run-time routines that the project's code calls, written from the call sites.
using System.Collections.Generic;
using Borland.Delphi;

namespace Borland.Delphi.Units
{
	public static partial class System
	{
		private static readonly global::System.Random FRandom = new global::System.Random();

		/// <summary>The exception being handled, set by the handlers that catch it.</summary>
		public static object RaiseObj;

		/// <summary>1-based position of SubStr in S; 0 when absent.</summary>
		public static int Pos(string SubStr, string S)
		{
			if (string.IsNullOrEmpty(SubStr) || S == null) return 0;
			return S.IndexOf(SubStr, global::System.StringComparison.Ordinal) + 1;
		}

		/// <summary>Count characters from the 1-based Index, clamped to the string.</summary>
		public static string Copy(string S, int Index, int Count)
		{
			if (S == null) return "";
			if (Index < 1) Index = 1;
			if (Index > S.Length || Count <= 0) return "";
			if (Count > S.Length - Index + 1) Count = S.Length - Index + 1;
			return S.Substring(Index - 1, Count);
		}

		public static void Delete(ref string S, int Index, int Count)
		{
			if (S == null || Index < 1 || Index > S.Length || Count <= 0) return;
			if (Count > S.Length - Index + 1) Count = S.Length - Index + 1;
			S = S.Remove(Index - 1, Count);
		}

		public static long Trunc(double X)
		{
			return (long)global::System.Math.Truncate(X);
		}

		/// <summary>Nearest integer, halves to even as Delphi's Round does.</summary>
		public static long Round(double X)
		{
			return (long)global::System.Math.Round(X);
		}

		/// <summary>A random number in [0, 1).</summary>
		public static double Random()
		{
			lock (FRandom) return FRandom.NextDouble();
		}

		public static double Sqrt(double X) { return global::System.Math.Sqrt(X); }

		public static double Sin(double X) { return global::System.Math.Sin(X); }

		public static double Cos(double X) { return global::System.Math.Cos(X); }

		public static int CompareStr(string S1, string S2)
		{
			return string.CompareOrdinal(S1 ?? "", S2 ?? "");
		}

		/// <summary>ParamStr(0) is the executable's path in the application's folder; 1.. the command-line arguments.</summary>
		public static string ParamStr(int Index)
		{
			if (Index == 0)
			{
				global::System.Reflection.Assembly Entry = global::System.Reflection.Assembly.GetEntryAssembly() ?? typeof(System).Assembly;
				return global::System.IO.Path.Combine(global::System.AppDomain.CurrentDomain.BaseDirectory, global::System.IO.Path.GetFileName(Entry.Location));
			}
			string[] Args = global::System.Environment.GetCommandLineArgs();
			return Index < Args.Length ? Args[Index] : "";
		}

		public static void ChDir(string Dir)
		{
			if (!string.IsNullOrEmpty(Dir)) global::System.IO.Directory.SetCurrentDirectory(Dir.Replace('\\', global::System.IO.Path.DirectorySeparatorChar));
		}

		/// <summary>Whether Element is in a set held as a bitmap of SetSize bytes (bit n = byte n/8, mask 1 shl (n mod 8)).</summary>
		public static bool GetMember(byte[] Set, int Element, int SetSize)
		{
			return Element >= 0 && Element < SetSize * 8 && Set != null && (Element >> 3) < Set.Length && (Set[Element >> 3] & (1 << (Element & 7))) != 0;
		}

		public static void SetUnion(ref byte[] Dest, byte[] Src, int SetSize)
		{
			for (int I = 0; I < SetSize && I < Dest.Length && I < Src.Length; I++)
				Dest[I] |= Src[I];
		}

		/// <summary>A set's bitmap moved from the byte range SrcLo..SrcHi into a bitmap of DstHi bytes starting at DstLo.</summary>
		public static byte[] SetExpand(byte[] Src, int DstHi, int DstLo, int SrcHi, int SrcLo)
		{
			byte[] Result = new byte[DstHi];
			for (int I = SrcLo; I < SrcHi && I < Src.Length; I++)
				if (I - DstLo >= 0 && I - DstLo < DstHi) Result[I - DstLo] = Src[I];
			return Result;
		}

		public static TClass GetClassRef(global::System.RuntimeTypeHandle Handle)
		{
			return TObjectHelper.MetaOf(global::System.Type.GetTypeFromHandle(Handle));
		}
	}
}
