namespace data {
	/// <summary>
	/// A quest taken on, with its progress state.
	/// </summary>
	public class Quest {
		public string name_;
		public int state_;

		public Quest(string name) {
			name_ = name;
		}

		public string GetName() {
			return name_;
		}

		public void ChangeState(int state) {
			state_ = state;
		}
	}
}
