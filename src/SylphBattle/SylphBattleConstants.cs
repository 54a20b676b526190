/*
 * Holds the three-slot layout tables SetBattlePositions uses to place a side's characters:
 * horizontal offset, vertical offset and size scale, each indexed by slot.
 */
using Borland.Delphi;
using Borland.Vcl;
using SylphBattle;
using SylphTexture;
using SylphTypes;

namespace SylphBattle {
    #region record BattleConstants
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1, Size=1)]
    internal struct BattleConstants
    {
        static BattleConstants() {
    // Runs the SylphBattle unit's static constructor before the tables are filled.
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphBattle.Units.SylphBattle).TypeHandle);
            X_COORD = new int[] {0, 110, 190};
            Y_COORD = new int[] {0, 100, 160};
            SCALING = new float[] {0.9f, 0.69f, 0.48f};
        }
        
        // MARK: fields
        internal static readonly int[] X_COORD;
        internal static readonly int[] Y_COORD;
        internal static readonly float[] SCALING;
    }
    #endregion
}
