/*
 * Groups several battle processes into one: it activates all of them, steps each on every Process
 * call, and deactivates and drops each child that reports it is finished. It stays alive while any
 * child remains.
 */
using Borland.Delphi;
using Borland.Vcl;
using SylphBattle.Units; using SylphBattleType;
using SylphSys.Units;
using SylphTypes;

namespace SylphBattle {
    public class TCompositeProcess : ISylphBattleProcess {
        protected internal TList FChildren;
        protected internal ISylphScene FScene;

        public TCompositeProcess () {
            FChildren = new TList();
        }

        public void Add (ISylphBattleProcess Child) {FChildren.Add(Child);}

        public bool IsValid () {
            return FChildren.Count > 0;
        }

        public bool Process () {
            // Walks backwards so that Delete(I) only shifts children that have already been
            // visited this pass.
            int I = FChildren.Count - 1;
            if (I >= 0) {
                do {
                    ISylphBattleProcess Child = FChildren[I] as ISylphBattleProcess;
                    if (!Child.Process()) {
                        Child.Deactivate(FScene);
                        FChildren.Delete(I);
                    }
                    I--;
                } while (I != -1);}
            // Returns false once it is empty, including a composite that started with no children.
            return FChildren.Count > 0;
        }

        public void Activate (ISylphScene Scene) {
            // Stores the scene so that children finishing later inside Process can be deactivated
            // against it; children added after this call are not activated.
            FScene = Scene;
            int Stop = FChildren.Count - 1;
            int I = 0;
            if (Stop >= I) {Stop++; do {(FChildren[I] as ISylphBattleProcess).Activate(Scene);I++;} while (I != Stop);}
        }

        public void Deactivate (ISylphScene Scene) {
            int Stop = FChildren.Count - 1;
            int I = 0;
            if (Stop >= I) {Stop++; do {(FChildren[I] as ISylphBattleProcess).Deactivate(Scene);I++;} while (I != Stop);}
        }
    }
}
