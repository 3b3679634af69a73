// Stand-in for the Unity engine: a GameObject, its transform and its components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;

		/// <summary>
		/// False for assets that Resources builds: they are no part of the scene.
		/// </summary>
		readonly bool m_InScene;

		public GameObject() : this(true)
		{
		}

		internal GameObject(bool inScene)
		{
			m_InScene = inScene;
			Attach(new Transform());
		}

		public Transform transform => (Transform)m_Components[0];

		public bool activeSelf => m_Active;

		/// <summary>
		/// Internal here, while Unity exposes activeInHierarchy publicly; it is true only when this
		/// object and every ancestor are active.
		/// </summary>
		internal bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			m_Active = value;
			if (value)
			{
				Engine.WakeUp();
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Attach(new T());
		}

		/// <summary>
		/// Internal here, while Unity's AddComponent(Type) is public.
		/// </summary>
		internal Component AddComponent(Type type)
		{
			return Attach((Component)Activator.CreateInstance(type));
		}

		public T GetComponent<T>()
		{
			foreach (Component component in m_Components)
			{
				if (component is T found)
				{
					return found;
				}
			}

			return default;
		}

		internal Component Attach(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
			if (m_InScene)
			{
				Engine.s_Components.Add(component);
			}

			return component;
		}
	}
}
