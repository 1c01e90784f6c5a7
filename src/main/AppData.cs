using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using kairo.unity.form;
using kairo.unity.graphics;
using kairo.unity.ui;

using java.util;

using data;
using form;
using surface;

namespace main {
	/// <summary>
	/// The game's shared state: the tables loaded from res/, the save, the art and sound, the
	/// field form, and the helpers every screen uses.
	/// </summary>
	public class AppData {
		/// <summary>Up, right, down and left as {dx, dy}.</summary>
		public static readonly int[][] DIRECT1 = new int[][] {
			new int[]{0,-1}, new int[]{1,0}, new int[]{0,1}, new int[]{-1,0}
		};

		public const int TOPOGRAPHY_NORMAL = 0;
		public const int TOPOGRAPHY_STRAIGHT = 1;
		public const int TOPOGRAPHY_CURVE = 2;

		public const int COLOR_LINE = 0x8c8c80;

		/// <summary>Sound ids of the music tracks.</summary>
		public static readonly int[] BGM = new int[] { 20, 21, 22, 23 };

		public static string[] softLabels_ = new string[] { "" };

		public const int SEB_MAX = 160;
		public const int SEB_FRAMES = 16;
		public const int SOUND_MAX = 32;

		/// <summary>The kind of game object drawn from resCom_; the others come from resField_.</summary>
		public const int OBJECT_ICON = 4;
		public const int OBJECT_UNIT = 0;

		public const int TILE_SIZE = 64;
		public const int BODY_FRAME_WAIT = 4;
		public const int NUM_WIDTH = 8;
		public const int GAUGE_HEIGHT = 6;
		public const int SEB_ITEM_ICON = 120;
		public const int SEB_PARTS_ICON = 121;

		private static AppData instance_;

		public FieldForm frmField_;
		public AreaData[] areaData_;
		public StageData[] stageData_;
		public TownData[] townData_;
		public ItemData[] itemData_;
		public AreaData challengeArea_;
		public Vector questList_;
		public Vector partsStock_;
		public SaveData save_;
		public Surface resCom_;
		public Surface resResult_;
		public Surface resField_;
		public SoundSurface resSound_;
		private List<Item> items_;
		private List<int[]> gameObjects_ = new List<int[]>();

		public static AppData GetInstance() {
			if (instance_ == null) {
				instance_ = new AppData();
			}
			return instance_;
		}

		/// <summary>
		/// The game's start: loads the tables beside the program, makes the art, sound and field
		/// form, then begins a new game.
		/// </summary>
		public void Init() {
			stageData_ = LoadTable("stage.txt", line => new StageData(line), stage => stage.id_);
			areaData_ = LoadTable("area.txt", line => new AreaData(line), area => area.id_);
			townData_ = LoadTable("town.txt", line => new TownData(line), town => town.id_);
			itemData_ = LoadTable("item.txt", line => new ItemData(line), item => item.id_);
			challengeArea_ = areaData_.First(area => area != null && area.IsChallenge());
			resCom_ = new Surface("com", SEB_MAX, SEB_FRAMES);
			resResult_ = new Surface("result", SEB_MAX, SEB_FRAMES);
			resField_ = new Surface("field", SEB_MAX, SEB_FRAMES);
			resSound_ = new SoundSurface(SOUND_MAX);
			frmField_ = new FieldForm();

			items_ = new List<Item>();
			partsStock_ = new Vector();
			questList_ = new Vector();
			save_ = new SaveData();
			foreach (AreaData area in areaData_) {
				if (area != null) {
					area.NewGame();
				}
			}
		}

		/// <summary>
		/// A tab-separated table in res/, one record a line ('#' starts a comment line), as an
		/// array indexed by id.
		/// </summary>
		private static T[] LoadTable<T>(string name, Func<string, T> make, Func<T, int> id) {
			List<T> rows = new List<T>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "res", name))) {
				if (line.Trim().Length > 0 && !line.StartsWith("#")) {
					rows.Add(make(line));
				}
			}
			T[] table = new T[rows.Count == 0 ? 0 : rows.Max(id) + 1];
			foreach (T row in rows) {
				table[id(row)] = row;
			}
			return table;
		}

		public static int ClampMin(int value, int min) {
			return Math.Max(value, min);
		}

		public static long ClampMin(long value, long min) {
			return Math.Max(value, min);
		}

		public static long ClampMax(long value, long max) {
			return Math.Min(value, max);
		}

		/// <summary>The experience percentage, 100 on a new game.</summary>
		public int GetReviseExpRatio() {
			return save_.ints[SaveData.INT_EXP_RATIO];
		}

		/// <summary>The one item of this id and rank, made on first use.</summary>
		public Item GetItem(int id, int rank) {
			foreach (Item item in items_) {
				if (item.GetData().id_ == id && item.GetRank() == rank) {
					return item;
				}
			}
			Item made = new Item(itemData_[id], rank);
			items_.Add(made);
			return made;
		}

		public void AddStockParts(Parts parts) {
			partsStock_.AddElement(parts);
		}

		public bool IsTopForm(FormBase form) {
			return form.Active();
		}

		/// <summary>Stops the other music tracks and starts this one unless it plays already.</summary>
		public void PlayBgm(int id) {
			foreach (int bgm in BGM) {
				if (bgm != id) {
					resSound_.sound[bgm].Stop();
				}
			}
			if (resSound_.sound[id].GetState() != Sound.STATE_PLAY) {
				resSound_.sound[id].Play();
			}
		}

		public void PlayJingle(int id, int priority) {
			resSound_.sound[id].Play();
		}

		public void PlaySe(int id) {
			resSound_.sound[id].Play();
		}

		/// <summary>
		/// True when every row holds: {0, area, state} that area has reached the state, {1,
		/// stage} that stage has been cleared. An empty or null script holds.
		/// </summary>
		public bool CheckTermScript(int[][] script) {
			if (script == null) {
				return true;
			}
			foreach (int[] row in script) {
				if (row[0] == 0 && areaData_[row[1]].state_ < row[2]) {
					return false;
				}
				if (row[0] == 1 && stageData_[row[1]].clearCnt_ <= 0) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Applies every row: {0, area, state} and {1, stage, state} change that area's or
		/// stage's state. With popup and a name, the top form shows what was found.
		/// </summary>
		public void ExecuteScript(int[][] script, bool popup, string name, object param, int option) {
			if (script != null) {
				foreach (int[] row in script) {
					if (row[0] == 0) {
						areaData_[row[1]].ChangeState(row[2]);
					} else if (row[0] == 1) {
						stageData_[row[1]].ChangeState(row[2]);
					}
				}
			}
			FormBase top = frmField_.formMan_ == null ? null : frmField_.formMan_.GetTopForm();
			if (popup && name != null && top != null) {
				top.dialog_ = new Dialog("发现了『" + name + "』！");
			}
		}

		/// <summary>Queues a sprite for DrawGameObjects.</summary>
		public void InsertGameObject(int layer, int kind, int alpha, int depth, int seb, int frame, int x, int y) {
			gameObjects_.Add(new int[] { layer, kind, alpha, depth, seb, frame, x, y });
		}

		/// <summary>Draws the queued sprites by layer, then depth, and empties the queue.</summary>
		public void DrawGameObjects(Graphics g) {
			foreach (int[] obj in gameObjects_.OrderBy(o => o[0]).ThenBy(o => o[3])) {
				Surface surface = obj[1] == OBJECT_ICON ? resCom_ : resField_;
				surface.DrawSeb(g, obj[6], obj[7], obj[4], obj[5]);
			}
			gameObjects_.Clear();
		}

		/// <summary>Tiles the area with the sprite.</summary>
		public void DrawSebRepeat(Graphics g, Surface surface, int x, int y, int seb, int frame, int width, int height) {
			for (int ty = y; ty < y + height; ty += TILE_SIZE) {
				for (int tx = x; tx < x + width; tx += TILE_SIZE) {
					surface.DrawSeb(g, tx, ty, seb, frame);
				}
			}
		}

		public void DrawHuman(Graphics g, int x, int y, int motion, int frame, int charaId, int dir, int head, int color) {
			resField_.DrawSeb(g, x, y, motion, frame);
		}

		/// <summary>The body motion's animation frame after count frames.</summary>
		public int GetBodyFrame(int motion, int count) {
			return count / BODY_FRAME_WAIT % resField_.seb[motion].GetMaxFrame();
		}

		public void DrawNumImage(Graphics g, int seb, long num, float x, float y, int space, int anchor) {
			DrawNumImage(g, seb, string.Empty, num, string.Empty, x, y, space, anchor);
		}

		/// <summary>
		/// Draws the text one glyph a frame of the number sprite, whose frames follow the
		/// character codes from '0'.
		/// </summary>
		public void DrawNumImage(Graphics g, int seb, string head, long num, string tail, float x, float y, float space, int anchor) {
			string text = head + num + tail;
			for (int i = 0; i < text.Length; i++) {
				resCom_.DrawSeb(g, x + i * (NUM_WIDTH + space), y, seb, text[i] - '0');
			}
		}

		/// <summary>A gauge filled by exp of next; full at the level cap (next -1).</summary>
		public void DrawExpGauge(Graphics g, int x, int y, int width, long exp, long next, long add) {
			g.DrawRect2(x, y, width, GAUGE_HEIGHT);
			long fill = next <= 0 ? width : width * Math.Min(exp + add, next) / next;
			g.DrawLine(x, y + GAUGE_HEIGHT / 2, x + fill, y + GAUGE_HEIGHT / 2, GAUGE_HEIGHT - 2);
		}

		/// <summary>Fills a rectangle with corners rounded by radius, a line a row.</summary>
		public void FillArcRect(Graphics g, int x, int y, int width, int height, int radius) {
			for (int i = 0; i < height; i++) {
				int inset = Math.Max(radius - Math.Min(i, height - 1 - i), 0);
				g.DrawLine(x + inset, y + i, x + width - inset, y + i, 1f);
			}
		}

		public void DrawIcon(Graphics g, int x, int y, Item item, bool gray, bool frame) {
			resCom_.DrawSeb(g, x, y, SEB_ITEM_ICON, item.GetCategoryId());
		}

		public void DrawIcon(Graphics g, int x, int y, Parts parts, bool gray, bool frame, bool detail, bool equip, Airplane plane) {
			resCom_.DrawSeb(g, x, y, SEB_PARTS_ICON, 0);
		}

		/// <summary>{left, right} of part index of count equal parts of start..end, gap apart.</summary>
		public int[] GetEvenlyDivisionArea(int start, int end, int gap, int index, int count) {
			int span = end - start + gap;
			return new int[] { start + span * index / count, start + span * (index + 1) / count - gap };
		}
	}
}
