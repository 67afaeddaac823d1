// Stand-in for the Unity engine, not the engine itself: sprites, renderers, colliders, audio,
// camera and the other plain components. There is no renderer and no sound device: sounds print
// the clip's name, and a screenshot is a blank image.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public int width;
		public int height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		// Normalized, as given to Create.
		public Vector2 pivot;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Collider2D : Behaviour
	{
	}

	/// <summary>
	/// A trigger circle; the radius is in world units and only x and y count.
	/// </summary>
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	/// <summary>
	/// Falls under gravity; nothing else of the engine's physics.
	/// </summary>
	public class Rigidbody2D : Component
	{
		internal Vector2 velocity;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool blocksRaycasts = true;
		public bool interactable = true;
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float playingUntil;

		public bool isPlaying
		{
			get { return Time.time < playingUntil; }
		}

		public void Play()
		{
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("sound: " + clip.name);
			playingUntil = Math.Max(playingUntil, Time.time + clip.length);
		}
	}

	/// <summary>
	/// Orthographic, looking along z at its own position.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return GameObject.scene.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			float pixelsPerUnit = Screen.height / (2 * orthographicSize);
			return new Vector3(Screen.width / 2f + offset.x * pixelsPerUnit, Screen.height / 2f + offset.y * pixelsPerUnit, offset.z);
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Time
	{
		public static readonly float deltaTime = 1f / 60;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		/// <summary>
		/// Loads the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			PlayerLoop.pendingScene = name;
		}

		/// <summary>
		/// Writes a blank 24-bit bitmap of the screen's size: there is no renderer to draw one.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			int row = (Screen.width * 3 + 3) / 4 * 4;
			using (var writer = new BinaryWriter(File.Create(filename)))
			{
				writer.Write((byte)'B');
				writer.Write((byte)'M');
				writer.Write(54 + row * Screen.height);
				writer.Write(0);
				writer.Write(54);
				writer.Write(40);
				writer.Write(Screen.width);
				writer.Write(Screen.height);
				writer.Write((short)1);
				writer.Write((short)24);
				writer.Write(new byte[24]);
				writer.Write(new byte[row * Screen.height]);
			}
		}
	}
}
