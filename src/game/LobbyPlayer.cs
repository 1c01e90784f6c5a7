/*
 * Turns a lobby record into a player entry with friend id, rank, team name and a party rebuilt
 * from the packed info_ text. Init reads the plain fields, taking signal 0 and rank 1 when absent,
 * and then splits info_ into an emblem and one Character per member. Serialize writes the record
 * kept by Init, and Deserialize reads a record and runs Init again, so both are built from the
 * same source. The static MakePlayer overloads wrap records and pass null through.
 */
using System;

using kairo.unity.system;

using java.io;

using data;

namespace game {
	public class LobbyPlayer {
		private GameDataRecord record_;
		public int friendId_;
		public int number_;
		public int rank_;

		//・メッセージ対応
		public string teamName_;
		//・＜エンブレム>,<通信信号>|<キャラクターデータ>|...
		public string info_;
		public int signal_;
		public int emblem_;
		public Character[] members_;

		public LobbyPlayer() {}

		public LobbyPlayer(GameDataRecord record) {
			Init(record);
		}

		/// <summary>
		/// Any int.Parse failure throws out of Init, leaving the fields already assigned in place.
		/// </summary>
		public void Init(GameDataRecord record) {
			record_ = record;
			friendId_ = record.GetFriendId();
			number_ = record.GetNumber();
			teamName_ = record.GetString("t_user.name");
			info_ = record.GetString("s_info");
			//・微妙に中途フィールドのシリアライズになってるが、別クラスに出してやった方が良い気がしなくもない
			record.TryGetInteger("signal_state", out signal_, 0);
			record.TryGetInteger("rank", out rank_, 1);

			members_ = new Character[0];
			if (info_ != null) {
				// Segment 0 is the emblem part, whose first comma token is the emblem; every later
				// segment is one member.
				string[] split = info_.Split(new char[] { '|' });
				//・エンブレム解読
				string[] embtk = split[0].Split(new char[] { ',' });
				emblem_ = int.Parse(embtk[0]);
				members_ = new Character[split.Length-1];
				for (int mi = 0; mi < members_.Length; mi++) {
					// Shifts the member segment down one slot in split so index mi matches
					// members_; an empty segment leaves that member null.
					split[mi] = split[mi+1].Trim();
					if (split[mi].Length == 0) { continue; }
					// Member tokens are name, gender, head, job, level, then an optional skill
					// list.
					string[] tokens = split[mi].Split(new char[] { ',' });
					Character m = members_[mi] = new Character(-1);
					m.belongTeam_ = teamName_;
					m.belongTeamId_ = friendId_;
					m.name_ = tokens[0];
					m.gender_ = int.Parse(tokens[1]);
					m.head_ = int.Parse(tokens[2]);
					m.job_ = int.Parse(tokens[3]);
					m.level_ = int.Parse(tokens[4]);
					if (5 < tokens.Length) {
						// Skills are separated by '&', each as skill@level; the list position is
						// the equip slot.
						string[] skills = tokens[5].Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
						for (int si = 0; si < skills.Length; si++) {
							string[] tk = skills[si].Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
							int s = int.Parse(tk[0]);
							// Entries are skipped when the skill is -1, lacks a level, falls
							// outside the skill arrays or needs an equip slot beyond equipSkill_'s
							// length.
							if (s == -1) { continue; }
							if (tk.Length < 2) { continue; }
							if (s < 0 || s >= m.skillLevel_.Length || s >= m.skillLevelMax_.Length) { continue; }
							if (si >= m.equipSkill_.Length) { continue; }
							int l = int.Parse(tk[1]);
							m.skillLevel_[s] = (sbyte)l;
							m.skillLevelMax_[s] = (sbyte)l;
							m.equipSkill_[si] = (short)s;
						}
					}
				}
			}
		}

		public void Deserialize(InputStream stream){
			GameDataRecord record = new GameDataRecord();
			record.Deserialize(stream);
			Init(record);
		}
		public void Serialize(OutputStream os) {
			record_.Serialize(os);
		}
		
		/// <summary>
		/// Result has the same length as the input, with null where a record was null.
		/// </summary>
		public static LobbyPlayer[] MakePlayer(GameDataRecord[] records) {
			if (records == null) { return null; }
			LobbyPlayer[] list = new LobbyPlayer[records.Length];
			for (int i = 0; i < list.Length; i++) {
				if (records[i] != null) {
					list[i] = new LobbyPlayer(records[i]);
				}
			}
			return list;
		}

		public static LobbyPlayer MakePlayer(GameDataRecord record) {
			if (record == null) { return null; }
			return new LobbyPlayer(record);
		}
	}
}
