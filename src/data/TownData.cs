using kairo.unity.util;

using java.lang;

namespace data {
	/// <summary>
	/// A town from a town.txt line "id, field": the area it stands in.
	/// </summary>
	public class TownData {
		public int id_;
		public int field_;

		public TownData(string src) {
			string[] data = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(data[0]);
			field_ = JInteger.ParseInt(data[1]);
		}
	}
}
