// Stand-in for the framework's port of java.lang.String's number formatting.
namespace java.lang {
	public static class JString {
		public static string ValueOf(int value) {
			return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public static string ValueOf(long value) {
			return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
