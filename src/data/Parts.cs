namespace data {
	/// <summary>
	/// An airplane part.
	/// </summary>
	public class Parts {
		public string name_;

		public Parts(string name) {
			name_ = name;
		}

		public string GetName() {
			return name_;
		}
	}
}
