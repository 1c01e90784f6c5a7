using System;

using kairo.unity.form;

using main;

// Every test starts the game anew on the one AppData.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace tests {
	/// <summary>
	/// Plays the engine's part for a test: a new game and the field form on the screen stack.
	/// </summary>
	public class GameHost {
		public AppData apdat_;
		public FormManager formMan_ = new FormManager();

		public GameHost() {
			apdat_ = AppData.GetInstance();
			apdat_.Init();
			formMan_.PushForm(apdat_.frmField_);
		}

		public void Frame() {
			formMan_.Update();
			formMan_.DrawAllForms();
			formMan_.canvas_.NextFrame();
			formMan_.canvas_.Release(Canvas.KEY_CONFIRM);
		}

		/// <summary>Runs frames until done holds, failing past max frames.</summary>
		public void RunUntil(Func<bool> done, int max) {
			for (int i = 0; !done(); i++) {
				Xunit.Assert.True(i < max, "not done in " + max + " frames");
				Frame();
			}
		}

		public bool Shows(string line) {
			return formMan_.screen_.lines_.Contains(line);
		}
	}
}
