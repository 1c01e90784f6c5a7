/*
 * Runs another team on the field map: it idles, walks to an adjacent reachable cell, or rises and
 * fades out on an escape cell. Update advances the state each frame, with MoveStart choosing a
 * target through a weighted random draw. Draw renders the unit with a bob, an escape fade and a
 * contact icon. UpdateDrawPos shifts the drawn y away from the nearest of the player and the teams
 * listed before this one in form_.otherTeams_, and both Update and Draw call it first. unit_ must
 * be set before Update or Draw runs.
 */
using System;
using System.Collections.Generic;
using java.io;

using kairo.unity.m3d4.util3d;

using kairo.unity.graph;

using main;
using data;

namespace game.field {
	public class OtherTeam {
		public const int STATE_IDLE = 0;
		public const int STATE_MOVE = 1;
		public const int STATE_ESCAPE = 2;
		public const int STATE_LOST = 3;

		private AppData apdat_;
		private form.FieldForm form_;
		private Field field_;
		public string[] teamName_;
		public long[] friendId_;
		public Character[] members_;
		public FieldGroup group_;
		public FieldUnit unit_;
		public int unitX_, unitY_, unitH_, unitDir_;
		public int frame_;
		public int state_;
		public int[] move_;
		public FieldChip prev_;
		public int contactFrame_;
		public int moveInterval_ = 60;
		private int[] drawPos_ = new int[3];

		public OtherTeam(Character[] members) {
			apdat_ = AppData.GetInstance();
			form_ = apdat_.frmField_;
			field_ = form_.field_;
			// A null third member means a single team; otherwise slots 0 and 2 give the two teams'
			// names and ids.
			if (members[2] == null) {
				teamName_ = new string[] { members[0].belongTeam_ };
				friendId_ = new long[] { members[0].belongTeamId_ };
			} else {
				teamName_ = new string[] { members[0].belongTeam_, members[2].belongTeam_ };
				friendId_ = new long[] { members[0].belongTeamId_, members[2].belongTeamId_ };
			}
			//・探索者は別クラスにしてしまった
			members_ = members;
			group_ = new FieldGroup();
			prev_ = null;
			ChangeState(STATE_IDLE);
			// Idle wait of 40 to 79 frames between move attempts, varied per team.
			moveInterval_ = 40 + Util.Random(40);
		}

		public void ChangeState(int state) {
			state_ = state;
			frame_ = 0;
			if (unit_ != null) {
				// Rounds the bob counter down to a multiple of 10, so Draw's (upDownAngle_/10)%2
				// starts each state at a known height.
				unit_.token_.upDownAngle_ = (unit_.token_.upDownAngle_ / 10) * 10;
			}
		}

		public void Update() {
			if (state_ == STATE_LOST) {
				return;
			}
			UpdateDrawPos();
			FieldChip curChip = field_.GetMapChipFromPosition(unitX_, unitY_);
			frame_++;
			if (state_ == STATE_IDLE) {
				if (curChip.eventId_ == FieldChip.EVENT_ESCAPE) {
					ChangeState(STATE_ESCAPE);
				} else {
					unit_.token_.upDownAngle_++;
					// No new move starts while the field form is in state 2 or 3.
					if (frame_%moveInterval_ == 0 && form_.state_ != 3 && form_.state_ != 2) {
						MoveStart();
					}
				}
			} else if (state_ == STATE_MOVE) {
				int curX = move_[2];
				int curY = move_[3];
				int nextX = move_[4];
				int nextY = move_[5];
				int dx = 0, dy = 0;
				//・移動対象への移動可能方向は前後左右に一致するので、斜め移動は発生しない
				if (curX == nextX) {
					if (curY < nextY) {
						dx = -1;
						dy = 2;
					}
					if (curY > nextY) {
						dx = 1;
						dy = -2;
					}
				} else {
					if (curX < nextX) {
						dx = 2;
					}
					if (curX > nextX) {
						dx = -2;
					}
				}
				if (dy == 0) {
					if (dx > 0) {
						unitDir_ = 0;
					} else if (dx < 0) {
						unitDir_ = 1;
					}
				} else {
					// Moving along y with dx negative leaves unitDir_ unchanged.
					if (dx > 0) {
						unitDir_ = 0;
					}
				}
				//・移動前の位置はオーバーシュートの確認に必要
				int oldXofs = move_[0] - unitX_;
				int oldYofs = move_[1] - unitY_;
				unitX_ += dx;
				unitY_ += dy;
				int newXofs = move_[0] - unitX_;
				int newYofs = move_[1] - unitY_;
				//・ターゲットを通り越した
				if ((dy == 0 && oldXofs * newXofs <= 0) || (dy != 0 && oldYofs * newYofs <= 0)) {
					ChangeState(STATE_IDLE);
				}
			} else if (state_ == STATE_ESCAPE) {
				// Rises one unit per frame, then is lost after 10 frames, the same span Draw uses
				// for its fade.
				unitH_++;
				if (frame_ >= 10) {
					ChangeState(STATE_LOST);
				}
			}
		}

		private void MoveStart() {
			FieldChip curchip = field_.GetMapChipFromPosition(unitX_, unitY_);
			int curx = curchip.xi_, cury = curchip.yi_;
			//・進路格子は次候補から除外されている必要がある
			List<int[]> list = new List<int[]>();
			// Walks straight along each linked direction, passing over non-cell chips, until the
			// first cell or the map edge; that cell either becomes the one candidate for this
			// direction or blocks it.
			for (int i = 0; i < curchip.link_.Length; i++) {
				int d = curchip.link_[i];
				FieldChip chip = curchip;
				while (chip != null) {
					chip = field_.GetMapChip(chip.xi_+AppData.DIRECT1[d][0], chip.yi_+AppData.DIRECT1[d][1]);
					if (chip != null && chip.IsCell()) {
						if (chip.group_ != null) { break; }
						// Cells holding a group, the start point, or the player's current or
						// pending stop cell are not offered.
						if (chip.xi_ == field_.startPoint_[0] && chip.yi_ == field_.startPoint_[1]) { break; }
						//・ドラゴンストップ判定
						int[] stopcheck;
						if (form_.state_ == 2) {
							stopcheck = Field.GetCellLocation(form_.moveBeginPosition_[0], form_.moveBeginPosition_[1]);
						} else if (form_.state_ == 3) {
							stopcheck = form_.moveTargetPosition_;
						} else {
							stopcheck = Field.GetCellLocation(form_.unitX_, form_.unitY_);
						}
						if (stopcheck != null && stopcheck[0] == chip.xi_ && stopcheck[1] == chip.yi_) { break; }
						//・進入抑制：自分の移動した格子
						int ratio = 100;
						if (chip == prev_) {
							// The chip just left gets weight 1 against 100, so turning back is
							// rare but still possible.
							ratio = 1;
						}
						if (0 < ratio) {
							list.Add(new int[] {ratio, chip.xi_, chip.yi_});
						}
						break;
					}
				}
			}
			if (list.Count <= 0) {
				return;
			}
			//・重み計算
			int total = 0;
			for (int i = 0; i < list.Count; i++) {
				total += list[i][0];
			}
			// Example: weights [100,1,100] give a total of 201; a draw of 150 passes 100 and 101
			// and lands in the third entry, so rndpos becomes 2.
			int rndpos = Util.Random(total);
			total = 0;
			for (int i = 0; i < list.Count; i++) {
				total += list[i][0];
				if (rndpos < total) {
					rndpos = i;
					break;
				}
			}
			FieldChip next = field_.GetMapChip(list[rndpos][1], list[rndpos][2]);
			if (next == null) {
				return;
			}
			int[] nextPoint = Field.GetCellCenter(next.xi_, next.yi_);
			// Layout: target pixel x and y, current cell x and y, next cell x and y, as Update
			// reads them.
			move_ = new int[] { nextPoint[0], nextPoint[1], curx, cury, next.xi_, next.yi_ };
			prev_ = field_.GetMapChip(curx, cury);
			ChangeState(STATE_MOVE);
		}

		public void Draw(int ofsX, int ofsY) {
			if (state_ == STATE_LOST) {
				return;
			}
			UpdateDrawPos();
			int alpha = 255;
			if (state_ == STATE_ESCAPE) {
				alpha = Graph.Easing(255, 0, 10, frame_);
			}
			int[] drawPos = GetDrawPos();
			form.FieldForm.RenderUnit(ofsX, ofsY, unit_, drawPos[0], drawPos[1], drawPos[2]+(unit_.token_.upDownAngle_/10)%2, unitDir_, alpha);
			//・衝突アイコン
			if (0 < contactFrame_ && contactFrame_ < 10) {
				// The icon shows for contactFrame_ 1 through 9 and rises with an easing over the
				// first 5 frames.
				int height = drawPos[2]+20+Graph.Easing(0, 10, 5, contactFrame_, 80);
				apdat_.InsertGameObject(0, AppData.OBJECT_ICON, -1, drawPos[1]*200+10, 140, 0, drawPos[0]+ofsX, drawPos[1]-height+ofsY);
			}
		}

		public int[] GetDrawPos() {
			return drawPos_;
		}

		public void UpdateDrawPos() {
			if (state_ == STATE_IDLE || state_ == STATE_MOVE) {
				// y drawn last frame, kept so the shift direction can be chosen before the
				// position is refreshed.
				int fwdLoc = drawPos_[1];
				drawPos_[0] = unitX_;
				drawPos_[1] = unitY_;
				drawPos_[2] = unitH_;
				//・進行方向の探索者が存在する場合、座標補正を行う
				int[] fwdTeam = null;
				int size = 0;
				// Index -1 stands for the player, then each team before this one; the first team
				// in the list therefore avoids only the player.
				for (int fi = form_.otherTeams_.IndexOf(this), i = -1; i < fi; i++) {
					int ox, oy;
					if (i == -1) {
						if (form_.state_ == 2) {
							ox = form_.moveBeginPosition_[0];
							oy = form_.moveBeginPosition_[1];
						} else {
							ox = form_.unitX_;
							oy = form_.unitY_;
						}
					} else {
						int[] otherPos = form_.otherTeams_[i].GetDrawPos();
						ox = otherPos[0];
						oy = otherPos[1];
					}
					float distX = ox - unitX_;
					// Halving the y distance makes vertical gaps count for less than horizontal
					// ones when choosing the nearest.
					float distY = (oy - unitY_) / 2;
					float range = FastMath.Sqrt(distX*distX+distY*distY);
					// Closeness score from 100 down to 0 over 50 units of distance; only the
					// highest score is kept.
					int newSize = Graph.Easing(100, 0, 50, (int)range);
					if (newSize <= size) {
						continue;
					}
					size = newSize;
					fwdTeam = new int[]{ox, oy};
				}
				if (fwdTeam != null) {
					int ofsDir = 12;
					// Pushes up when the other is below the previous drawn y and down otherwise,
					// by up to 12 scaled by the closeness score.
					if (fwdTeam[1] > fwdLoc) {
						ofsDir *= -1;
					}
					drawPos_[1] += Graph.Easing(0, ofsDir, 100, size);
				}
			}
		}
	}
}
