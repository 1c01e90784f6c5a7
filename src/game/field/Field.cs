using System;
using System.Collections.Generic;

using main;

namespace game.field {
	/// <summary>
	/// A field map from text rows, one character a chip: 'o' a cell, 's' the start cell, 'e' an
	/// escape cell, '-' and '|' roads, ' ' nothing. Chips are skewed: one chip right moves the
	/// centre (16, 0), one chip down (-8, 16), so a unit stepping (2, 0) or (-1, 2) a frame lands
	/// exactly on the next centre.
	/// </summary>
	public class Field {
		public const int CHIP_SIZE = 16;

		public FieldChip[][] chips_;
		public int[] startPoint_;

		public Field(string[] rows) {
			chips_ = new FieldChip[rows.Length][];
			for (int y = 0; y < rows.Length; y++) {
				chips_[y] = new FieldChip[rows[y].Length];
				for (int x = 0; x < rows[y].Length; x++) {
					char c = rows[y][x];
					if (c == ' ') {
						continue;
					}
					FieldChip chip = chips_[y][x] = new FieldChip(x, y, c == 'o' || c == 's' || c == 'e');
					if (c == 's') {
						startPoint_ = new int[] { x, y };
					} else if (c == 'e') {
						chip.eventId_ = FieldChip.EVENT_ESCAPE;
					}
				}
			}
			foreach (FieldChip[] row in chips_) {
				foreach (FieldChip chip in row) {
					if (chip == null || !chip.IsCell()) {
						continue;
					}
					List<int> link = new List<int>();
					for (int d = 0; d < AppData.DIRECT1.Length; d++) {
						if (GetMapChip(chip.xi_ + AppData.DIRECT1[d][0], chip.yi_ + AppData.DIRECT1[d][1]) != null) {
							link.Add(d);
						}
					}
					chip.link_ = link.ToArray();
				}
			}
		}

		public FieldChip GetMapChip(int x, int y) {
			if (y < 0 || y >= chips_.Length || x < 0 || x >= chips_[y].Length) {
				return null;
			}
			return chips_[y][x];
		}

		public FieldChip GetMapChipFromPosition(int px, int py) {
			int[] location = GetCellLocation(px, py);
			return GetMapChip(location[0], location[1]);
		}

		public static int[] GetCellCenter(int x, int y) {
			return new int[] { x * CHIP_SIZE - y * CHIP_SIZE / 2, y * CHIP_SIZE };
		}

		/// <summary>The chip whose centre is nearest to the pixel position.</summary>
		public static int[] GetCellLocation(int px, int py) {
			int y = (int)Math.Round((double)py / CHIP_SIZE);
			int x = (int)Math.Round((double)(px + y * CHIP_SIZE / 2) / CHIP_SIZE);
			return new int[] { x, y };
		}
	}
}
