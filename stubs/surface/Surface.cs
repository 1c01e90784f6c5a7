// Stand-in for the game's sprite sheets: the art is not here, so each sprite is blank and a draw
// is recorded by the Graphics as the sheet's name, the sprite and its frame.
using kairo.unity.graphics;

namespace surface {
	public class Surface {
		public string name_;
		public Seb[] seb;

		public Surface(string name, int count, int frames) {
			name_ = name;
			seb = new Seb[count];
			for (int i = 0; i < count; i++) {
				seb[i] = new Seb(frames);
			}
		}

		/// <summary>Draws the sprite at its current animation frame.</summary>
		public void DrawSeb(Graphics g, float x, float y, int index) {
			DrawSeb(g, x, y, index, seb[index].frame_);
		}

		public void DrawSeb(Graphics g, float x, float y, int index, int frame) {
			g.DrawSprite(name_ + " " + index + ":" + frame, x, y);
		}

		public void DrawSebAnchor(Graphics g, float x, float y, int index, int anchor) {
			DrawSeb(g, x, y, index);
		}

		public void DrawSebAnchor(Graphics g, float x, float y, int index, int anchor, int frame) {
			DrawSeb(g, x, y, index, frame);
		}
	}
}
