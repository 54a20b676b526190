using System;

namespace SylphScene.Units
{
	public sealed partial class SylphScene
	{
		internal static int SortByZ(object Item1, object Item2)
		{
			float E;
			float F;
			if (Item1 is SylphTypes.ISylphStackableElement)
			{
				E = (Item1 as SylphTypes.ISylphStackableElement).FGetZ();
			}
			else
			{
				E = 1;
			}
			if (Item2 is SylphTypes.ISylphStackableElement)
			{
				F = (Item2 as SylphTypes.ISylphStackableElement).FGetZ();
			}
			else
			{
				F = 1;
			}
			int Result;
			float RI1;
			RI1 = E - F;
			if (float.IsInfinity(RI1) || float.IsNaN(RI1))
			{
				throw new OverflowException();
			}
			Result = (sbyte)global::System.Math.Sign((double)RI1);
			return Result;
		}
	}
}
