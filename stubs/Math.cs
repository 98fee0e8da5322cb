// A stand-in for the Unity engine, not the engine: vectors, colours, maths and randomness, written
// from what the game's scripts call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static Vector2 zero => default;
        public static Vector2 up => new(0f, 1f);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public void Normalize() => this = normalized;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
        /// <summary>
        /// This stub compares components exactly, whereas Unity's == for Vector2 treats vectors as
        /// equal when they differ by a tiny amount.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 zero => default;
        public static Vector3 one => new(1f, 1f, 1f);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        /// <summary>
        /// One frame of a critically damped spring toward target that settles in about smoothTime:
        /// x(t) = target + (c + (v + wc) t) e^(-wt), with w = 2 / smoothTime.
        /// </summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            // This stub uses the exact exponential with no speed cap or overshoot check. Unity's
            // SmoothDamp approximates the exponential, also takes a maximum speed, and stops at
            // the target instead of passing it.
            float omega = 2f / smoothTime, decay = MathF.Exp(-omega * Time.deltaTime);
            Vector3 change = current - target, drift = (currentVelocity + change * omega) * Time.deltaTime;
            currentVelocity = (currentVelocity - drift * omega) * decay;
            return target + (change + drift) * decay;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        /// <summary>
        /// This stub uses an absolute tolerance of 1e-6. Unity scales its tolerance with the larger
        /// magnitude of the two values, so large floats compare differently.
        /// </summary>
        public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-6f;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        public static Color white => new(1f, 1f, 1f);
        public static Color black => new(0f, 0f, 0f);
        public static Color red => new(1f, 0f, 0f);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) => (this.color, this.time) = (color, time);
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new(Color.white, 0f), new(Color.white, 1f) };

        /// <summary>Blends the two keys around time; outside the keys, the nearest key's colour.</summary>
        public Color Evaluate(float time)
        {
            for (int i = 1; i < colorKeys.Length; i++)
                if (time <= colorKeys[i].time)
                {
                    GradientColorKey from = colorKeys[i - 1], to = colorKeys[i];
                    float t = Mathf.Clamp01((time - from.time) / (to.time - from.time));
                    return new Color(Mathf.Lerp(from.color.r, to.color.r, t), Mathf.Lerp(from.color.g, to.color.g, t),
                        Mathf.Lerp(from.color.b, to.color.b, t), Mathf.Lerp(from.color.a, to.color.a, t));
                }
            return colorKeys[^1].color;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Random
    {
        static System.Random source = new();

        public static void InitState(int seed) => source = new System.Random(seed);
        public static float value => (float)source.NextDouble();
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive > minInclusive ? source.Next(minInclusive, maxExclusive) : minInclusive;
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * MathF.PI, radius = MathF.Sqrt(value);
                return new Vector2(MathF.Cos(angle), MathF.Sin(angle)) * radius;
            }
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
