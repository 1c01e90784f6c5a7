// Stand-in for the engine's input: key bits held and pressed this frame, set by the host.
namespace kairo.unity.form {
	public class Canvas {
		public const int KEY_CONFIRM = 1048576;

		private int held_;
		private int pulse_;

		public bool CheckKeyState(int key) {
			return (held_ & key) != 0;
		}

		public bool CheckKeyPulse(int key) {
			return (pulse_ & key) != 0;
		}

		/// <summary>Host side.</summary>
		public void Press(int key) {
			held_ |= key;
			pulse_ |= key;
		}

		/// <summary>Host side.</summary>
		public void Release(int key) {
			held_ &= ~key;
		}

		/// <summary>Host side: a new frame, in which no key has been pressed yet.</summary>
		public void NextFrame() {
			pulse_ = 0;
		}
	}
}
