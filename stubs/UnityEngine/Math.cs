// A stand-in for the Unity engine, not the engine: vectors, rotations, time and the console.
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return MathF.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : new Vector3(); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Reflect(Vector3 v, Vector3 normal) { return v - normal * (2 * Dot(v, normal)); }

		// In degrees, 0 to 180.
		public static float Angle(Vector3 from, Vector3 to) {
			float m = from.magnitude * to.magnitude;
			return m < 1e-10f ? 0 : MathF.Acos(Math.Clamp(Dot(from, to) / m, -1, 1)) * 180 / MathF.PI;
		}

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	// Holds the Euler angles alone, in degrees from 0 to 360.
	public struct Quaternion {
		public readonly Vector3 eulerAngles;
		internal Quaternion(Vector3 e) { eulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)); }

		public static Quaternion LookRotation(Vector3 forward) {
			float flat = MathF.Sqrt(forward.x * forward.x + forward.z * forward.z);
			return new Quaternion(new Vector3(MathF.Atan2(-forward.y, flat), MathF.Atan2(forward.x, forward.z), 0) * (180 / MathF.PI));
		}

		// Each angle turns the short way round, t of the way.
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			Vector3 d = b.eulerAngles - a.eulerAngles;
			return new Quaternion(a.eulerAngles + new Vector3(Wrap(d.x + 180) - 180, Wrap(d.y + 180) - 180, Wrap(d.z + 180) - 180) * t);
		}

		static float Wrap(float angle) { return angle - MathF.Floor(angle / 360) * 360; }
	}

	public static class Mathf {
		public static float Clamp01(float value) { return Math.Clamp(value, 0, 1); }
	}

	public struct Color {
		/// <summary>
		/// Red and green are left as all-zero defaults in this stub, unlike Unity, where they give
		/// the red and green colours.
		/// </summary>
		public static Color red, green;
	}

	public struct LayerMask {
		int value;
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug {
		internal static string last;

		// Like the editor console with Collapse on, a message repeated frame after frame shows once.
		public static void Log(object message) {
			// A null message throws here, while Unity logs it as Null.
			if (message.ToString() == last) return;
			last = message.ToString();
			Console.WriteLine(message);
		}

		// Lines are the renderer's, and there is none.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {}
	}
}
