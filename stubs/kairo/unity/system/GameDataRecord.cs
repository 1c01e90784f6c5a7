// Stand-in for the framework's server record: string values by key. In a stream a record is
// UTF-8 lines "key=value" ended by an empty line, so several records can follow each other and a
// person can write one by hand.
using System.Collections.Generic;
using System.Text;

using java.io;

namespace kairo.unity.system {
	public class GameDataRecord {
		private Dictionary<string, string> values_ = new Dictionary<string, string>();

		public int GetFriendId() {
			return int.Parse(GetString("friend_id"));
		}

		public int GetNumber() {
			return int.Parse(GetString("number"));
		}

		public string GetString(string key) {
			string value;
			return values_.TryGetValue(key, out value) ? value : null;
		}

		public bool TryGetInteger(string key, out int value, int def) {
			string text = GetString(key);
			if (text != null && int.TryParse(text, out value)) {
				return true;
			}
			value = def;
			return false;
		}

		public void Serialize(OutputStream os) {
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in values_) {
				text.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
			}
			text.Append('\n');
			foreach (byte b in Encoding.UTF8.GetBytes(text.ToString())) {
				os.Write(b);
			}
		}

		public void Deserialize(InputStream stream) {
			values_.Clear();
			List<byte> line = new List<byte>();
			while (true) {
				int b = stream.Read();
				if (b != -1 && b != '\n') {
					line.Add((byte)b);
					continue;
				}
				string text = Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
				line.Clear();
				if (text.Length == 0) {
					return;
				}
				int eq = text.IndexOf('=');
				values_[text.Substring(0, eq)] = text.Substring(eq + 1);
				if (b == -1) {
					return;
				}
			}
		}
	}
}
