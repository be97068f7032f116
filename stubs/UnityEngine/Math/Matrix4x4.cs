// Stand-in for UnityEngine.Matrix4x4: column-vector 4x4 matrix (mRowColumn fields) for transforms.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };

        // Zero matrix when singular, as Unity.
        public Matrix4x4 inverse => System.Numerics.Matrix4x4.Invert(ToNumerics(this), out var i) ? FromNumerics(i) : new Matrix4x4();

        // Same element layout in System.Numerics (Mrc = m(r-1)(c-1)), so inverses carry over.
        static System.Numerics.Matrix4x4 ToNumerics(Matrix4x4 m) => new System.Numerics.Matrix4x4(
            m.m00, m.m01, m.m02, m.m03, m.m10, m.m11, m.m12, m.m13, m.m20, m.m21, m.m22, m.m23, m.m30, m.m31, m.m32, m.m33);
        static Matrix4x4 FromNumerics(System.Numerics.Matrix4x4 i) => new Matrix4x4
        {
            m00 = i.M11, m01 = i.M12, m02 = i.M13, m03 = i.M14, m10 = i.M21, m11 = i.M22, m12 = i.M23, m13 = i.M24,
            m20 = i.M31, m21 = i.M32, m22 = i.M33, m23 = i.M34, m30 = i.M41, m31 = i.M42, m32 = i.M43, m33 = i.M44
        };
    }
}
