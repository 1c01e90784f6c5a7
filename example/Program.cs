// The start: plays the engine's part (the screen stack, input, frames) and that of the callers
// that are not here, and prints what the game's classes give back.
using System;
using System.IO;
using System.Linq;
using System.Text;

using kairo.unity.form;
using kairo.unity.system;

using java.io;

using data;
using form;
using game;
using game.field;
using main;
using system;

/// <summary>
/// Drives a new game from start to results and prints what it gets back at each step. It checks
/// which areas are found before and after stage 0 is cleared, builds the challenge stages, and
/// round-trips the challenge area through a byte stream. It then reads two lobby records from one
/// shared stream and runs a three-row field with two rival teams for 480 frames. Last, it fills a
/// quest-clear results screen and steps it with confirm presses until it leaves the top of the form
/// stack.
/// </summary>
public static class Program {
	/// <summary>
	/// Both records are read in order from one shared stream, so the first record here becomes
	/// records[0] and its members form the first rival team.
	/// </summary>
	private const string LOBBY =
		"friend_id=1001\nnumber=7\nt_user.name=苍鹰队\ns_info=3,1|阿尔,0,1,2,12,3@2&5@1|贝塔,1,2,0,8||\nrank=4\n\n" +
		"friend_id=1002\nnumber=9\nt_user.name=夜枭队\ns_info=5,0|卡伊,0,3,1,20,1@4&99@3|朵拉,1,4,1,18|艾可,0,5,2,15\n\n";

	public static void Main() {
		AppData apdat = AppData.GetInstance();
		// Init loads the res/ tables and calls NewGame on every area, so the states printed below
		// are a new game's.
		apdat.Init();

		AreaData area = apdat.areaData_[0];
		Console.WriteLine("area " + area.name_ + ": " + AreaData.TYPENAMES[area.type_] + ", " + AreaData.LANDFORMNAMES[area.baseLandform_] + ", creature encounters " + string.Join(",", area.creatures_[0]));
		Console.WriteLine("stages " + string.Join(",", area.stages_) + ", first found: " + apdat.stageData_[area.stages_[0]].state_ + ", town " + area.GetTown().id_);
		area.time_ = 7200000;
		Console.WriteLine("time " + area.GetTimeText());

		AreaData sea = apdat.areaData_[1];
		Console.WriteLine(sea.name_ + " found before stage 0 is cleared: " + sea.CheckTerm());
		// State 3 is StageData.STATE_CLEAR, which raises clearCnt_; a {1, stage} script row holds
		// only once clearCnt_ is above 0.
		apdat.stageData_[0].ChangeState(3);
		Console.WriteLine(sea.name_ + " found after: " + sea.CheckTerm() + ", stage 4 state " + apdat.stageData_[4].state_);
		AreaData tower = apdat.challengeArea_;
		Console.WriteLine(tower.name_ + " found: " + tower.CheckTerm());
		tower.MakeChallengeStage(1);
		Console.WriteLine("challenge stages " + string.Join(",", tower.stages_.Select(id => id + " landform " + apdat.stageData_[id].chalLandform_)));

		MemoryStream saved = new MemoryStream();
		tower.Serialize(new OutputStream(saved));
		// Emptying stages_ first means the stages printed next can only come from the saved bytes.
		tower.stages_ = new int[0];
		tower.Deserialize(new InputStream(new MemoryStream(saved.ToArray())));
		Console.WriteLine("loaded back: state " + tower.state_ + ", stages " + string.Join(",", tower.stages_));

		InputStream lobby = new InputStream(new MemoryStream(Encoding.UTF8.GetBytes(LOBBY)));
		GameDataRecord[] records = new GameDataRecord[] { new GameDataRecord(), new GameDataRecord() };
		foreach (GameDataRecord record in records) {
			record.Deserialize(lobby);
		}
		LobbyPlayer[] players = LobbyPlayer.MakePlayer(records);
		foreach (LobbyPlayer player in players) {
			Console.WriteLine("lobby " + player.teamName_ + " #" + player.friendId_ + " rank " + player.rank_ + ": " + string.Join(", ", player.members_.Select(m => m == null ? "-" : m.name_ + " Lv" + m.level_ + " skills " + string.Join("/", m.equipSkill_))));
		}

		FormManager formMan = new FormManager();
		FieldForm field = apdat.frmField_;
		formMan.PushForm(field);
		// The start cell is (0,0), whose centre is pixel (0,0); there are seven other cells, the
		// 'e' cell included, for rival teams to take.
		field.Start(new Field(new string[] { "s-o-o-o", "|   | |", "o-o-o-e" }));
		// AddOtherTeam reads field_ and startPoint_, so Start must run first; each team marks its
		// cell's group_, so the second team always gets a different cell.
		OtherTeam[] teams = new OtherTeam[] { field.AddOtherTeam(players[0].members_), field.AddOtherTeam(players[1].members_) };
		for (int frame = 1; frame <= 480; frame++) {
			RunFrame(formMan);
			if (frame % 80 == 0) {
				// Pixels map back to a chip: for (16,32), y = round(32/16) = 2 and x =
				// round((16+16)/16) = 2.
				Console.WriteLine("frame " + frame + ": " + string.Join("; ", teams.Select(t => t.teamName_[0] + " state " + t.state_ + " at " + string.Join(",", Field.GetCellLocation(t.unitX_, t.unitY_)))));
			}
		}

		Character hero = new Character(1);
		hero.name_ = "主角";
		hero.level_ = 9;
		Character mercenary = new Character(2);
		mercenary.name_ = "佣兵";
		mercenary.mercenary_ = true;
		Quest quest = new Quest("护送商队");
		apdat.questList_.AddElement(quest);
		ResultForm result = new ResultForm();
		result.Start(null, ResultForm.RESULTTYPE_QUEST_CLEAR, area, apdat.stageData_[0], quest);
		result.AddPilot(hero, 950);
		result.AddUnit(teams[0].unit_, 120);
		result.AddPilot(mercenary, 300);
		result.SetExp(500);
		// Each pair is {item id, option}; option 0 leaves opt_ null. Both id-10 drops get the same
		// Item, because GetItem keeps one Item per id and rank.
		foreach (int[] drop in new int[][] { new int[] { 10, 2 }, new int[] { 10, 1 }, new int[] { 20, 100 }, new int[] { 40, 0 }, new int[] { 30, 3 } }) {
			DataPack pack = new DataPack();
			pack.Init(apdat.GetItem(drop[0], 0));
			if (drop[1] > 0) {
				pack.SetOption(drop[1]);
			}
			result.AddItem(pack);
		}
		DataPack parts = new DataPack();
		parts.Init(new Parts("加农炮"));
		result.AddItem(parts);
		formMan.PushForm(result);
		// The loop ends once the results form stops being the top form.
		for (int frame = 1; formMan.GetTopForm() == result; frame++) {
			if (result.fin_) {
				Console.WriteLine("results screen, frame " + frame + ":");
				Console.WriteLine("  " + string.Join(" | ", formMan.screen_.lines_.Where(line => !line.StartsWith("<"))));
				formMan.canvas_.Press(Canvas.KEY_CONFIRM);
			}
			RunFrame(formMan);
		}
		Console.WriteLine("stock: " + string.Join(", ", new int[] { 10, 20, 30 }.Select(id => apdat.GetItem(id, 0).GetName() + " " + apdat.GetItem(id, 0).stock_)) + ", parts " + apdat.partsStock_.Size() + ", medals in save " + apdat.save_.ints[46]);
		Console.WriteLine("quests left " + apdat.questList_.Size() + ", quest state " + quest.state_ + ", top form " + formMan.GetTopForm().id_);

		Console.WriteLine(BririlinText.LT("信息") + " / " + BririlinText.LT("券已超过最大值<0>枚。", 99) + " / " + BririlinText.LT("一起游戏，以后也会有奖励哦!"));
	}

	/// <summary>
	/// Update runs before drawing so each frame shows its own state; confirm is released last, so a
	/// Press made before a call lasts for one frame only.
	/// </summary>
	private static void RunFrame(FormManager formMan) {
		formMan.Update();
		formMan.DrawAllForms();
		formMan.canvas_.NextFrame();
		formMan.canvas_.Release(Canvas.KEY_CONFIRM);
	}
}
