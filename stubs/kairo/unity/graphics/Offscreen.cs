// Stand-in for the engine's render target: reading Image runs the render method into a fresh
// Graphics and, when it says it drew, keeps what was drawn in an image sized by the layout method.
namespace kairo.unity.graphics {
	public class Offscreen {
		public delegate bool RenderMethod(Graphics g, Offscreen offscreen);

		public delegate void GetLayoutMethod(out int width, out int height, out Image.Format format, out Image.Filter filterMode);

		private RenderMethod render_;
		private GetLayoutMethod layout_;
		private Image image_;

		public static Offscreen CreateOffscreen(RenderMethod render, object param, GetLayoutMethod layout, int flags) {
			Offscreen offscreen = new Offscreen();
			offscreen.render_ = render;
			offscreen.layout_ = layout;
			return offscreen;
		}

		public bool IsEmpty {
			get { return image_ == null; }
		}

		public Image Image {
			get {
				Graphics g = new Graphics();
				if (render_(g, this)) {
					image_ = new Image();
					layout_(out image_.width_, out image_.height_, out _, out _);
					image_.lines_ = g.lines_;
				}
				return image_;
			}
		}

		public void Dispose() {
			image_ = null;
		}
	}
}
