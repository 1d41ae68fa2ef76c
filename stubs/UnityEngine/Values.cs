// Stand-in for Unity: the value types that the outlines use.
using System;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public record struct Color32(byte r, byte g, byte b, byte a);

    public record struct Color(float r, float g, float b, float a)
    {
        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));

        private static byte ToByte(float value) => (byte)Math.Round(Math.Clamp(value, 0, 1) * 255);
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
