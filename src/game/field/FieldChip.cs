namespace game.field {
	/// <summary>
	/// One chip of a field map: a cell or a road, and the group standing on it.
	/// </summary>
	public class FieldChip {
		public const int EVENT_ESCAPE = 2;

		public int xi_, yi_;
		public int eventId_;
		public FieldGroup group_;
		/// <summary>For a cell, the AppData.DIRECT1 indexes in which a road or cell follows.</summary>
		public int[] link_ = new int[0];
		private bool cell_;

		public FieldChip(int xi, int yi, bool cell) {
			xi_ = xi;
			yi_ = yi;
			cell_ = cell;
		}

		public bool IsCell() {
			return cell_;
		}
	}
}
