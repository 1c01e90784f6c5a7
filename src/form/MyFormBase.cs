using System.Globalization;

using kairo.unity.form;

using main;

namespace form {
	/// <summary>
	/// The base of the game's own forms.
	/// </summary>
	public class MyFormBase : FormBase {
		public AppData apdat_;

		public MyFormBase(int id) : base(id) {
			apdat_ = AppData.GetInstance();
		}

		/// <summary>12345 gives "12,345".</summary>
		public static string Comma(long value) {
			return value.ToString("#,0", CultureInfo.InvariantCulture);
		}
	}
}
