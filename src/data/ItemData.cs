using kairo.unity.util;

using java.lang;

using main;

namespace data {
	/// <summary>
	/// An item from an item.txt line "id, category, name, priority, data".
	/// </summary>
	public class ItemData {
		public int id_;
		public int category_;
		public string name_;
		public int priority_;
		public int[][] data_;

		public ItemData(string src) {
			string[] data = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(data[0]);
			category_ = JInteger.ParseInt(data[1]);
			name_ = data[2];
			priority_ = JInteger.ParseInt(data[3]);
			data_ = Util.GetInt2Array(data[4]);
		}
	}
}
