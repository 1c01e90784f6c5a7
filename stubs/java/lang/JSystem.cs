// Stand-in for the framework's port of java.lang.System's clock.
namespace java.lang {
	public static class JSystem {
		public static long CurrentTimeMillis() {
			return System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}
}
