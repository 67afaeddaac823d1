// Stand-in for the Unity engine, not the engine itself: the input that the host program feeds
// (mouse button 0 and pointer, touches, keys), read by the scripts during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		static bool mouseHeld;
		static bool mouseHeldLastFrame;
		static readonly HashSet<string> keysDown = new HashSet<string>();
		static readonly List<Touch> touchList = new List<Touch>();

		public static Touch[] touches
		{
			get { return touchList.ToArray(); }
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseHeld && !mouseHeldLastFrame;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !mouseHeld && mouseHeldLastFrame;
		}

		public static bool GetKeyDown(string key)
		{
			return keysDown.Contains(key);
		}

		// What the host calls: each holds until the frame that reads it has run.

		public static void SetMouseButton(bool held)
		{
			mouseHeld = held;
		}

		public static void PressKey(string key)
		{
			keysDown.Add(key);
		}

		/// <summary>
		/// A new finger begins; a known one moves by the difference to its last position.
		/// </summary>
		public static void SetTouch(int fingerId, Vector2 position)
		{
			int index = touchList.FindIndex(t => t.fingerId == fingerId);
			Touch touch = new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began };
			if (index >= 0)
			{
				touch.phase = TouchPhase.Moved;
				touch.deltaPosition = touchList[index].deltaPosition + position - touchList[index].position;
				touchList[index] = touch;
			}
			else
			{
				touchList.Add(touch);
			}
		}

		public static void LiftTouch(int fingerId)
		{
			int index = touchList.FindIndex(t => t.fingerId == fingerId);
			if (index >= 0)
			{
				Touch touch = touchList[index];
				touch.phase = TouchPhase.Ended;
				touch.deltaPosition = new Vector2();
				touchList[index] = touch;
			}
		}

		internal static void EndFrame()
		{
			mouseHeldLastFrame = mouseHeld;
			keysDown.Clear();
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touchList.Count; i++)
			{
				touchList[i] = new Touch { fingerId = touchList[i].fingerId, position = touchList[i].position, phase = TouchPhase.Stationary };
			}
		}
	}
}
