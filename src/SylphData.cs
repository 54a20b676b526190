using System.IO;
using Borland.Delphi;
using Borland.Vcl;

namespace SylphData
{
	/// <summary>
	/// Finds the game's data files under a folder (the program's own).
	/// </summary>
	[TUnitName("SylphData")]
	public class TDataManager
	{
		protected internal string FRoot;

		public TDataManager(string Root)
		{
			FRoot = Root;
		}

		/// <summary>
		/// The contents of data file Name (folders separated by '\'), or null when there is none. The caller frees it.
		/// </summary>
		public TStream Get(string Name)
		{
			string FN = Path.Combine(FRoot, Name.Replace('\\', Path.DirectorySeparatorChar));
			if (!File.Exists(FN))
				return null;
			byte[] Data = File.ReadAllBytes(FN);
			TMemoryStream Result = new TMemoryStream();
			Result.Write(Data, 0, Data.Length);
			Result.Position = 0;
			return Result;
		}

		/// <summary>
		/// The first of Name + each extension in turn that exists, or null.
		/// </summary>
		public TStream Get(string Name, string[] Exts)
		{
			TStream Result = null;
			for (int I = 0; I < Exts.Length && Result == null; I++)
				Result = Get(Name + Exts[I]);
			return Result;
		}
	}
}

namespace SylphData.Units
{
	[TUnitName("SylphData")]
	public sealed class SylphData
	{
		public static TDataManager Manager;

		static SylphData()
		{
			Manager = new TDataManager(System.AppDomain.CurrentDomain.BaseDirectory);
		}
	}
}
