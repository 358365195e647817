// Stand-in for the Unity engine (UnityEngine): Vector4, only the members this game calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public float magnitude { get { return (float) Math.Sqrt(x * x + y * y + z * z + w * w); } }

        /// <summary>The same direction with length 1; the zero vector when too short to tell.</summary>
        public Vector4 normalized
        {
            get
            {
                float length = magnitude;
                if (length <= 1e-5f) return new Vector4(0f, 0f, 0f, 0f);
                return new Vector4(x / length, y / length, z / length, w / length);
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
