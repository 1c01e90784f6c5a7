using kairo.unity.util;

using java.lang;

using main;

namespace data {
	/// <summary>
	/// A stage of an area: from a stage.txt line "id, area", or made for the challenge area.
	/// </summary>
	public class StageData {
		/// <summary>Generated challenge stages take ids above every table id.</summary>
		public const int CHALLENGE_ID_BASE = 1000;

		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int STATE_CLEAR = 3;

		public int id_;
		public int area_;
		public int stageNo_;
		public int state_;
		public bool new_;
		public int clearCnt_;
		public int chalLandform_;

		public StageData() {}

		public StageData(string src) {
			string[] data = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(data[0]);
			area_ = JInteger.ParseInt(data[1]);
		}

		public void ChangeState(int state) {
			if (state_ == STATE_UNFINDED && state != STATE_UNFINDED) {
				new_ = true;
			}
			if (state == STATE_CLEAR) {
				clearCnt_++;
			}
			state_ = state;
		}

		public void MakeChallenge(int stage, int landform, int topography) {
			id_ = CHALLENGE_ID_BASE + stage;
			stageNo_ = stage;
			area_ = AppData.GetInstance().challengeArea_.id_;
			chalLandform_ = landform;
		}
	}
}
