// Stand-in for the engine's 2D transform.
namespace kairo.unity.graphics {
	public class Matrix {
		public float sx_, sy_, cx_, cy_;

		public static Matrix Scale(float sx, float sy, float cx, float cy) {
			Matrix matrix = new Matrix();
			matrix.sx_ = sx;
			matrix.sy_ = sy;
			matrix.cx_ = cx;
			matrix.cy_ = cy;
			return matrix;
		}
	}
}
