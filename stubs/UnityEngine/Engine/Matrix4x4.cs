// Stand-in for Unity's Matrix4x4: the translation a Transform's plain world/local matrices need.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public Vector3 translation;

		public static Matrix4x4 Translate(Vector3 v) => new Matrix4x4 { translation = v };

		public Vector3 MultiplyPoint3x4(Vector3 v) => v + translation;
	}
}
