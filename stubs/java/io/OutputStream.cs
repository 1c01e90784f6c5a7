// Stand-in for the framework's port of java.io.OutputStream over a System.IO.Stream.
namespace java.io {
	public class OutputStream {
		private System.IO.Stream stream_;

		public OutputStream(System.IO.Stream stream) {
			stream_ = stream;
		}

		public void Write(int b) {
			stream_.WriteByte((byte)b);
		}
	}
}
