// Stand-in for the engine's screen stack. The engine's side (pushing a form, running the top
// form for a frame, closing its dialog on the confirm key) is what a host calls.
using System.Collections.Generic;

using kairo.unity.graphics;

namespace kairo.unity.form {
	public class FormManager {
		public Canvas canvas_ = new Canvas();
		public GameView view_ = new GameView();
		/// <summary>The screen that DrawAllForms draws into.</summary>
		public Graphics screen_ = new Graphics();
		private List<FormBase> forms_ = new List<FormBase>();

		public FormBase GetTopForm() {
			return forms_.Count == 0 ? null : forms_[forms_.Count - 1];
		}

		public FormBase GetCurrentForm() {
			return GetTopForm();
		}

		public bool PushForm(FormBase form) {
			form.formMan_ = this;
			form.canvas_ = canvas_;
			form.view_ = view_;
			forms_.Add(form);
			return form.Init();
		}

		public bool PopForm(FormBase form) {
			forms_.Remove(form);
			bool result = form.Finish();
			if (GetTopForm() != null) {
				GetTopForm().Resume();
			}
			return result;
		}

		/// <summary>Finishes the current form and inits the next in its place.</summary>
		public bool ChangeCurrentForm(FormBase form) {
			FormBase current = GetTopForm();
			forms_.Remove(current);
			current.Finish();
			return PushForm(form);
		}

		public void DrawAllForms() {
			screen_.lines_.Clear();
			foreach (FormBase form in forms_.ToArray()) {
				form.Draw(screen_);
			}
		}

		/// <summary>Host side: one frame of the top form, or closing its dialog on confirm.</summary>
		public void Update() {
			FormBase top = GetTopForm();
			if (top == null) {
				return;
			}
			if (top.dialog_ != null && canvas_.CheckKeyPulse(Canvas.KEY_CONFIRM)) {
				top.dialog_ = null;
			} else {
				top.Update();
			}
		}
	}
}
