namespace data {
	/// <summary>
	/// A pilot: looks, job, level and experience, eight statuses and skills.
	/// </summary>
	public class Character {
		public const int LEVEL_MAX = 99;
		public const int SKILL_MAX = 32;
		/// <summary>Job n can be changed at level (n+1) times this.</summary>
		public const int JOB_LEVEL_STEP = 10;

		/// <summary>The statuses shown in a stat row.</summary>
		public static readonly int[] MAIN_STATUS = new int[] { 0, 1, 2, 3, 4 };
		/// <summary>The icon frame of each status.</summary>
		public static readonly int[] STATUSICONS = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };

		public int id_;
		public string name_;
		public int gender_;
		public int head_;
		public int job_;
		public int level_ = 1;
		/// <summary>Experience gained inside the current level.</summary>
		public long exp_;
		public bool mercenary_;
		public sbyte[] skillLevel_ = new sbyte[SKILL_MAX];
		public sbyte[] skillLevelMax_ = new sbyte[SKILL_MAX];
		public short[] equipSkill_ = new short[] { -1, -1, -1, -1 };
		public string belongTeam_;
		public long belongTeamId_;
		private int[] status_ = new int[] { 10, 10, 10, 10, 10, 10, 10, 10 };

		public Character(int id) {
			id_ = id;
		}

		public bool IsMercenary() {
			return mercenary_;
		}

		public int GetLevelMax() {
			return LEVEL_MAX;
		}

		/// <summary>The experience the current level needs, or -1 at the level cap.</summary>
		public long GetNextExp() {
			if (level_ >= GetLevelMax()) {
				return -1L;
			}
			return 100L * level_;
		}

		public int GetStatus(int index) {
			return status_[index];
		}

		/// <summary>One level up; each status grows by 1 to 3.</summary>
		public void LevelUp() {
			level_++;
			for (int i = 0; i < status_.Length; i++) {
				status_[i] += 1 + (level_ + i) % 3;
			}
		}

		/// <summary>The level at which the current job can be changed.</summary>
		public int GetNextJobLevel() {
			return (job_ + 1) * JOB_LEVEL_STEP;
		}
	}
}
