/*
 * Holds a static table of four integers, filled once by the static constructor.
 */
namespace SylphScene {
	internal struct SceneConstants {
		internal static readonly int[] POSITIONS;
		static SceneConstants() {
			POSITIONS = new int[]{-250,0,250,-500};
		}
	}
}
