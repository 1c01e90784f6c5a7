using kairo.unity.graph;
using kairo.unity.util;

using java.lang;

namespace main {
	public static class Util {
		private static System.Random random_ = new System.Random();

		/// <summary>A number in 0..n-1.</summary>
		public static int Random(int n) {
			return random_.Next(n);
		}

		public static void Randomize(long seed) {
			random_ = new System.Random((int)seed);
		}

		/// <summary>"3,5,-1" gives {3,5,-1}; empty text gives an empty array.</summary>
		public static int[] GetIntArray(string src) {
			if (src.Length == 0) {
				return new int[0];
			}
			string[] tokens = StringUtil.Split(src, ",");
			int[] result = new int[tokens.Length];
			for (int i = 0; i < tokens.Length; i++) {
				result[i] = JInteger.ParseInt(tokens[i].Trim());
			}
			return result;
		}

		/// <summary>"1,2/3" gives {{1,2},{3}}; empty text gives an empty array.</summary>
		public static int[][] GetInt2Array(string src) {
			if (src.Length == 0) {
				return new int[0][];
			}
			string[] rows = StringUtil.Split(src, "/");
			int[][] result = new int[rows.Length][];
			for (int i = 0; i < rows.Length; i++) {
				result[i] = GetIntArray(rows[i]);
			}
			return result;
		}

		/// <summary>From start to end over the first half of max, and back over the second.</summary>
		public static int Easing2(int start, int end, int max, int cur, int type) {
			int half = max / 2;
			if (cur < half) {
				return Graph.Easing(start, end, half, cur, type);
			}
			return Graph.Easing(end, start, max - half, cur - half, type);
		}
	}
}
