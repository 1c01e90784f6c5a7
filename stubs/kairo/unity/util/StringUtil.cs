// Stand-in for the framework's string helpers.
namespace kairo.unity.util {
	public static class StringUtil {
		/// <summary>Splits on every separator, keeping empty fields.</summary>
		public static string[] Split(string text, string separator) {
			return text.Split(new string[] { separator }, System.StringSplitOptions.None);
		}
	}
}
