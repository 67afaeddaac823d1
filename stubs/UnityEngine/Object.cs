// Stand-in for the Unity engine, not the engine itself: objects, components and their lookup,
// Instantiate and Destroy, as far as the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;

		public string name = "";

		public int GetInstanceID()
		{
			return id;
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Takes effect at the end of the frame; a second call on the same object does nothing more.
		/// </summary>
		public static void Destroy(Object obj)
		{
			PlayerLoop.destroyQueue.Add(obj);
		}

		/// <summary>
		/// Clones a GameObject with its children and components; references that point inside the
		/// cloned hierarchy point at the clones.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).Clone(map);
			foreach (var pair in map)
			{
				for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (var field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(pair.Key);
						if (value is Object reference && map.TryGetValue(reference, out Object clone))
						{
							value = clone;
						}
						field.SetValue(pair.Value, value);
					}
				}
			}
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			return copy;
		}

		/// <summary>
		/// The array is made with the given element type, so it casts to that type's array.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = GameObject.scene.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			var result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		// Objects of the loaded scene, in creation order; prefabs stay outside it.
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			transform = componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			foreach (Type type in componentTypes.Where(t => t != typeof(RectTransform)))
			{
				AddComponent(type);
			}
			scene.Add(this);
		}

		void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			Attach(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Takes this object and its children out of the scene, as a prefab asset that only
		/// Instantiate brings in.
		/// </summary>
		public GameObject AsPrefab()
		{
			foreach (GameObject child in Hierarchy())
			{
				scene.Remove(child);
			}
			return this;
		}

		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
			{
				foreach (GameObject inner in child.gameObject.Hierarchy())
				{
					yield return inner;
				}
			}
		}

		IEnumerable<GameObject> Ancestry()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				yield return t.gameObject;
			}
		}

		internal GameObject Clone(Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name + "(Clone)", transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			map[this] = copy;
			copy.transform.CopyAngle(transform);
			map[transform] = copy.transform;
			foreach (Component component in components.Where(c => !(c is Transform)))
			{
				map[component] = copy.AddComponent(component.GetType());
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Clone(map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Hierarchy().SelectMany(g => g.components).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInParent<T>()
		{
			return Ancestry().SelectMany(g => g.components).OfType<T>().ToArray();
		}

		public T GetComponentInParent<T>()
		{
			return GetComponentsInParent<T>().FirstOrDefault();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		public T GetComponentInParent<T>()
		{
			return gameObject.GetComponentInParent<T>();
		}

		public T[] GetComponentsInParent<T>()
		{
			return gameObject.GetComponentsInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// Runs the routine up to its first yield now; PlayerLoop resumes it in later frames.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.StepCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	public class HideInInspector : Attribute
	{
	}
}
