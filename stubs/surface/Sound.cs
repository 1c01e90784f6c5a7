// Stand-in for one silent sound: state 2 while playing, 0 when stopped.
namespace surface {
	public class Sound {
		public const int STATE_STOP = 0;
		public const int STATE_PLAY = 2;

		private int state_ = STATE_STOP;

		public void Play() {
			state_ = STATE_PLAY;
		}

		public void Stop() {
			state_ = STATE_STOP;
		}

		public int GetState() {
			return state_;
		}
	}
}
