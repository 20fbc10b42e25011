// Stand-in for the Unity engine (UnityEngine), not the engine itself: vectors, rotations, colours,
// curves and random numbers, with only the members that the game calls. System.Numerics does the maths.
using System;
using Num = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		internal Num.Vector3 V => new Num.Vector3(x, y, z);
		internal static Vector3 From(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		internal float magnitude => V.Length();

		public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.V + b.V);
		public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.V - b.V);
		public static Vector3 operator -(Vector3 a) => From(-a.V);
		public static Vector3 operator *(Vector3 a, float d) => From(a.V * d);
		public static Vector3 operator *(float d, Vector3 a) => From(a.V * d);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => From(Num.Vector3.Lerp(a.V, b.V, Mathf.Clamp(t, 0f, 1f)));
		public static float Distance(Vector3 a, Vector3 b) => Num.Vector3.Distance(a.V, b.V);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			if (distance <= maxDistanceDelta || distance == 0f) return target;
			return current + toTarget * (maxDistanceDelta / distance);
		}

		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		const float Deg2Rad = MathF.PI / 180f;
		Num.Quaternion Q => new Num.Quaternion(x, y, z, w);
		static Quaternion From(Num.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		// Degrees, turning about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => From(Num.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public Vector3 eulerAngles {
			get {
				Vector3 forward = this * new Vector3(0f, 0f, 1f), right = this * new Vector3(1f, 0f, 0f), up = this * new Vector3(0f, 1f, 0f);
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-forward.y, -1f, 1f))), Degrees(MathF.Atan2(forward.x, forward.z)), Degrees(MathF.Atan2(right.y, up.y)));
			}
		}

		static float Degrees(float radians) => ((radians / Deg2Rad) % 360f + 360f) % 360f;

		// With y up: no roll.
		public static Quaternion LookRotation(Vector3 forward)
		{
			float length = forward.magnitude;
			if (length == 0f) return identity;
			return Euler(MathF.Asin(-forward.y / length) / Deg2Rad, MathF.Atan2(forward.x, forward.z) / Deg2Rad, 0f);
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = MathF.Abs(Num.Quaternion.Dot(a.Q, b.Q));
			return dot > 0.999999f ? 0f : MathF.Acos(dot) * 2f / Deg2Rad;
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			return angle == 0f ? to : From(Num.Quaternion.Slerp(from.Q, to.Q, MathF.Min(1f, maxDegreesDelta / angle)));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => From(Num.Quaternion.Lerp(a.Q, b.Q, Mathf.Clamp(t, 0f, 1f)));
		internal static Quaternion Inverse(Quaternion q) => From(Num.Quaternion.Inverse(q.Q));

		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.Q * b.Q);
		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(Num.Vector3.Transform(v.V, q.Q));
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red => new Color(1f, 0f, 0f);
		public static Color white => new Color(1f, 1f, 1f);

		public static Color Lerp(Color from, Color to, float t)
		{
			t = Mathf.Clamp(t, 0f, 1f);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Random {
		static System.Random generator = new System.Random(1);

		internal static void Seed() => generator = new System.Random(1);

		// The max is excluded.
		public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}

	public struct Keyframe {
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// The keys are joined by straight lines.
	public class AnimationCurve {
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time)
		{
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					Keyframe from = keys[i - 1], to = keys[i];
					return from.value + (to.value - from.value) * (time - from.time) / (to.time - from.time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
