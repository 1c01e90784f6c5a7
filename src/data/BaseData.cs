using java.io;

namespace data {
	/// <summary>
	/// A table record with its id and flag bits, and the saved progress a record keeps.
	/// </summary>
	public abstract class BaseData {
		public int id_;
		public int flag_;

		public bool Check(int flag) {
			return (flag_ & flag) != 0;
		}

		public abstract void NewGame();

		public abstract void Serialize(OutputStream os);

		public abstract void Deserialize(InputStream stream);

		public abstract int GetTiming();

		public abstract bool CheckTerm();

		public abstract bool CheckNotFind();
	}
}
