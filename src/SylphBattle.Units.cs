using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace SylphBattle.Units
{
	public sealed partial class SylphBattle
	{
		internal static readonly string[] SPELL_CAT;

		internal static readonly string[] ACTIONS;

		static SylphBattle()
		{
			// Indexed by element 0..2. Used to build the "<cat>_defend.mp3" shield sound names.
			SPELL_CAT = new string[] { "em", "force", "gravity" };
			// Indexed by action type: 0..2 are the elements, 3 is focus, 4 defend, 5 attack and 6
			// none.
			ACTIONS = new string[] { "Electromagnetism", "Force", "Gravity", "Focus", "Defend", "Attack", "None" };
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphTexture.Units.SylphTexture).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Classes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphScene.Units.SylphScene).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphTypes.Units.SylphTypes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphGLUtil.Units.SylphGLUtil).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Types).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphBattleType.Units.SylphBattleType).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.SysUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphAudio.Units.SylphAudio).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.StrUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Math).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphSys.Units.SylphSys).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphData.Units.SylphData).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(global::SylphScript.Units.SylphScript).TypeHandle);
		}

		/// <summary>
		/// Which 0..2 gives that single element level. Which 3..5 gives the truncated mean of all
		/// three, so levels 5, 5 and 6 give 5. Any other value gives 0.
		/// </summary>
		internal static int GetElement(TBattleCharacter Char, int Which)
		{
			int Result = 0;
			switch (Which)
			{
				case 0:
				{
					Result = Char.FLevelElec;
					break;
				}

				case 1:
				{
					Result = Char.FLevelForce;
					break;
				}

				case 2:
				{
					Result = Char.FLevelGrav;
					break;
				}

				case 3:
				{
					Result = (Char.FLevelElec + Char.FLevelForce + Char.FLevelGrav) / 3;
					break;
				}

				case 4:
				{
					Result = (Char.FLevelElec + Char.FLevelForce + Char.FLevelGrav) / 3;
					break;
				}

				case 5:
				{
					Result = (Char.FLevelElec + Char.FLevelForce + Char.FLevelGrav) / 3;
					break;
				}
			}
			return Result;
		}

		internal static int RPS(int E1, int E2)
		{
			int Result;
			// L.RPS is a scissors-paper-stone logic for the three elements EM, Force, and Gravity.
			// For two inputs X and Y the result is:
			//  R = 0 -> no negative or positive connection
			//  R = 1 -> X>Y
			//  R = -1 -> X<Y
			// TRUTH TABLE
			//    X EM Force Grav
			// Y --------------------
			// EM    0   -1    1
			// Force 1    0   -1
			// Grav  -1   1    0
			if ((E1 >= 3) || (E2 >= 3))
			{
				// Non-element actions (3 and up) have no advantage either way.
				Result = 0;
			}
			else
			{
				if (E1 == E2)
				{
					Result = 0;
				}
				else if ((E2 == (E1 + 1)) || ((E1 == 2) && (E2 == 0)))
				{
					Result = 1;
				}
				else
				{
					Result = -1;
				}
			}
			return Result;
		}

		/// <summary>
		/// Returns a new list on each call. Null input gives an empty list.
		/// </summary>
		internal static TStrings ArrToSL(params string[] Input)
		{
			string S;
			int I;
			TStrings Result;
			Result = new TStringList();
			I = 0;
			while (I < (Input != null ? Input.Length : 0))
			{
				S = Input[I];
				Result.Add(S);
				I++;
			}
			return Result;
		}

		/// <summary>
		/// Menu grid with six rows per column. For i=7 this is column 1, row 1, and BM_X/BM_Y give
		/// (25, 270).
		/// </summary>
		internal static int BM_X(int i)
		{
			int Result = -375 + (400 * (i / 6));
			return Result;
		}

		internal static int BM_Y(int i)
		{
			int Result = 295 - (25 * (i % 6));
			return Result;
		}

		internal static float Dist2D(float X1, float Y1, float X2, float Y2)
		{
			float Result, Square;
			Square = (X1 - X2) * (X1 - X2) + (Y1 - Y2) * (Y1 - Y2);
			if (float.IsInfinity(Square) || float.IsNaN(Square))
			{
				// A square that overflows to infinity raises OverflowException instead of being
				// returned.
				throw new OverflowException();
			}
			Result = (float)Borland.Delphi.Units.System.Sqrt(Square);
			if (float.IsInfinity(Result) || float.IsNaN(Result))
			{
				throw new OverflowException();
			}
			return Result;
		}

		/// <summary>
		/// Sorts by initiative, highest first.
		/// </summary>
		internal static int SortByInitiative(object Obj1, object Obj2)
		{
			int Result = (Obj2 as TActionProcess).FInitiative - (Obj1 as TActionProcess).FInitiative;
			return Result;
		}
	}
}
