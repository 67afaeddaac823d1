// Stand-in for the Unity engine, not the engine itself: Transform and RectTransform. Rotation is
// about z only, all that a 2D game uses; world values compose the parents' position, z rotation
// and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		float localAngle;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		float WorldAngle
		{
			get { return localAngle + (parent == null ? 0 : parent.WorldAngle); }
		}

		/// <summary>
		/// Only z is kept, read back between 0 and 360 as the engine does.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return new Vector3(0, 0, ((WorldAngle % 360) + 360) % 360); }
			set { localAngle = value.z - (parent == null ? 0 : parent.WorldAngle); }
		}

		static Vector3 Rotate(Vector3 v, float degrees)
		{
			float radians = degrees * Mathf.PI / 180;
			float cos = (float)System.Math.Cos(radians), sin = (float)System.Math.Sin(radians);
			return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
		}

		// A zero scale axis maps everything to 0 on that axis instead of dividing by zero.
		static float Unscale(float value, float scale)
		{
			return scale == 0 ? 0 : value / scale;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
			Vector3 inParent = localPosition + Rotate(scaled, localAngle);
			return parent == null ? inParent : parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parent == null ? point : parent.InverseTransformPoint(point);
			Vector3 v = Rotate(inParent - localPosition, -localAngle);
			return new Vector3(Unscale(v.x, localScale.x), Unscale(v.y, localScale.y), Unscale(v.z, localScale.z));
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			float angle = WorldAngle;
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			parent = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = world;
				eulerAngles = new Vector3(0, 0, angle);
			}
		}

		internal void CopyAngle(Transform other)
		{
			localAngle = other.localAngle;
		}
	}

	public class RectTransform : Transform
	{
		public Rect rect;

		/// <summary>
		/// Fills the four corners from the lower left, clockwise.
		/// </summary>
		public void GetWorldCorners(Vector3[] corners)
		{
			corners[0] = TransformPoint(new Vector3(rect.x, rect.y, 0));
			corners[1] = TransformPoint(new Vector3(rect.x, rect.y + rect.height, 0));
			corners[2] = TransformPoint(new Vector3(rect.x + rect.width, rect.y + rect.height, 0));
			corners[3] = TransformPoint(new Vector3(rect.x + rect.width, rect.y, 0));
		}
	}
}
