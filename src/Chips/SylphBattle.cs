using Borland.Delphi;
using CsGL.OpenGL;
using SylphScene;
using SylphScene.Units;
using SylphTypes;
using System;

namespace SylphBattle
{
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
