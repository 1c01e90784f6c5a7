namespace data {
	/// <summary>
	/// An item of one rank and the stock held of it.
	/// </summary>
	public class Item {
		private ItemData data_;
		private int rank_;
		public int stock_;

		public Item(ItemData data, int rank) {
			data_ = data;
			rank_ = rank;
		}

		public ItemData GetData() {
			return data_;
		}

		public int GetRank() {
			return rank_;
		}

		public int GetCategoryId() {
			return data_.category_;
		}

		public string GetName() {
			return data_.name_;
		}

		public string GetNumText(int num) {
			return "×" + num;
		}

		public void AddStock(int num) {
			stock_ += num;
		}
	}
}
