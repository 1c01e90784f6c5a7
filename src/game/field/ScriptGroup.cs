/*
 * Collects script lists, each one a Vector, in the order added.
 */
namespace game.field {
	using java.util;

	public class ScriptGroup {
		public Vector scripts_ = new Vector();

		public ScriptGroup() {}

		public void Add(Vector scriptList) {
			this.scripts_.AddElement(scriptList);
		}
	}
}
