// Stand-in for the Unity engine, not the engine itself: the UI text and image, UnityEvent and the
// scene loader, as far as the game's scripts and the host program call them.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	/// <summary>
	/// Scenes are built in code: the host registers a builder for each name.
	/// </summary>
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Scene active;

		public static void RegisterScene(string name, Action build)
		{
			builders[name] = build;
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		/// <summary>
		/// Every current object goes, with OnDestroy called, and the builder makes the new ones.
		/// </summary>
		public static void LoadScene(string name)
		{
			PlayerLoop.Unload();
			active = new Scene { name = name };
			builders[name]();
		}
	}
}
