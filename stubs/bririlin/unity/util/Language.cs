// Stand-in for the publisher's shared language service. There is no service here, so every text
// comes back unchanged, which is how the service says "no translation".
using System.Globalization;

namespace bririlin.unity.util {
	public static class Language {
		public static string TranslateText(string text) {
			return text;
		}

		public static bool Japanese() {
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja";
		}
	}
}
