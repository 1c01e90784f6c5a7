// Stand-in for the engine's view: the game's fixed screen size and the touch modes the forms
// ask for.
namespace kairo.unity.form {
	public class GameView {
		public static int touch_;

		public int GetGameWidth() {
			return 320;
		}

		public int GetGameHeight() {
			return 480;
		}

		public static void AddTouch(int mode) {
			touch_ |= mode;
		}
	}
}
