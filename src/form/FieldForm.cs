using System;
using System.Collections.Generic;

using kairo.unity.graphics;

using data;
using game.field;
using main;

namespace form {
	/// <summary>
	/// The field: the player's unit on a map, and the rival teams wandering it.
	/// </summary>
	public class FieldForm : MyFormBase {
		public const int FORM_ID = 2;

		public Field field_;
		public int state_;
		/// <summary>The player's position in pixels.</summary>
		public int unitX_, unitY_;
		public int[] moveBeginPosition_;
		public int[] moveTargetPosition_;
		public List<OtherTeam> otherTeams_ = new List<OtherTeam>();

		public FieldForm() : base(FORM_ID) {}

		/// <summary>Puts the player on the start cell of the field, with no rival teams.</summary>
		public void Start(Field field) {
			field_ = field;
			int[] start = Field.GetCellCenter(field.startPoint_[0], field.startPoint_[1]);
			unitX_ = start[0];
			unitY_ = start[1];
			otherTeams_.Clear();
		}

		/// <summary>
		/// A rival team of these members, flown by the first, on a random free cell other than
		/// the start.
		/// </summary>
		public OtherTeam AddOtherTeam(Character[] members) {
			OtherTeam team = new OtherTeam(members);
			team.unit_ = new FieldUnit();
			team.unit_.fighter_ = new Airplane();
			team.unit_.fighter_.pilot_ = members[0];
			List<FieldChip> free = new List<FieldChip>();
			foreach (FieldChip[] row in field_.chips_) {
				foreach (FieldChip chip in row) {
					if (chip != null && chip.IsCell() && chip.group_ == null && (chip.xi_ != field_.startPoint_[0] || chip.yi_ != field_.startPoint_[1])) {
						free.Add(chip);
					}
				}
			}
			FieldChip cell = free[Util.Random(free.Count)];
			int[] center = Field.GetCellCenter(cell.xi_, cell.yi_);
			team.unitX_ = center[0];
			team.unitY_ = center[1];
			cell.group_ = team.group_;
			otherTeams_.Add(team);
			return team;
		}

		public override bool Update() {
			base.Update();
			int[] player = Field.GetCellLocation(unitX_, unitY_);
			foreach (OtherTeam team in otherTeams_) {
				team.Update();
				// A team holds the cell it stands on or is moving to, and frees it once lost.
				FieldChip chip = field_.GetMapChipFromPosition(team.unitX_, team.unitY_);
				if (team.state_ == OtherTeam.STATE_MOVE) {
					if (team.prev_.group_ == team.group_) {
						team.prev_.group_ = null;
					}
					field_.GetMapChip(team.move_[4], team.move_[5]).group_ = team.group_;
				} else if (team.state_ == OtherTeam.STATE_LOST && chip.group_ == team.group_) {
					chip.group_ = null;
				}
				// Counts up from 1 while the team stands on a cell next to the player's.
				if (team.state_ == OtherTeam.STATE_IDLE && Math.Abs(chip.xi_ - player[0]) + Math.Abs(chip.yi_ - player[1]) <= 2) {
					team.contactFrame_++;
				} else {
					team.contactFrame_ = 0;
				}
			}
			return true;
		}

		/// <summary>Draws the teams around the player at the centre of the view.</summary>
		public override void Draw(Graphics g) {
			base.Draw(g);
			int ofsX = view_.GetGameWidth() / 2 - unitX_;
			int ofsY = view_.GetGameHeight() / 2 - unitY_;
			foreach (OtherTeam team in otherTeams_) {
				team.Draw(ofsX, ofsY);
			}
			apdat_.DrawGameObjects(g);
		}

		/// <summary>Queues the unit's sprite, facing dir, h pixels above its position.</summary>
		public static void RenderUnit(int ofsX, int ofsY, FieldUnit unit, int x, int y, int h, int dir, int alpha) {
			AppData.GetInstance().InsertGameObject(0, AppData.OBJECT_UNIT, alpha, y * 200, 0, dir, x + ofsX, y - h + ofsY);
		}
	}
}
