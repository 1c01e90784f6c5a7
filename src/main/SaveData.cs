namespace main {
	/// <summary>
	/// The save slots of one game, holding a new game's defaults when made.
	/// </summary>
	public class SaveData {
		public const int INT_EXP_RATIO = 0;

		public int[] ints = new int[64];

		public SaveData() {
			ints[INT_EXP_RATIO] = 100;
		}
	}
}
