// Stand-in for the framework's build configuration: this is a release build.
namespace kairo.common.cfg {
	public static class Config {
		public static readonly bool DEBUG = false;
	}
}
