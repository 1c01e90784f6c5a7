// Stand-in for the framework's 3D math helpers.
namespace kairo.unity.m3d4.util3d {
	public static class FastMath {
		public static float Sqrt(float value) {
			return (float)System.Math.Sqrt(value);
		}
	}
}
