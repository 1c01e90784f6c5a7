// Stand-in for the framework's binary stream helpers: big-endian numbers, and arrays written as
// their length followed by their elements.
using java.io;

namespace kairo.unity.system {
	public static class StreamUtil {
		public static int ReadByte(InputStream stream) {
			return (sbyte)ReadNumber(stream, 1);
		}

		public static int ReadInt(InputStream stream) {
			return (int)ReadNumber(stream, 4);
		}

		public static T ReadArray<T>(InputStream stream, int width) {
			int[] array = new int[ReadInt(stream)];
			for (int i = 0; i < array.Length; i++) {
				// Shifting up and back sign-extends an element narrower than an int.
				int shift = 32 - width * 8;
				array[i] = (int)ReadNumber(stream, width) << shift >> shift;
			}
			return (T)(object)array;
		}

		public static void WriteByte(OutputStream os, sbyte value) {
			WriteNumber(os, value, 1);
		}

		public static void WriteInt(OutputStream os, int value) {
			WriteNumber(os, value, 4);
		}

		public static void WriteArray(OutputStream os, int[] array, int width) {
			WriteInt(os, array.Length);
			for (int i = 0; i < array.Length; i++) {
				WriteNumber(os, array[i], width);
			}
		}

		private static long ReadNumber(InputStream stream, int width) {
			long value = 0;
			for (int i = 0; i < width; i++) {
				int b = stream.Read();
				if (b < 0) {
					throw new System.IO.EndOfStreamException();
				}
				value = (value << 8) | (uint)b;
			}
			return value;
		}

		private static void WriteNumber(OutputStream os, long value, int width) {
			for (int i = width - 1; i >= 0; i--) {
				os.Write((int)(value >> (i * 8)) & 0xff);
			}
		}
	}
}
