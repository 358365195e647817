// Stand-in for the Unity engine (UnityEngine): Matrix4x4, only the members this game calls.
using System;

namespace UnityEngine
{
    /// <summary>A 4x4 transform matrix; mRC is row R, column C, and points are column vectors.</summary>
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        /// <summary>Translation * Rotation * Scale: scales a point, then rotates it, then moves it by pos.</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            // The rotated unit axes are the columns of the rotation part; each is scaled by its axis' scale.
            Vector3 xAxis = q * new Vector3(1f, 0f, 0f) * s.x;
            Vector3 yAxis = q * new Vector3(0f, 1f, 0f) * s.y;
            Vector3 zAxis = q * new Vector3(0f, 0f, 1f) * s.z;
            var m = new Matrix4x4();
            m.m00 = xAxis.x; m.m01 = yAxis.x; m.m02 = zAxis.x; m.m03 = pos.x;
            m.m10 = xAxis.y; m.m11 = yAxis.y; m.m12 = zAxis.y; m.m13 = pos.y;
            m.m20 = xAxis.z; m.m21 = yAxis.z; m.m22 = zAxis.z; m.m23 = pos.z;
            m.m30 = 0f; m.m31 = 0f; m.m32 = 0f; m.m33 = 1f;
            return m;
        }
    }
}
