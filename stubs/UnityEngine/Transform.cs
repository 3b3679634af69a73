// Stand-in for the Unity engine: Transform. A world position is the parent's plus the local one;
// rotation and scale are stored, not composed.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion rotation { get => localRotation; set => localRotation = value; }

		public Vector3 position
		{
			get => m_Parent == null ? localPosition : m_Parent.position + localPosition;
			set => localPosition = m_Parent == null ? value : value - m_Parent.position;
		}

		/// <summary>
		/// Setting it keeps the world position.
		/// </summary>
		public Transform parent
		{
			get => m_Parent;
			set
			{
				Vector3 worldPosition = position;
				m_Parent?.m_Children.Remove(this);
				m_Parent = value;
				m_Parent?.m_Children.Add(this);
				position = worldPosition;
				Engine.WakeUp();
			}
		}

		public int childCount => m_Children.Count;

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public void Translate(Vector3 translation)
		{
			localPosition += translation;
		}
	}
}
