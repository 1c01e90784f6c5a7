// Stand-in for the framework's port of java.util.Vector, a thin class over List<object>.
using System.Collections.Generic;

namespace java.util {
	public class Vector {
		private List<object> list_ = new List<object>();

		public void AddElement(object obj) {
			list_.Add(obj);
		}

		public object ElementAt(int index) {
			return list_[index];
		}

		public int Size() {
			return list_.Count;
		}

		public void RemoveElementAt(int index) {
			list_.RemoveAt(index);
		}

		public bool RemoveElement(object obj) {
			return list_.Remove(obj);
		}

		public void InsertElementAt(object obj, int index) {
			list_.Insert(index, obj);
		}

		public void RemoveAllElements() {
			list_.Clear();
		}
	}
}
