// Stand-in for the framework's port of java.io.InputStream over a System.IO.Stream.
namespace java.io {
	public class InputStream {
		private System.IO.Stream stream_;

		public InputStream(System.IO.Stream stream) {
			stream_ = stream;
		}

		/// <summary>One byte, or -1 at the end of the stream.</summary>
		public int Read() {
			return stream_.ReadByte();
		}
	}
}
