// Stand-in for the framework's tweening helper.
namespace kairo.unity.graph {
	public static class Graph {
		public static int Easing(int start, int end, int max, int cur) {
			return Easing(start, end, max, cur, 0);
		}

		/// <summary>
		/// The value at cur of max steps from start to end, cur clamped to 0..max. Type 0 is
		/// linear; a positive type eases out, type/100 weighting the curve 1-(1-r)^2 against the
		/// straight line.
		/// </summary>
		public static int Easing(int start, int end, int max, int cur, int type) {
			double r = (double)System.Math.Clamp(cur, 0, max) / max;
			if (type > 0) {
				double w = type / 100.0;
				r = w * (1 - (1 - r) * (1 - r)) + (1 - w) * r;
			}
			return start + (int)System.Math.Round((end - start) * r);
		}
	}
}
