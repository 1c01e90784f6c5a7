// Stand-in for the framework's helper that builds Java-style multi-dimensional arrays.
namespace java.lang {
	public static class JTool {
		/// <summary>
		/// Builds a jagged array of the given sizes: MakeArray&lt;int[][]&gt;(new[]{3,10}) is 3
		/// rows of int[10].
		/// </summary>
		public static T MakeArray<T>(int[] dims) {
			return (T)(object)Make(typeof(T), dims, 0);
		}

		private static System.Array Make(System.Type type, int[] dims, int depth) {
			System.Type element = type.GetElementType();
			System.Array array = System.Array.CreateInstance(element, dims[depth]);
			if (depth + 1 < dims.Length) {
				for (int i = 0; i < array.Length; i++) {
					array.SetValue(Make(element, dims, depth + 1), i);
				}
			}
			return array;
		}
	}
}
