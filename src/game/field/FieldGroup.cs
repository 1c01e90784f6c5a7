namespace game.field {
	/// <summary>
	/// A party standing on a chip of the field; a chip that holds one is not entered.
	/// </summary>
	public class FieldGroup {
	}
}
