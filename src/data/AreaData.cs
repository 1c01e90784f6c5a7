/*
 * Describes one game area: its fixed parameters are parsed from a tab-separated row, and its
 * progress (state, best time, stage list) is reset, saved and restored. Load reads the columns in
 * a fixed order and then fills the -1 gaps in each creature's per-slot encounter values. NewGame
 * builds stages_ by scanning the shared stage table for stages of this area, and ChangeState, Find
 * and CheckTerm move the area from unfound to found and mark its first stage too. Challenge areas
 * generate stages on demand in MakeChallengeStage and write stages_ into the save data, while
 * other areas rebuild it in NewGame.
 */
using System;
using System.Collections.Generic;

using kairo.unity.system;
using kairo.unity.util;

using java.io;
using java.lang;
using java.util;

using main;

namespace data {
	public class AreaData : BaseData {
		public const int FLAG_INIT_FIND = 1;
		public const int FLAG_RANDOM_QUEST = 2;

		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int STATE_CLEAR = 2;

		public const int CPARAM_ID = 0;
		public const int CPARAM_COUBLE_APPEAR = 1;
		public const int CPARAM_APPEAR_MAX = 2;
		public const int CPARAM_RARE = 3;
		/// <summary>
		/// Each creatures_ row holds its per-slot encounter values from this index to the end; Load
		/// fills their -1 gaps.
		/// </summary>
		public const int CPARAM_ENCOUNT_HEAD = 4;

		public const int TYPE_NORMAL = 0;
		public const int TYPE_CHALLENGE = 1;
		public const int TYPE_END = 2;

		public const int RANDOMEVENT_BLUE = 0;
		public const int RANDOMEVENT_YELLOW = 1;
		public const int RANDOMEVENT_RED = 2;

		public const int LANDFORM_MEADOW = 0;
		public const int LANDFORM_DESERT = 1;
		public const int LANDFORM_VOLCANO = 2;
		public const int LANDFORM_THUNDER = 3;
		public const int LANDFORM_SEA = 4;
		public const int LANDFORM_MARSH = 5;
		public const int LANDFORM_FOREST = 6;
		public const int LANDFORM_JUNGLE = 7;
		public const int LANDFORM_BASE = 8;
		public const int LANDFORM_NIGHT = 9;
		public const int LANDFORM_END = 10;

		public const int LANDFORMRES_SKY = 0;
		public const int LANDFORMRES_GROUND = 1;
		public const int LANDFORMRES_CLOUD = 2;

		public readonly static string[] TYPENAMES = new string[] {
			"普通任务", "特殊任务"
		};

		public readonly static int[][] LANDFORMRESOURCES = new int[][] {
			new int[]{20,14,1}, new int[]{6,3,36}, new int[]{11,10,45}, new int[]{-1,22,-1,24,21,13,57},
			new int[]{19,17,1}, new int[]{20,46,1}, new int[]{56,37,1}, new int[]{20,42,1,41,44},
			new int[]{20,29,1}, new int[]{53,51,49,54},
		};

		public readonly static string[] LANDFORMNAMES = new string[] {
			"草原", "沙漠", "火山", "电击", "海", "湿地", "森林", "密林", "基地", "深夜"
		};

		/// <summary>
		/// Shared by every instance and set only by the string constructor the first time it runs,
		/// so an instance built with the empty constructor relies on one built from a row before
		/// it.
		/// </summary>
		public static AppData apdat_;
		public int number_;
		public string name_;
		public int type_;
		public int icon_;
		public int[] attributes_;
		public int baseLandform_;
		public int[][] extLandform_;
		public int[] stageLevel_;
		public int[] stageStamina_;
		public int[] stageDepartCost_;
		public int[] stageClearGold_;
		public int[] stageClearPoint_;
		public int[][] creatures_;
		public int[][][] randomEvents_;
		public int[][] data_;
		public int timing_;
		public int[][] termsScript_;
		public int[][] findsScript_;
		public int[][] clearScript_;
		public string explain_;
		public int state_;
		/// <summary>
		/// Stage ids, used as indexes into apdat_.stageData_; a -1 entry is skipped as an empty
		/// slot by ChangeState, IsNew and MakeChallengeStage.
		/// </summary>
		public int[] stages_;
		/// <summary>
		/// Elapsed time in milliseconds; -1, as set by NewGame, makes GetTimeArray return two empty
		/// strings.
		/// </summary>
		public int time_;

		public AreaData() {}
		
		public AreaData(string src) {
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
			Load(src);
		}

		/// <summary>
		/// Columns must appear in exactly this order, since idx only moves forward; a row with too
		/// few columns fails with an index error partway through, leaving the earlier fields
		/// already set.
		/// </summary>
		public void Load(string src) {
			int idx = 0;
			string[] data = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(data[idx++]);
			number_ = JInteger.ParseInt(data[idx++]);
			name_ = data[idx++];
			type_ = JInteger.ParseInt(data[idx++]);
			icon_ = JInteger.ParseInt(data[idx++]);
			attributes_ = Util.GetIntArray(data[idx++]);
			baseLandform_ = JInteger.ParseInt(data[idx++]);
			extLandform_ = Util.GetInt2Array(data[idx++]);
			stageLevel_ = Util.GetIntArray(data[idx++]);
			stageStamina_ = Util.GetIntArray(data[idx++]);
			stageDepartCost_ = Util.GetIntArray(data[idx++]);
			stageClearGold_ = Util.GetIntArray(data[idx++]);
			stageClearPoint_ = Util.GetIntArray(data[idx++]);
			creatures_ = Util.GetInt2Array(data[idx++]);
			// One column per random event colour, so three columns are read here in the order of
			// the RANDOMEVENT_ constants.
			randomEvents_ = new int[3][][];
			for (int i = 0; i < randomEvents_.Length; i++) {
				randomEvents_[i] = Util.GetInt2Array(data[idx++]);
			}
			data_ = Util.GetInt2Array(data[idx++]);
			timing_ = JInteger.ParseInt(data[idx++]);
			termsScript_ = EventData.ReadScript(data[idx++]);
			findsScript_ = EventData.ReadScript(data[idx++]);
			clearScript_ = EventData.ReadScript(data[idx++]);
			explain_ = data[idx++];
			flag_ = JInteger.ParseInt(data[idx++]);

			//・エキストラエンカウント準備
			for (int si = 0; si < creatures_.Length; si++) {
				int[] parameters = creatures_[si];
				int max = parameters.Length - CPARAM_ENCOUNT_HEAD;

				//・★が頭から抜けている場合は０で置き換える
				for (int pi = 0; pi < max; pi++) {
					idx = CPARAM_ENCOUNT_HEAD + pi;
					if (parameters[idx] == -1) {
						parameters[idx] = 0;
					} else {
						break;
					}
				}
				//・★が抜けているのを検出し、線形補完を行う
				int prevIdx = -1;
				int prevData = -1;
				// For each gap, the next non-gap value after it is found and the slot is filled
				// from the values on either side.
				for (int pi = 0; pi < max; pi++) {
					idx = CPARAM_ENCOUNT_HEAD + pi;
					if (parameters[idx] == -1) {
						int nextIdx = -1;
						int nextData = -1;
						for (int ni = pi+1; ni < max; ni++) {
							if (parameters[CPARAM_ENCOUNT_HEAD+ni] != -1) {
								nextIdx  = ni;
								nextData = parameters[CPARAM_ENCOUNT_HEAD+ni];
								break;
							}
						}
						int make = 0;
						if (prevIdx == -1) {
							if (nextIdx == -1) {
								make = 0;
							} else {
								make = nextData;
							}
						} else {
							if (nextIdx == -1) {
								make = prevData;
							} else {
								// The step count is the distance from the previous slot to the
								// next known slot, and the position is how far this slot is past
								// the previous one.
								make = kairo.unity.graph.Graph.Easing(
									prevData, nextData,
									nextIdx-prevIdx, pi-prevIdx,
									0
								);
							}
						}
						parameters[idx] = make;
					}
					// Set on every slot, filled or not, so inside a run of gaps each newly filled
					// slot becomes the anchor for the next one.
					prevIdx = pi;
					prevData = parameters[idx];
				}
			}
		}

		/// <summary>
		/// Only the unfound-to-found transition also marks the first stage found, and only when
		/// stages_ has an entry there that is not -1; stages_ must already be set.
		/// </summary>
		public void ChangeState(int state) {
			//・進行度が系だと討伐中にエリアを含んだＩＤアイコンが表示されるので。。
			if (state_ == STATE_UNFINDED && state == STATE_FINDED) {
				if (stages_.Length > 0 && stages_[0] != -1) {
					apdat_.stageData_[stages_[0]].ChangeState(STATE_FINDED);
				}
			}
			state_ = state;
		}

		/// <summary>
		/// Stages keep the order they have in the shared stage table, and each stage's stageNo_ is
		/// set to its position in stages_.
		/// </summary>
		public override void NewGame() {
			state_ = STATE_UNFINDED;
			time_ = -1;
			//・チャレンジエリア以外はステージデータテーブルに含まれているものを列挙する
			Vector vecstg = new Vector();
			for (int i = 0; i < apdat_.stageData_.Length; i++) {
				StageData stgdat = apdat_.stageData_[i];
				if (stgdat != null && stgdat.area_ == id_) {
					vecstg.AddElement(stgdat);
				}
			}
			//・配列化
			stages_ = new int[vecstg.Size()];
			for (int i = 0; i < vecstg.Size(); i++) {
				StageData stgdat = (StageData)vecstg.ElementAt(i);
				stages_[i] = stgdat.id_;
				stgdat.stageNo_ = i;
			}
			// Going from unfound to unfound does not touch the first stage; it only sets state_
			// before the optional init-find flag promotes it.
			ChangeState(STATE_UNFINDED);
			//・初期発見の場合はここで変更する
			if (Check(FLAG_INIT_FIND)) {
				ChangeState(STATE_FINDED);
			}
		}

		/// <summary>
		/// Must read the same fields in the same order Serialize writes them; for non-challenge
		/// areas stages_ is not read, so it keeps what NewGame built.
		/// </summary>
		public override void Deserialize(InputStream stream) {
			state_ = StreamUtil.ReadByte(stream);
			time_ = StreamUtil.ReadInt(stream);
			//・チャレンジエリアの場合のステージ存在区分を作る処理があるので自由に作って構わない
			if (IsChallenge()) {
				stages_ = StreamUtil.ReadArray<int[]>(stream, 4);
			}
		}

		public override void Serialize(OutputStream os) {
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteInt(os, time_);
			if (IsChallenge()) {
				StreamUtil.WriteArray(os, stages_, 4);
			}
		}

		/// <summary>
		/// One buffer shared by all areas: every GetTimeArray call overwrites the array returned by
		/// the previous call.
		/// </summary>
		private static string[] timeArray_ = new string[2];
		public string GetTimeText() {
			string[] tm = GetTimeArray();
			return tm[0] + " " + tm[1];
		}

		/// <summary>
		/// Picks the largest unit with a value of at least 1 and truncates. Example: 5,400,000 ms
		/// gives 5400 s, then 90 min, then 1 h, so "1" with the hour unit.
		/// </summary>
		public string[] GetTimeArray() {
			string[] result = timeArray_;
			result[0] = result[1] = string.Empty;

			int tm = time_/1000;
			if (time_ < 0) {
				return result;
			} else if (tm < 60) {
				result[0] = JString.ValueOf(tm);
				result[1] = "秒";
				return result;
			}
			tm /= 60;
			if (tm < 60) {
				result[0] = JString.ValueOf(tm);
				result[1] = "分";
				return result;
			}
			tm /= 60;
			if (tm < 24) {
				result[0] = JString.ValueOf(tm);
				result[1] = "时";
				return result;
			}
			tm /= 24;
			result[0] = JString.ValueOf(tm);
			result[1] = "日";
			return result;
		}

		/// <summary>
		/// Counts the area's stages whose clearCnt_ is above zero.
		/// </summary>
		public int GetClearStageNum() {
			int cnt = 0;
			for (int i = 0; i < stages_.Length; i++) {
				if (0 < apdat_.stageData_[stages_[i]].clearCnt_) {
					cnt++;
				}
			}
			return cnt;
		}

		public int GetLandArea() {
			return baseLandform_ == AreaData.LANDFORM_SEA ? 1 : 0;
		}

		public override int GetTiming() {
			return timing_;
		}

		/// <summary>
		/// On success the area is found at once, which also runs its find script with a popup.
		/// </summary>
		public override bool CheckTerm() {
			bool result = apdat_.CheckTermScript(termsScript_);
			if (result) {
				Find();
			}
			return result;
		}

		public override bool CheckNotFind() {
			return state_ == STATE_UNFINDED;
		}

		public void Find() {
			Find(true);
		}

		/// <summary>
		/// For a challenge area that has no stages yet, the first challenge stage is generated
		/// right after the find script.
		/// </summary>
		public void Find(bool popup) {
			ChangeState(STATE_FINDED);
			apdat_.ExecuteScript(findsScript_, popup, name_, null, 0);
			if (type_ == TYPE_CHALLENGE && stages_.Length == 0) {
				apdat_.challengeArea_.MakeChallengeStage(0);
			}
		}

		public TownData GetTown() {
			for (int i = 0; i < apdat_.townData_.Length; i++) {
				if (apdat_.townData_[i] != null && apdat_.townData_[i].field_ == id_) {
					return apdat_.townData_[i];
				}
			}
			return null;
		}

		//・新着判定
		public bool IsNew() {
			//・エリアにあるステージの詳細情報を確認
			for (int i = 0; i < stages_.Length; i++) {
				StageData stage = apdat_.stageData_[stages_[i]];
				if (stage != null && stage.state_ == STATE_FINDED) {
					if (stage.new_) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Picks one of the listed attributes at random, or -1 if there are none.
		/// </summary>
		public int GetAttribute() {
			if (attributes_.Length == 0) { return -1; }
			return attributes_[Util.Random(attributes_.Length)];
		}

		/// <summary>
		/// Stages before index stage-1 are forced to clear. A landform is then drawn at random, and
		/// a new stage is built and stored in both the shared stage table and stages_ at its
		/// stageNo_.
		/// </summary>
		public void MakeChallengeStage(int stage) {
			//・これ以前のステージをクリア扱い
			for (int i = 0; i < stage-1; i++) {
				if (stages_[i] != -1 && apdat_.stageData_[stages_[i]].state_ != StageData.STATE_CLEAR) {
					apdat_.stageData_[stages_[i]].ChangeState(StageData.STATE_CLEAR);
				}
			}

			// Seeding with the stage number makes the landform choice repeat for the same stage;
			// the finally block reseeds from the clock even if something throws.
			Util.Randomize(stage);
			try {
				// Row index is the landform chosen; the first column is the lowest stage number at
				// which it may be drawn, and the second is the topography passed to MakeChallenge.
				int[][] stageTopography = new int[][] {
					new int[]{0, AppData.TOPOGRAPHY_NORMAL },
					new int[]{1, AppData.TOPOGRAPHY_NORMAL },
					new int[]{1, AppData.TOPOGRAPHY_NORMAL },
					new int[]{1, AppData.TOPOGRAPHY_NORMAL },
					new int[]{1, AppData.TOPOGRAPHY_STRAIGHT },
					new int[]{1, AppData.TOPOGRAPHY_NORMAL },
					new int[]{1, AppData.TOPOGRAPHY_NORMAL },
					new int[]{1, AppData.TOPOGRAPHY_CURVE },
					new int[]{4, AppData.TOPOGRAPHY_STRAIGHT},
					new int[]{4, AppData.TOPOGRAPHY_NORMAL},
				};
				//・存在する地形の中で選択
				List<int> regs = new List<int>();
				for (int i = 0; i < stageTopography.Length; i++) {
					if (stageTopography[i][0] <= stage) {
						regs.Add(i);
					}
				}
				int landform = -1;
				// How many previous stages must have a different landform. Stage 0 has one
				// candidate, so loop is 1 and the only index checked is -1, which is skipped; at
				// stage 4 or later there are 10 candidates, giving 1+3 = 4.
				int loop = 1 + (regs.Count / 3);
				// Draws again until the landform differs from those of the previous loop stages;
				// indexes outside stages_ and -1 entries are not compared.
				while (true) {
					int chindex = Util.Random(regs.Count);
					landform = regs[chindex];
					bool valid = true;
					for (int i = 0; i < loop; i++) {
						chindex = stage-1-i;
						if (0 <= chindex && chindex < stages_.Length) {
							if (stages_[chindex] != -1 && apdat_.stageData_[stages_[chindex]].chalLandform_ == landform) {
								valid = false;
							}
						}
					}
					if (valid) { break; }
				}
				StageData stagedata = new StageData();
				stagedata.MakeChallenge(stage, landform, stageTopography[landform][1]);
				stagedata.ChangeState(AreaData.STATE_FINDED);
				// The stage table and stages_ are grown just enough to hold the new id and
				// stageNo_, with existing entries copied.
				if (stagedata.id_ >= apdat_.stageData_.Length) {
					StageData[] stageData = new StageData[stagedata.id_+1];
					Array.Copy(apdat_.stageData_, 0, stageData, 0, apdat_.stageData_.Length);
					apdat_.stageData_ = stageData;
				}
				apdat_.stageData_[stagedata.id_] = stagedata;
				//・ステージナンバーを盤面への配置順とする
				if (stagedata.stageNo_ >= stages_.Length) {
					int[] st = new int[stagedata.stageNo_+1];
					Array.Copy(stages_, 0, st, 0, stages_.Length);
					stages_ = st;
				}
				stages_[stagedata.stageNo_] = stagedata.id_;
			} finally {
				Util.Randomize(JSystem.CurrentTimeMillis());
			}
		}

		public bool IsChallenge() {
			return type_ == TYPE_CHALLENGE;
		}

	}
}
