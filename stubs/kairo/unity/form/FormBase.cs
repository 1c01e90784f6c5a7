// Stand-in for the engine's screen base class: a form on the FormManager's stack, with the
// manager, input and view it was pushed with, an open dialog and its soft-key labels.
using kairo.unity.graphics;
using kairo.unity.ui;

namespace kairo.unity.form {
	public class FormBase {
		public int id_;
		public FormManager formMan_;
		public Canvas canvas_;
		public GameView view_;
		/// <summary>The open message box; set it to open one, the host closes it.</summary>
		public Dialog dialog_;
		public string[] softLabel_ = new string[4];

		public FormBase(int id) {
			id_ = id;
		}

		public virtual bool Init() {
			return true;
		}

		public virtual bool Update() {
			return true;
		}

		public virtual void Draw(Graphics g) {}

		public virtual bool Resume() {
			return true;
		}

		public virtual bool Finish() {
			return true;
		}

		public bool Pop() {
			return formMan_.PopForm(this);
		}

		/// <summary>True while this form is on top of its manager's stack.</summary>
		public bool Active() {
			return formMan_ != null && formMan_.GetTopForm() == this;
		}

		public void SetSoftLabel(string left, string right, string left2, string right2) {
			softLabel_ = new string[] { left, right, left2, right2 };
		}
	}
}
