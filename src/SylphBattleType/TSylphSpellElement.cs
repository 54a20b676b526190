/*
 * Declares three serializable spell elements numbered 0 to 2: seEM, seForce, seGravity.
 */
using System;
using Borland.Delphi;
using Borland.Vcl;

namespace SylphBattleType
{
	[Serializable]
	public enum TSylphSpellElement: byte
	{
		seEM, seForce, seGravity
	}
}
