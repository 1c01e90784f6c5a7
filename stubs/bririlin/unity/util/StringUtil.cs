// Stand-in for the publisher's string helpers.
namespace bririlin.unity.util {
	public static class StringUtil {
		public static string Replace(string text, string from, string to) {
			return text.Replace(from, to);
		}

		/// <summary>Fills the placeholder &lt;0&gt; with arg.</summary>
		public static string Replace(string text, string arg) {
			return Replace(text, "<0>", arg);
		}
	}
}
