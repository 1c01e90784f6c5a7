// Stand-in for the engine's renderer. Nothing is rasterised: each string and each sprite drawn
// inside the clip is recorded as one text line, so a host can read what a screen shows. Colours,
// render modes, matrices, fonts and plain shapes leave no record.
using System.Collections.Generic;

namespace kairo.unity.graphics {
	public class Graphics {
		public List<string> lines_ = new List<string>();
		private float[] clip_;

		public void SetColor(int r, int g, int b) {}

		public void SetColor(int rgb) {}

		public void DrawString(string text, float x, float y) {
			DrawString(text, x, y, 0);
		}

		public void DrawString(string text, float x, float y, int anchor) {
			Record(text, x, y);
		}

		public void DrawString(long value, float x, float y, int anchor) {
			Record(value.ToString(), x, y);
		}

		/// <summary>Host side: what a sprite of the placeholder art draws, named by label.</summary>
		public void DrawSprite(string label, float x, float y) {
			Record("<" + label + ">", x, y);
		}

		public void DrawImage(Image image, float x, float y, int sx, int sy, int width, int height) {
			lines_.AddRange(image.lines_);
		}

		public void DrawRect2(float x, float y, float width, float height) {}

		public void DrawLine(float x1, float y1, float x2, float y2, float width) {}

		public void PushRenderMode(int mode, int src, int dst) {}

		public void PopRenderMode() {}

		public void SetRenderMode() {}

		public void SetRenderMode(int mode, int src, int dst) {}

		public void SetClip(float x, float y, float width, float height) {
			clip_ = new float[] { x, y, width, height };
		}

		public void ClearClip() {
			clip_ = null;
		}

		public void PushMatrix(Matrix matrix) {}

		public void PopMatrix() {}

		public void PushFont(int size) {}

		public void PopFont() {}

		private void Record(string line, float x, float y) {
			if (clip_ == null || (clip_[0] <= x && x < clip_[0] + clip_[2] && clip_[1] <= y && y < clip_[1] + clip_[3])) {
				lines_.Add(line);
			}
		}
	}
}
