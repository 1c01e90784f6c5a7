namespace data {
	/// <summary>
	/// An airplane and the character flying it.
	/// </summary>
	public class Airplane {
		public Character pilot_;
	}
}
