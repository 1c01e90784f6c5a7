/*
 * Feeds LobbyPlayer.Deserialize the text form of GameDataRecord: key=value lines ending in an
 * empty line. The tests check the team fields and the members parsed from s_info. A record written
 * back by Serialize must decode to the same team name, member names and skills.
 */
using System.IO;
using System.Text;

using Xunit;

using java.io;

using data;
using game;

namespace tests {
	public class LobbyPlayerTests {
		private static LobbyPlayer Decode(string text) {
			LobbyPlayer player = new LobbyPlayer();
			player.Deserialize(new InputStream(new MemoryStream(Encoding.UTF8.GetBytes(text))));
			return player;
		}

		[Fact]
		public void DecodesMembersOfTheTeamAndWritesTheRecordBack() {
			LobbyPlayer player = Decode("friend_id=1001\nnumber=7\nt_user.name=苍鹰队\ns_info=3,1|阿尔,0,1,2,12,3@2&5@1|贝塔,1,2,0,8\nrank=4\nsignal_state=1\n\n");
			Assert.Equal(1001, player.friendId_);
			Assert.Equal(7, player.number_);
			Assert.Equal(3, player.emblem_);
			Assert.Equal(1, player.signal_);
			Assert.Equal(4, player.rank_);
			Assert.Equal(2, player.members_.Length);
			Character al = player.members_[0];
			Assert.Equal("阿尔", al.name_);
			Assert.Equal(12, al.level_);
			Assert.Equal(2, al.job_);
			// Each &-separated entry fills the equip slot at its position: 3@2 puts skill 3 in
			// slot 0 at level 2, and 5@1 puts skill 5 in slot 1. Slots 2 and 3 stay -1.
			Assert.Equal(new short[] { 3, 5, -1, -1 }, al.equipSkill_);
			Assert.Equal(2, al.skillLevel_[3]);
			// Every member is tagged with the record's team name and its friend_id as a long.
			Assert.Equal("苍鹰队", player.members_[1].belongTeam_);
			Assert.Equal(1001L, player.members_[1].belongTeamId_);

			MemoryStream written = new MemoryStream();
			player.Serialize(new OutputStream(written));
			LobbyPlayer again = Decode(Encoding.UTF8.GetString(written.ToArray()));
			Assert.Equal("苍鹰队", again.teamName_);
			Assert.Equal("贝塔", again.members_[1].name_);
			Assert.Equal(new short[] { 3, 5, -1, -1 }, again.members_[0].equipSkill_);
		}

		[Fact]
		public void EmptySegmentsAndBadSkillsAreSkipped() {
			LobbyPlayer player = Decode("friend_id=1002\nnumber=9\nt_user.name=夜枭队\ns_info=5,0|卡伊,0,3,1,20,99@3&-1@2&4&2@5&1@1| |朵拉,1,4,1,18\n\n");
			Assert.Equal(3, player.members_.Length);
			// A blank segment still takes its place in members_, as null. With no signal_state or
			// rank key, signal_ is 0 and rank_ is 1.
			Assert.Null(player.members_[1]);
			Assert.Equal("朵拉", player.members_[2].name_);
			Assert.Equal(0, player.signal_);
			Assert.Equal(1, player.rank_);
			Character kai = player.members_[0];
			// Only 2@5 holds: 99 is out of range, -1 and a lone 4 are no skill, slot 4 is past the
			// equip slots.
			Assert.Equal(new short[] { -1, -1, -1, 2 }, kai.equipSkill_);
			Assert.Equal(5, kai.skillLevel_[2]);
			Assert.Equal(0, kai.skillLevel_[1]);

			// With no s_info, members_ is an empty array, not null.
			Assert.Empty(Decode("friend_id=1003\nnumber=1\n\n").members_);
		}
	}
}
