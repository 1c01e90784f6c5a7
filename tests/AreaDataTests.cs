/*
 * Checks AreaData and StageData as a new game loads them: one parsed area line, the starting
 * states, saving and loading, the time text, clear counters, the terms scripts that find areas,
 * and the challenge stages made on demand. xUnit builds a new AreaDataTests for each test, so each
 * test gets its own GameHost, which re-inits the one shared AppData. Area and Stage read straight
 * from its areaData_ and stageData_, so a change a test makes shows through them at once.
 */
using System.IO;

using Xunit;

using java.io;

using data;

namespace tests {
	public class AreaDataTests {
		private GameHost host_ = new GameHost();

		private AreaData Area(int id) {
			return host_.apdat_.areaData_[id];
		}

		private StageData Stage(int id) {
			return host_.apdat_.stageData_[id];
		}

		[Fact]
		public void LoadsAreaLineAndFillsEncounterGaps() {
			AreaData area = Area(0);
			Assert.Equal("翠绿草原", area.name_);
			Assert.Equal(new int[] { 0, 2 }, area.attributes_);
			Assert.Equal(new int[][] { new int[] { 1, 3 }, new int[] { 2 } }, area.extLandform_);
			Assert.Equal(new int[] { 100, 120, 150 }, area.stageClearGold_);
			// randomEvents_ is indexed by colour constant, and a colour without events holds an
			// empty array, not null.
			Assert.Equal(new int[][] { new int[] { 4 } }, area.randomEvents_[AreaData.RANDOMEVENT_YELLOW]);
			Assert.Empty(area.randomEvents_[AreaData.RANDOMEVENT_RED]);
			Assert.Equal("风平浪静的草原地带。", area.explain_);
			// Leading gap to 0, middle gaps on the ramp 10..40, trailing gap copies the last.
			Assert.Equal(new int[] { 3, 0, 2, 0, 0, 10, 20, 30, 40, 40 }, area.creatures_[0]);
			Assert.Equal(new int[] { 4, 1, 1, 5, 20, 25, 30 }, area.creatures_[1]);
		}

		[Fact]
		public void NewGameListsStagesAndRevealsTheFirstOfAnInitiallyFoundArea() {
			Assert.Equal(new int[] { 0, 1, 2 }, Area(0).stages_);
			Assert.Equal(2, Stage(2).stageNo_);
			// Only the first stage of a found area starts found, and time_ -1 stands for no
			// recorded time.
			Assert.Equal(AreaData.STATE_FINDED, Area(0).state_);
			Assert.Equal(AreaData.STATE_FINDED, Stage(0).state_);
			Assert.Equal(AreaData.STATE_UNFINDED, Stage(1).state_);
			Assert.Equal(-1, Area(0).time_);
			Assert.Equal(AreaData.STATE_UNFINDED, Area(1).state_);
			Assert.Equal(AreaData.STATE_UNFINDED, Stage(3).state_);
		}

		[Fact]
		public void SavesAndLoadsStateTimeAndChallengeStages() {
			AreaData tower = host_.apdat_.challengeArea_;
			// Find(false) gives the challenge area its first stage, id 1000, which the save has to
			// carry.
			tower.Find(false);
			tower.time_ = 5000;
			MemoryStream saved = new MemoryStream();
			tower.Serialize(new OutputStream(saved));
			// Every saved field is overwritten first, so the asserts pass only if Deserialize
			// restored each one from the stream.
			tower.state_ = AreaData.STATE_UNFINDED;
			tower.time_ = -1;
			tower.stages_ = new int[0];
			tower.Deserialize(new InputStream(new MemoryStream(saved.ToArray())));
			Assert.Equal(AreaData.STATE_FINDED, tower.state_);
			Assert.Equal(5000, tower.time_);
			Assert.Equal(new int[] { 1000 }, tower.stages_);

			// A normal area keeps its table stages and writes only state and time.
			MemoryStream plain = new MemoryStream();
			Area(0).Serialize(new OutputStream(plain));
			Assert.Equal(5, plain.Length);
		}

		[Fact]
		public void TimeTextTakesTheLargestWholeUnit() {
			AreaData area = Area(0);
			Assert.Equal(" ", area.GetTimeText());
			// The largest unit reached at least once is shown, truncated: 59999 ms is 59.999 s and
			// shows 59 秒, and 90000 ms is 1.5 min and shows 1 分.
			area.time_ = 59999;
			Assert.Equal("59 秒", area.GetTimeText());
			area.time_ = 90000;
			Assert.Equal("1 分", area.GetTimeText());
			area.time_ = 7200000;
			Assert.Equal("2 时", area.GetTimeText());
			area.time_ = 3 * 86400000;
			Assert.Equal("3 日", area.GetTimeText());
		}

		[Fact]
		public void ProgressCountsClearsNewStagesAndFindsTheTown() {
			AreaData area = Area(0);
			// IsNew follows the stages' new_ flags: stage 0 starts new, clearing its flag clears
			// the area's, and finding stage 1 sets it again.
			Assert.True(area.IsNew());
			Stage(0).new_ = false;
			Assert.False(area.IsNew());
			Stage(1).ChangeState(AreaData.STATE_FINDED);
			Assert.True(area.IsNew());
			// Two clears give clearCnt_ 2, but GetClearStageNum counts cleared stages, so it stays
			// 1.
			Stage(0).ChangeState(3);
			Stage(0).ChangeState(3);
			Assert.Equal(2, Stage(0).clearCnt_);
			Assert.Equal(1, area.GetClearStageNum());
			Assert.Equal(0, area.GetTown().id_);
			Assert.Null(Area(1).GetTown());
			Assert.Contains(area.GetAttribute(), new int[] { 0, 2 });
			Assert.Equal(-1, Area(2).GetAttribute());
			Assert.Equal(0, area.GetLandArea());
			Assert.Equal(1, Area(1).GetLandArea());
		}

		[Fact]
		public void TermsScriptFindsAreasAndRunsTheirFindScript() {
			AreaData sea = Area(1);
			Assert.False(sea.CheckTerm());
			Assert.True(sea.CheckNotFind());
			// Clearing stage 0 meets the sea's term, so CheckTerm finds the sea and its stages 3
			// and 4 and opens a dialog on the field form.
			Stage(0).ChangeState(3);
			Assert.True(sea.CheckTerm());
			Assert.Equal(AreaData.STATE_FINDED, sea.state_);
			Assert.Equal(AreaData.STATE_FINDED, Stage(3).state_);
			Assert.Equal(AreaData.STATE_FINDED, Stage(4).state_);
			Assert.Equal("发现了『碧蓝海域』！", host_.apdat_.frmField_.dialog_.text_);

			// The challenge area waits for the sea, and gets its first stage when found.
			Assert.True(host_.apdat_.challengeArea_.CheckTerm());
			Assert.Equal(new int[] { 1000 }, host_.apdat_.challengeArea_.stages_);
		}

		[Fact]
		public void ChallengeStagesAreMadeInTurnWithFreshLandforms() {
			AreaData tower = host_.apdat_.challengeArea_;
			tower.Find(false);
			// After the stage 0 that Find made, stages 1 to 8 are made in order, giving ids 1000
			// to 1008.
			for (int stage = 1; stage <= 8; stage++) {
				tower.MakeChallengeStage(stage);
			}
			Assert.Equal(9, tower.stages_.Length);
			for (int stage = 0; stage <= 8; stage++) {
				StageData data = Stage(tower.stages_[stage]);
				Assert.Equal(1000 + stage, data.id_);
				Assert.Equal(stage, data.stageNo_);
				Assert.Equal(tower.id_, data.area_);
				// Each landform differs from those of the last 1 + pool/3 stages before it.
				for (int back = 1; back <= 3 && back <= stage; back++) {
					Assert.NotEqual(Stage(tower.stages_[stage - back]).chalLandform_, data.chalLandform_);
				}
			}
			Assert.Equal(3, Stage(1006).state_);
			Assert.Equal(AreaData.STATE_FINDED, Stage(1007).state_);
		}
	}
}
