// Stand-in for the engine's texture: it holds its size and the lines recorded when it was drawn into.
using System.Collections.Generic;

namespace kairo.unity.graphics {
	public class Image {
		public enum Format { RGBA8 }

		public enum Filter { Nearest }

		public int width_;
		public int height_;

		public List<string> lines_ = new List<string>();
	}
}
