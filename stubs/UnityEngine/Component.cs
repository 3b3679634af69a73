// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;

		public Transform transform => m_GameObject.transform;

		public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		/// <summary>
		/// Itself first, then its active children, depth first.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.childCount; i++)
			{
				if (transform.GetChild(i).gameObject.activeSelf)
				{
					found = transform.GetChild(i).GetComponentInChildren<T>();
				}
			}

			return found;
		}

		/// <summary>
		/// Calls the method on each behaviour of this GameObject that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			Engine.Broadcast(m_GameObject, methodName);
		}

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}

		/// <summary>
		/// Cancels all of this behaviour's pending Invokes.
		/// </summary>
		public void CancelInvoke()
		{
			Engine.CancelInvoke(this);
		}

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.m_Awoken = false;
			copy.m_Started = false;
			return copy;
		}
	}
}
