/*
 * Links battle characters to on-screen elements. TGaugeLink copies a character's current HP into a
 * gauge each time it is rendered. TBattleDialogue wraps a text input waiter as a battle process:
 * it adds and removes the waiter from the scene, forwards input to it, and keeps running until the
 * waiter finishes.
 */
using Borland.Delphi;
using CsGL.OpenGL;
using SylphScene;
using SylphScene.Units;
using SylphTypes;
using System;

namespace SylphBattle
{
    [TUnitName("SylphBattle")]
    public class TGaugeLink : ISylphElement
    {
        protected internal TBattleCharacter FChar;

        protected internal TGauge FGauge;

        public TGaugeLink(TBattleCharacter Char, TGauge Gauge)
        {
            this.FChar = Char;
            this.FGauge = Gauge;
        }

        public void Render()
        {
            float num;
            // The HP is narrowed to float. NaN, infinity, or a value outside the float range
            // raises OverflowException, and the gauge keeps its old value.
            if ((double.IsNaN(this.FChar.CurrentHP) || double.IsInfinity(this.FChar.CurrentHP)) || (((num = (float)this.FChar.CurrentHP) > float.MaxValue) || (num < -float.MaxValue)))
            {
                throw new OverflowException();
            }
            this.FGauge.Current = num;
        }
    }
    [TUnitName("SylphBattle")]
    public class TBattleDialogue : ISylphInputHandler, ISylphBattleProcess
    {
        protected internal ISylphStackableElement FWaiter;

        public TBattleDialogue(ISylphInterpreter Owner, Borland.Vcl.TStrings Texts, ISylphScene Scene)
        {
            this.FWaiter = new TInputWaiter(Owner as TInterpreter, Texts, Scene);
            (this.FWaiter as TInputWaiter).Offset = 0;
            (this.FWaiter as TInputWaiter).Prod = false;
        }

        public bool Process()
        {
            // Returns true while the process should keep running, and false once the waiter
            // reports iwDone.
            return (this.FWaiter as TInputWaiter).WaitState != TInputWaitState.iwDone;
        }

        public void Activate(ISylphScene Scene)
        {
            Scene.Add(this.FWaiter);
        }

        public void Deactivate(ISylphScene Scene)
        {
            Scene.Remove(this.FWaiter);
        }

        public void Input(TInputEvent Event, uint Parameter)
        {
            ((ISylphInputHandler)this.FWaiter).Input(Event, Parameter);
        }
    }
}
