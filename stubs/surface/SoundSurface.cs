// Stand-in for the game's sound bank: the sounds are not here, each keeps only its play state.
namespace surface {
	public class SoundSurface {
		public Sound[] sound;

		public SoundSurface(int count) {
			sound = new Sound[count];
			for (int i = 0; i < count; i++) {
				sound[i] = new Sound();
			}
		}
	}
}
