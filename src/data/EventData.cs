using main;

namespace data {
	public class EventData {
		/// <summary>
		/// A script column: rows {command, args...} separated by '/', values by ','.
		/// </summary>
		public static int[][] ReadScript(string src) {
			return Util.GetInt2Array(src);
		}
	}
}
