// Stand-in for the Unity engine: the frame that the host runs, one call a frame. These names are
// the stand-in's own.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every component of the scene, in creation order, which is also update order.
		/// </summary>
		internal static readonly List<Component> s_Components = new List<Component>();

		static readonly List<(MonoBehaviour target, string method, double time)> s_Invokes = new List<(MonoBehaviour, string, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> s_Overlapping = new HashSet<(Collider, Collider)>();
		static double s_Time;
		static bool s_Running;

		/// <summary>
		/// Empties the scene, so that a new one can be built.
		/// </summary>
		public static void Reset()
		{
			s_Components.Clear();
			s_Invokes.Clear();
			s_Overlapping.Clear();
			s_Time = 0.0;
			s_Running = false;
			Input.Clear();
			Application.quitRequested = false;
		}

		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			s_Time += deltaTime;

			AwakeNewlyActive();
			s_Running = true;

			int count = s_Components.Count;
			for (int i = 0; i < count; i++)
			{
				if (s_Components[i] is MonoBehaviour behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					if (!behaviour.m_Started)
					{
						behaviour.m_Started = true;
						Send(behaviour, "Start");
					}

					Send(behaviour, "Update");
				}
			}

			RunDueInvokes();
			// Only OnTriggerEnter is sent, after Update. Unity also sends OnTriggerStay and
			// OnTriggerExit, runs them in its physics step before Update, and needs a trigger
			// collider and a Rigidbody.
			SendTriggers();
			Input.Clear();
		}

		/// <summary>
		/// After the first frame, what becomes active gets its Awake at once.
		/// </summary>
		internal static void WakeUp()
		{
			if (s_Running)
			{
				AwakeNewlyActive();
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			s_Invokes.Add((target, method, s_Time + delay));
		}

		internal static void CancelInvoke(MonoBehaviour target)
		{
			s_Invokes.RemoveAll(call => call.target == target);
		}

		internal static void Broadcast(GameObject target, string method, params object[] args)
		{
			foreach (Component component in target.m_Components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					Send(component, method, args);
				}
			}
		}

		static void AwakeNewlyActive()
		{
			for (int i = 0; i < s_Components.Count; i++)
			{
				if (s_Components[i] is MonoBehaviour behaviour && !behaviour.m_Awoken && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.m_Awoken = true;
					Send(behaviour, "Awake");
				}
			}
		}

		static void RunDueInvokes()
		{
			while (true)
			{
				int next = -1;
				for (int i = 0; i < s_Invokes.Count; i++)
				{
					if (s_Invokes[i].time <= s_Time + 1e-6 && (next < 0 || s_Invokes[i].time < s_Invokes[next].time))
					{
						next = i;
					}
				}

				if (next < 0)
				{
					return;
				}

				(MonoBehaviour target, string method, double time) call = s_Invokes[next];
				s_Invokes.RemoveAt(next);
				Send(call.target, call.method);
			}
		}

		/// <summary>
		/// OnTriggerEnter on both objects of each pair of active colliders that began to overlap.
		/// </summary>
		static void SendTriggers()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Component component in s_Components)
			{
				if (component is Collider collider && component.gameObject.activeInHierarchy)
				{
					colliders.Add(collider);
				}
			}

			HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (colliders[i].Overlaps(colliders[j]) && overlapping.Add((colliders[i], colliders[j])) && !s_Overlapping.Contains((colliders[i], colliders[j])))
					{
						Broadcast(colliders[i].gameObject, "OnTriggerEnter", colliders[j]);
						Broadcast(colliders[j].gameObject, "OnTriggerEnter", colliders[i]);
					}
				}
			}

			s_Overlapping = overlapping;
		}

		static void Send(Component target, string method, params object[] args)
		{
			Type type = target.GetType();
			if (!s_Methods.TryGetValue((type, method), out MethodInfo info))
			{
				info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				s_Methods[(type, method)] = info;
			}

			// An exception thrown by a message stops the rest of the frame here, whereas Unity
			// logs it and goes on with the other behaviours.
			info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
