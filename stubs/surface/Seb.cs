// Stand-in for one blank animated sprite of a sheet.
namespace surface {
	public class Seb {
		public int frame_;
		private int maxFrame_;

		public Seb(int maxFrame) {
			maxFrame_ = maxFrame;
		}

		/// <summary>Advances the animation by one frame, looping.</summary>
		public void Frame() {
			frame_ = (frame_ + 1) % maxFrame_;
		}

		public int GetMaxFrame() {
			return maxFrame_;
		}
	}
}
