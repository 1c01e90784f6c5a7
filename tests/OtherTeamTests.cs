/*
 * Drives an OtherTeam on small text maps through GameHost frames. The tests follow its state_ and
 * unit position as it walks cell centre to cell centre, and check that it waits on cells the
 * player or the start holds and while the field is busy. In the maps, s, o and e are cells, and -
 * and | join them.
 */
using System.Collections.Generic;

using Xunit;

using data;
using form;
using game.field;

namespace tests {
	public class OtherTeamTests {
		private GameHost host_ = new GameHost();
		private FieldForm field_;

		public OtherTeamTests() {
			field_ = host_.apdat_.frmField_;
		}

		/// <summary>A team on the cell at x of the top row, the other cells held while it is placed.</summary>
		private OtherTeam TeamAt(string[] rows, int x) {
			// AddOtherTeam cannot use a cell that has a group, so each other free cell of the top
			// row gets one while the team is placed. Only cells that had none are held and cleared
			// again.
			field_.Start(new Field(rows));
			List<FieldChip> held = new List<FieldChip>();
			foreach (FieldChip chip in field_.field_.chips_[0]) {
				if (chip != null && chip.IsCell() && chip.xi_ != x && chip.group_ == null) {
					chip.group_ = new FieldGroup();
					held.Add(chip);
				}
			}
			Character leader = new Character(-1);
			leader.belongTeam_ = "苍鹰队";
			OtherTeam team = field_.AddOtherTeam(new Character[] { leader, null, null });
			foreach (FieldChip chip in held) {
				chip.group_ = null;
			}
			return team;
		}

		private static int[] Cell(OtherTeam team) {
			return Field.GetCellLocation(team.unitX_, team.unitY_);
		}

		[Fact]
		public void TeamStepsAlongTheRoadToTheEscapeCellAndIsLost() {
			OtherTeam team = TeamAt(new string[] { "s-o-o-e" }, 2);
			Assert.Equal(new string[] { "苍鹰队" }, team.teamName_);
			host_.Frame();
			Assert.Equal(1, team.contactFrame_);
			Assert.True(host_.Shows("<field 0:0>"));
			Assert.True(host_.Shows("<com 140:0>"));

			List<int> visited = new List<int>();
			// The team is checked once on each cell where it is idle, and must sit exactly at that
			// cell's centre. It starts idle on cell 2, so visiting 2, 4 and then 6 shows one step
			// per cell.
			host_.RunUntil(() => {
				if (team.state_ == OtherTeam.STATE_IDLE && !visited.Contains(Cell(team)[0])) {
					Assert.Equal(Field.GetCellCenter(Cell(team)[0], 0), new int[] { team.unitX_, team.unitY_ });
					visited.Add(Cell(team)[0]);
				}
				return team.state_ == OtherTeam.STATE_ESCAPE;
			}, 3000);
			Assert.Equal(new int[] { 2, 4, 6 }, visited);
			host_.RunUntil(() => team.state_ == OtherTeam.STATE_LOST, 20);
			host_.Frame();
			// After the team is lost, its sprite is no longer drawn and the escape cell at x 6 has
			// no group left.
			Assert.False(host_.Shows("<field 0:0>"));
			Assert.Null(field_.field_.GetMapChip(6, 0).group_);
		}

		[Fact]
		public void VerticalStepsLandOnTheNextCentre() {
			OtherTeam team = TeamAt(new string[] { "o s", "|", "e" }, 0);
			host_.RunUntil(() => team.state_ == OtherTeam.STATE_ESCAPE, 300);
			Assert.Equal(Field.GetCellCenter(0, 2), new int[] { team.unitX_, team.unitY_ });
		}

		[Fact]
		public void MoveRefusesThePlayerAndStartCellsAndWaitsWhileTheFieldIsBusy() {
			OtherTeam team = TeamAt(new string[] { "s-o-o" }, 2);
			// The player stands on cell 4 and cell 0 is the start, so the team on cell 2 has
			// nowhere to go and stays idle.
			int[] playerCell = Field.GetCellCenter(4, 0);
			field_.unitX_ = playerCell[0];
			field_.unitY_ = playerCell[1];
			for (int i = 0; i < 200; i++) {
				host_.Frame();
			}
			Assert.Equal(OtherTeam.STATE_IDLE, team.state_);
			Assert.Equal(new int[] { 2, 0 }, Cell(team));

			// With the field started again, the team put back into otherTeams_ and state_ 2 set,
			// the team still holds cell 2. Setting state_ 0 then lets it reach cell 4.
			field_.Start(field_.field_);
			field_.otherTeams_.Add(team);
			field_.state_ = 2;
			field_.moveBeginPosition_ = new int[] { field_.unitX_, field_.unitY_ };
			for (int i = 0; i < 200; i++) {
				host_.Frame();
			}
			Assert.Equal(new int[] { 2, 0 }, Cell(team));

			field_.state_ = 0;
			host_.RunUntil(() => Cell(team)[0] == 4 && team.state_ == OtherTeam.STATE_IDLE, 200);
		}
	}
}
