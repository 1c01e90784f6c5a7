using data;

namespace game.field {
	/// <summary>
	/// A unit on the field: its piece and the airplane it flies.
	/// </summary>
	public class FieldUnit {
		public FieldToken token_ = new FieldToken();
		public Airplane fighter_;
	}
}
