/*
 * Tests that drive a ResultForm through a GameHost frame loop. Each test builds pilots and drop
 * packs with the helpers, calls Start, adds pilots and items, pushes the form and runs frames. It
 * then checks the exp and level outcome, how the drop list was merged, and what changes only after
 * the confirm key. xUnit makes a new class instance for each test, so every test gets its own host
 * and item stocks.
 */
using System.Reflection;

using Xunit;

using kairo.unity.graphics;

using data;
using form;

namespace tests {
	public class ResultFormTests {
		/// <summary>
		/// Each test gets a fresh host, so stocks and quest lists never carry over between tests.
		/// </summary>
		private GameHost host_ = new GameHost();

		private static Character Pilot(int level, bool mercenary) {
			Character pilot = new Character(1);
			pilot.name_ = "主角";
			pilot.level_ = level;
			pilot.mercenary_ = mercenary;
			return pilot;
		}

		private DataPack Pack(int id, int count) {
			DataPack pack = new DataPack();
			pack.Init(host_.apdat_.GetItem(id, 0));
			// A count of zero or less leaves opt_ null, which ItemText then reads as a pack
			// without a count.
			if (count > 0) {
				pack.SetOption(count);
			}
			return pack;
		}

		private string ItemText(ResultForm result, int index) {
			DataPack pack = (DataPack)result.items_.ElementAt(index);
			// The count text is appended only when the pack has an option, so a pack built with
			// count 0 shows its name alone.
			return pack.GetItem().GetName() + (pack.opt_ == null ? "" : pack.GetItem().GetNumText(pack.opt_[0]));
		}

		[Fact]
		public void QuestClearCountsExpLevelsUpAndStocksTheDropsOnConfirm() {
			Character hero = Pilot(9, false);
			Quest quest = new Quest("护送商队");
			host_.apdat_.questList_.AddElement(quest);
			ResultForm result = new ResultForm();
			result.Start(null, ResultForm.RESULTTYPE_QUEST_CLEAR, host_.apdat_.areaData_[0], host_.apdat_.stageData_[0], quest);
			// Worked case: 950 exp at level 9 must end at level 10 with 50 exp left over.
			result.AddPilot(hero, 950);
			result.AddItem(Pack(10, 2));
			result.AddItem(Pack(30, 3));
			host_.formMan_.PushForm(result);
			host_.RunUntil(() => result.fin_, 300);

			Assert.Equal(10, hero.level_);
			Assert.Equal(50L, hero.exp_);
			Assert.Equal("可以转职了！！", result.infoLine_[0].ElementAt(1));
			Assert.True(host_.Shows("『护送商队』完成！"));
			Assert.True(host_.Shows("燃料罐 ×2"));
			Assert.Equal(2, host_.apdat_.resSound_.sound[20].GetState());
			// The drops are not yet in stock while the form is still showing.
			Assert.Equal(0, host_.apdat_.GetItem(10, 0).stock_);
			// The private offscreen_ field is read by reflection to check the size of the drawn
			// result image.
			Image image = ((Offscreen)typeof(ResultForm).GetField("offscreen_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(result)).Image;
			Assert.Equal(320, image.width_);
			Assert.Equal(480, image.height_);

			// Only the confirm press stocks the drops, settles the quest and returns control to
			// the field form.
			host_.formMan_.canvas_.Press(kairo.unity.form.Canvas.KEY_CONFIRM);
			host_.Frame();
			Assert.Equal(2, host_.apdat_.GetItem(10, 0).stock_);
			Assert.Equal(3, host_.apdat_.GetItem(30, 0).stock_);
			Assert.Equal(15, host_.apdat_.save_.ints[46]);
			Assert.Equal(3, quest.state_);
			Assert.Equal(0, host_.apdat_.questList_.Size());
			Assert.Same(host_.apdat_.frmField_, host_.formMan_.GetTopForm());
		}

		[Fact]
		public void DropsMergeCategoryFourIntoGoldJoinDuplicatesAndKeepTheFourBest() {
			ResultForm result = new ResultForm();
			result.Start(null, ResultForm.RESULTTYPE_BATTLE_WIN, null, null, null);
			// Item 10 arrives twice, with counts 2 and 3, so it must end as one entry with a count
			// of 5.
			foreach (DataPack pack in new DataPack[] { Pack(40, 0), Pack(20, 10), Pack(10, 2), Pack(1, 0), Pack(10, 3), Pack(2, 0), Pack(20, 5), Pack(30, 0) }) {
				result.AddItem(pack);
			}
			host_.formMan_.PushForm(result);
			Assert.Equal(4, result.items_.Size());
			Assert.Equal("金币×65", ItemText(result, 0));
			Assert.Equal("燃料罐×5", ItemText(result, 1));
			Assert.Equal("修理包", ItemText(result, 2));
			Assert.Equal("勋章", ItemText(result, 3));
		}

		[Fact]
		public void ADuplicateDropWithoutACountCountsAsOne() {
			ResultForm result = new ResultForm();
			result.Start(null, ResultForm.RESULTTYPE_BATTLE_WIN, null, null, null);
			result.AddItem(Pack(10, 0));
			// A first pack without a count adds as 1, so 1 + 2 gives a count of 3.
			result.AddItem(Pack(10, 2));
			host_.formMan_.PushForm(result);
			Assert.Equal(1, result.items_.Size());
			Assert.Equal("燃料罐×3", ItemText(result, 0));
		}

		[Fact]
		public void ExpStopsAtTheLevelCapAndIsHeldAtZero() {
			Character veteran = Pilot(98, false);
			veteran.exp_ = 9700;
			ResultForm result = new ResultForm();
			result.Start(null, ResultForm.RESULTTYPE_BATTLE_WIN, null, null, null);
			// Starting near the cap, 500 exp must stop at GetLevelMax, with exp cleared to 0 and
			// no next threshold, shown as -1.
			result.AddPilot(veteran, 500);
			host_.formMan_.PushForm(result);
			host_.RunUntil(() => result.fin_, 300);
			Assert.Equal(veteran.GetLevelMax(), veteran.level_);
			Assert.Equal(0L, veteran.exp_);
			Assert.Equal(-1L, veteran.GetNextExp());
		}

		[Fact]
		public void MercenaryFinishesAtOnceAndGainsNothing() {
			Character hero = Pilot(1, false);
			Character mercenary = Pilot(1, true);
			ResultForm result = new ResultForm();
			result.Start(null, ResultForm.RESULTTYPE_BATTLE_WIN, null, null, null);
			result.AddPilot(hero, 50);
			result.AddPilot(mercenary, 300);
			host_.formMan_.PushForm(result);
			// The loop stops at STATE_NORMAL and one more frame follows before info_ is read.
			host_.RunUntil(() => result.state_ == ResultForm.STATE_NORMAL, 30);
			host_.Frame();
			Assert.Equal(0, result.info_[0][0]);
			Assert.Equal(2, result.info_[1][0]);
			Assert.Equal(0L, mercenary.exp_);
			Assert.Equal(1, mercenary.level_);
		}
	}
}
