// Stand-in for the framework's message box: it holds its text until the host closes it.
namespace kairo.unity.ui {
	public class Dialog {
		public string text_;

		public Dialog(string text) {
			text_ = text;
		}
	}
}
