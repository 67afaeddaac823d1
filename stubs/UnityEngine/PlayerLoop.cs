// Stand-in for the Unity engine, not the engine itself: the frame loop that the host runs, with the
// 2D trigger step and gravity for rigidbodies. Message methods are found by name, as the engine
// finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Runs the scene's scripts one frame at a time. Each frame calls Start on new behaviours,
	/// sends the per-frame messages (found by reflection and cached per type), steps circle-overlap
	/// triggers and coroutines, then does queued destruction and any queued scene load.
	/// </summary>
	public static class PlayerLoop
	{
		const float GRAVITY = 9.81f;

		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static string pendingScene;
		static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
		static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Start for behaviours not yet started, FixedUpdate, triggers, Update, coroutines,
		/// LateUpdate, then destruction and a pending scene load.
		/// </summary>
		public static void RunFrame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			MonoBehaviour[] toStart;
			while ((toStart = Behaviours().Where(b => b.enabled && !b.started).ToArray()).Length > 0)
			{
				foreach (MonoBehaviour behaviour in toStart)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it on its own fixed
			// timestep, zero or more times per frame.
			SendToEnabled("FixedUpdate");
			StepPhysics();
			SendToEnabled("Update");
			foreach (var entry in coroutines.Where(c => c.frame < Time.frameCount).ToArray())
			{
				coroutines.Remove(entry);
				if (!entry.owner.destroyed)
				{
					StepCoroutine(entry.owner, entry.routine);
				}
			}
			SendToEnabled("LateUpdate");
			Input.EndFrame();
			DestroyQueued();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				SceneManager.LoadScene(name);
			}
		}

		internal static void StepCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			// The yielded value is ignored, so every routine resumes on the next frame; Unity
			// honours yields such as WaitForSeconds.
			if (routine.MoveNext())
			{
				coroutines.Add((owner, routine, Time.frameCount));
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return GameObject.scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());
		}

		static void SendToEnabled(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.enabled && !behaviour.destroyed)
				{
					Send(behaviour, message);
				}
			}
		}

		/// <summary>
		/// An exception in a script is printed and the frame goes on, as in the engine.
		/// </summary>
		static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			var key = (behaviour.GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo method))
			{
				method = messages[key] = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			try
			{
				method?.Invoke(behaviour, args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		static void SendTrigger(CircleCollider2D to, CircleCollider2D other, string message)
		{
			foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				Send(behaviour, message, other);
			}
		}

		/// <summary>
		/// Rigidbodies fall; every pair of overlapping colliders gets enter, stay and exit messages.
		/// </summary>
		static void StepPhysics()
		{
			foreach (Rigidbody2D body in GameObject.scene.SelectMany(g => g.components).OfType<Rigidbody2D>().ToArray())
			{
				body.velocity.y -= GRAVITY * Time.deltaTime;
				body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
			}

			var colliders = GameObject.scene.SelectMany(g => g.components).OfType<CircleCollider2D>().Where(c => c.enabled).ToArray();
			var positions = colliders.Select(c => c.transform.position).ToArray();
			var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					float dx = positions[i].x - positions[j].x, dy = positions[i].y - positions[j].y;
					float reach = colliders[i].radius + colliders[j].radius;
					// Any two enabled circles that overlap get trigger messages without a
					// Rigidbody2D being checked, which Unity requires for trigger messages.
					if (dx * dx + dy * dy < reach * reach)
					{
						var pair = (colliders[i], colliders[j]);
						now.Add(pair);
						string message = touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
						SendTrigger(pair.Item1, pair.Item2, message);
						SendTrigger(pair.Item2, pair.Item1, message);
					}
				}
			}
			foreach (var pair in touching.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed))
			{
				SendTrigger(pair.Item1, pair.Item2, "OnTriggerExit2D");
				SendTrigger(pair.Item2, pair.Item1, "OnTriggerExit2D");
			}
			touching = now;
		}

		static void DestroyQueued()
		{
			while (destroyQueue.Count > 0)
			{
				Object target = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (target.destroyed)
				{
					continue;
				}
				if (target is GameObject gameObject)
				{
					gameObject.transform.SetParent(null, false);
					foreach (GameObject inner in gameObject.Hierarchy().ToArray())
					{
						Discard(inner);
					}
				}
				else if (target is Component component)
				{
					component.destroyed = true;
					component.gameObject.components.Remove(component);
					if (component is MonoBehaviour behaviour)
					{
						Send(behaviour, "OnDestroy");
					}
				}
			}
		}

		static void Discard(GameObject gameObject)
		{
			gameObject.destroyed = true;
			GameObject.scene.Remove(gameObject);
			foreach (Component component in gameObject.components)
			{
				component.destroyed = true;
			}
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
			{
				Send(behaviour, "OnDestroy");
			}
		}

		internal static void Unload()
		{
			foreach (GameObject gameObject in GameObject.scene.ToArray())
			{
				Discard(gameObject);
			}
			destroyQueue.Clear();
			coroutines.Clear();
			touching.Clear();
		}
	}
}
