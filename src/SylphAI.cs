using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Vcl;

namespace SylphAI.Units
{
	/// <summary>
	/// Unit class of SylphAI: the preferences of computer-controlled combatants.
	/// </summary>
	[TUnitName("SylphAI")]
	public sealed class SylphAI
	{
		static SylphAI()
		{
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphData.Units.SylphData).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphTypes.Units.SylphTypes).TypeHandle);
		}
	}
}

namespace SylphAI
{
	/// <summary>
	/// AI data of one combatant: a weight for each battle action by its menu name (Electromagnetism, Force,
	/// Gravity, Focus, Defend, Attack), read as Name=Value lines from ai\&lt;Name&gt;.txt; an action the
	/// file does not name, or every action when there is no file, weighs 1.
	/// </summary>
	[TUnitName("SylphAI")]
	public class TSylphAI
	{
		static TSylphAI()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphAI.Units.SylphAI).TypeHandle);
		}

		protected internal TStringList FWeights;

		public TSylphAI(string Name)
		{
			FWeights = new TStringList();
			TStream S = global::SylphData.Units.SylphData.Manager.Get("ai\\" + Name + ".txt");
			if (S != null)
			{
				FWeights.LoadFromStream(S);
				S.Free();
			}
		}

		public double Weight(string Action)
		{
			return global::SylphTypes.Units.SylphTypes.SToFDef(FWeights.get_Values(Action), 1);
		}
	}
}
