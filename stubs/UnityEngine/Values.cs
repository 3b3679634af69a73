// Stand-in for the Unity engine: value types and the small static helpers.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public static Vector2 zero => new Vector2();
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0.0f, 0.0f, 0.0f);
		public static Vector3 one => new Vector3(1.0f, 1.0f, 1.0f);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	/// <summary>
	/// Only its Euler angles, kept as they are set.
	/// </summary>
	public struct Quaternion
	{
		/// <summary>
		/// The Euler angles read back exactly as they were set, so -90 stays -90. Unity's getter
		/// returns them between 0 and 360, which would give 270.
		/// </summary>
		public Vector3 eulerAngles;

		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black => new Color(0.0f, 0.0f, 0.0f, 1.0f);
		public static Color white => new Color(1.0f, 1.0f, 1.0f, 1.0f);
		public static Color yellow => new Color(1.0f, 0.92f, 0.016f, 1.0f);
		public static Color green => new Color(0.0f, 1.0f, 0.0f, 1.0f);
		public static Color red => new Color(1.0f, 0.0f, 0.0f, 1.0f);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	public static class Random
	{
		static readonly System.Random s_Random = new System.Random();

		/// <summary>
		/// From min up to, not including, max.
		/// </summary>
		public static int Range(int min, int max) => s_Random.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>
		/// Set by Quit; the host reads it.
		/// </summary>
		public static bool quitRequested { get; internal set; }

		public static void Quit() => quitRequested = true;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}
}
