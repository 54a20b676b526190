using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using Borland.Delphi;
using Borland.Vcl;

namespace SylphBattleType.Units
{
	public sealed partial class SylphBattleType
	{
		/// <summary>
		/// The five spell tables are parallel: entry i of each belongs to SPELL_NAMES[i]. All hold
		/// nine entries, so a change to one needs the same index in the others.
		/// </summary>
		internal static readonly string[] SPELL_NAMES;

		internal static readonly int[] POWER_LEVELS;

		internal static readonly int[] INITIATIVE;

		internal static readonly int[] SPELL_COSTS1;

		internal static readonly int[] SPELL_COSTS10;

		static SylphBattleType()
		{
			SPELL_NAMES = new string[] { "Shield", "Lance", "Barrier", "Blast", "Pierce", "Shell", "Spread", "Cocoon", "Ultimate" };
			POWER_LEVELS = new int[] { 15, 15, 15, 15, 25, 25, 25, 25, 40 };
			INITIATIVE = new int[] { 1, 4, 3, 6, 6, 5, 8, 7, 9 };
			SPELL_COSTS1 = new int[] { 3, 5, 9, 15, 22, 30, 40, 55, 75 };
			SPELL_COSTS10 = new int[] { 1, 2, 4, 6, 9, 12, 17, 24, 30 };
			// Forces the static constructors of the units this one uses to run before any of its
			// members are used.
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Classes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphData.Units.SylphData).TypeHandle);
		}

		public static TSylphAnimation GetAnim(TStream Src)
		{
			XmlSerializer Xml = new XmlSerializer(typeof(TSylphAnimation));
			StreamReader R = new StreamReader((Stream)Src);
			XmlReaderSettings Settings = new XmlReaderSettings();
			// DTDs are skipped, and with no resolver no external entity or schema is fetched while
			// reading.
			Settings.DtdProcessing = DtdProcessing.Ignore;
			Settings.XmlResolver = null;
			TSylphAnimation Result = Xml.Deserialize(XmlReader.Create(R, Settings)) as TSylphAnimation;
			return Result;
		}

		public static TSylphSpellList Load(string Filename)
		{
			XmlSerializer Xml = new XmlSerializer(typeof(TSylphSpellList));
			// The file is read through SylphData.Manager by name, not opened from disk here.
			StreamReader R = new StreamReader((Stream)global::SylphData.Units.SylphData.Manager.Get(Filename));
			XmlReaderSettings Settings = new XmlReaderSettings();
			Settings.DtdProcessing = DtdProcessing.Ignore;
			Settings.XmlResolver = null;
			TSylphSpellList Result = Xml.Deserialize(XmlReader.Create(R, Settings)) as TSylphSpellList;
			return Result;
		}
	}
}
