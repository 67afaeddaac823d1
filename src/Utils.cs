/*
 * Static helpers that read a RectTransform's world-space corners.
 */
using UnityEngine;

public class Utils
{
	public static Vector3[] GetWorldCorners(RectTransform rt)
	{
		// GetWorldCorners fills the corners clockwise from the bottom-left, so index 0 is the
		// lower left and index 2 the upper right.
		Vector3[] corners = new Vector3[4];
		rt.GetWorldCorners(corners);
		return corners;
	}

	public static Vector3 GetLowerLeft(RectTransform rt)
	{
		Vector3[] corners = GetWorldCorners(rt);
		return corners[0];
	}

	public static Vector3 GetUpperRight(RectTransform rt)
	{
		Vector3[] corners = GetWorldCorners(rt);
		return corners[2];
	}
}
