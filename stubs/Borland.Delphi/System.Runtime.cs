// Stand-in for the parts of the Delphi for .NET System unit that the VCL files call: the exception
// being handled, resource strings, class helpers, the main thread. Written from the call sites.
using System.Reflection;
using Borland.Delphi;

namespace Borland.Delphi.Units
{
	public static partial class System
	{
		private static readonly global::System.Threading.Thread FMainThread = global::System.Threading.Thread.CurrentThread;

		/// <summary>The exception being handled (RaiseObj), or null.</summary>
		public static object ExceptObject()
		{
			return RaiseObj;
		}

		public static global::System.Threading.Thread MainThread()
		{
			return FMainThread;
		}

		public static bool IsConsole
		{
			// Always false in this stub, even in a console application, where Delphi's IsConsole
			// is true.
			get { return false; }
		}

		public static void Halt()
		{
			global::System.Environment.Exit(0);
		}

		public static int StringCompare(string S1, string S2)
		{
			return CompareStr(S1, S2);
		}

		/// <summary>The text of a resource string "Unit:Name": the constant Name of the unit class UnitType.</summary>
		public static string LoadResString(global::System.Type UnitType, string Ident)
		{
			string Name = Ident.Substring(Ident.LastIndexOf(':') + 1);
			FieldInfo F = UnitType.GetField(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			return F != null ? (string)F.GetValue(null) : Ident;
		}

		/// <summary>A set of SrcSize bytes whose bit 0 is element SrcLow, as a set of DstSize bytes whose bit 0 is element DstLow.</summary>
		public static int ConvertSet(uint Value, int SrcSize, int SrcLow, int DstSize, int DstLow)
		{
			long Result = ((long)Value << SrcLow) >> DstLow;
			return (int)(DstSize >= 4 ? Result : Result & ((1L << DstSize * 8) - 1));
		}

		/// <summary>The helper object through which Instance reaches the virtual members of the helper type.</summary>
		public static object GetClassHelper(object Instance, global::System.Type HelperType)
		{
			return HelperType == typeof(Borland.Vcl.TComponentHelper) ? new Borland.Vcl.TComponentHelperInstance((global::System.ComponentModel.Component)Instance) : null;
		}
	}
}
