// Stand-in for Unity's UnityEngine value types (Vector2, Vector3, Quaternion, Color, Rect).
// Plain replacement so the game's scripts run without the engine.
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>A rotation kept as its Euler angles (no quaternion maths in the stand-in).</summary>
	public struct Quaternion
	{
		private Vector3 angles;

		public static Quaternion identity { get { return new Quaternion(); } }

		/// <summary>
		/// eulerAngles gives back the angles exactly as they were passed to Euler, so -540 stays
		/// -540. Unity converts the angles through the quaternion and returns each one in the range
		/// 0 to 360.
		/// </summary>
		public Vector3 eulerAngles { get { return angles; } }

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion q = new Quaternion();
			q.angles = new Vector3(x, y, z);
			return q;
		}

		public override string ToString()
		{
			return "Euler" + angles;
		}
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

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
