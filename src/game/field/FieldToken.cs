namespace game.field {
	/// <summary>
	/// The piece of a unit on the field; upDownAngle_ counts its bob.
	/// </summary>
	public class FieldToken {
		public int upDownAngle_;
	}
}
