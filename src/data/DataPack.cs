namespace data {
	/// <summary>
	/// A drop: an item (type 10) or a parts (type 0), with an option such as the count.
	/// </summary>
	public class DataPack {
		public const int TYPE_PARTS = 0;
		public const int TYPE_ITEM = 10;

		public int type_;
		public int[] opt_;
		private object data_;

		public void Init(Item item) {
			type_ = TYPE_ITEM;
			data_ = item;
			opt_ = null;
		}

		public void Init(Parts parts) {
			type_ = TYPE_PARTS;
			data_ = parts;
			opt_ = null;
		}

		public void SetOption(int option) {
			opt_ = new int[] { option };
		}

		public Item GetItem() {
			return data_ as Item;
		}

		public Parts GetParts() {
			return data_ as Parts;
		}
	}
}
