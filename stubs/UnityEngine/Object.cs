// Stand-in for the Unity engine: the base of every engine object, with Instantiate's copy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";

		public virtual string name { get => m_Name; set => m_Name = value; }

		/// <summary>
		/// Copies a GameObject with its children and components. Fields that point inside the
		/// original point at the matching part of the copy; assets and their arrays are shared.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)original, null, copies);

			foreach (Object part in copies.Values)
			{
				if (part is Transform || !(part is Component))
				{
					continue;
				}

				for (Type type = part.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(part, PointAtCopy(field.GetValue(part), copies));
					}
				}
			}

			Engine.WakeUp();
			return copy;
		}

		/// <summary>
		/// The active scene components of type T, in creation order.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.s_Components.Where(c => c is T && c.gameObject.activeInHierarchy).Cast<T>().ToArray();
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject();
			copy.name = original.name;
			copy.m_Active = original.m_Active;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			if (parent != null)
			{
				copy.transform.m_Parent = parent;
				parent.m_Children.Add(copy.transform);
			}

			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component component in original.m_Components)
			{
				if (!(component is Transform))
				{
					copies[component] = copy.Attach(component.Copy());
				}
			}

			foreach (Transform child in original.transform.m_Children)
			{
				Copy(child.gameObject, copy.transform, copies);
			}

			return copy;
		}

		static object PointAtCopy(object value, Dictionary<Object, Object> copies)
		{
			if (value is Object part && copies.TryGetValue(part, out Object copy))
			{
				return copy;
			}

			if (value is Object[] parts && parts.Any(p => p != null && copies.ContainsKey(p)))
			{
				Object[] array = (Object[])parts.Clone();
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = (Object)PointAtCopy(array[i], copies);
				}

				return array;
			}

			return value;
		}
	}
}
