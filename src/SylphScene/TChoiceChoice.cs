/*
 * One selectable option: its word-wrapped lines, the rectangle TChoiceWaiter hit-tests and
 * highlights, and the Index written to the Choice variable when it is picked.
 */
using System;
using System.Windows.Forms;
using Borland.Vcl;
using Borland.Delphi.Units;
using Borland.Delphi;
using SylphTypes;
using SylphTypes.Units;
using SylphScene;
using SylphScene.Units;
using SylphScript;
using SylphScript.Units;
using SylphTransition;
using SylphTransition.Units;
using SylphSys;
using SylphSys.Units;
using SylphBattle;
using SylphBattle.Units;

namespace SylphScene
{
    /// <summary>
    /// TChoiceChoice
    /// </summary>
    internal class TChoiceChoice
    {
        public TStringList Choices;
        public float X;
        public float Y;
        public float Width;
        public float Height;
        public int Index;
    }
}
