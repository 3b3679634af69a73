/*
 * Builds a fixed number of instances of each prefab at Awake and parks them under a disabled
 * holder, so they stay inactive in the hierarchy. GetObject moves a random instance under the
 * active holder and switches it on if it had been turned off itself. Returning an object only
 * moves it back under the disabled holder. The pool never grows; when it is empty, GetObject logs
 * a message and returns null.
 */
using UnityEngine;

// This component pools objects for use
public class ObjectPool : MonoBehaviour 
{
	[System.Serializable]
	public class PooledPrefab
	{
		public GameObject m_ObjectPrefab;
		public int m_NumObjects;
	}
	public PooledPrefab[] m_ObjectPrefabList;

	private Transform m_ActiveObjectHolder;
	private Transform m_InactiveObjectHolder;

	// Use this for initialization
	void Awake () 
	{
		GameObject tempObj;

		// Make the holders
		tempObj = new GameObject();
		m_ActiveObjectHolder = tempObj.transform;
		m_ActiveObjectHolder.name = "ActiveObjectHolder";
		m_ActiveObjectHolder.parent = transform;
		m_ActiveObjectHolder.localPosition = Vector3.zero;
		m_ActiveObjectHolder.localRotation = Quaternion.identity;
		m_ActiveObjectHolder.localScale = Vector3.one;

		tempObj = new GameObject();
		// Because the holder itself is disabled, anything parented to it stops rendering and
		// updating without changing its own active flag.
		tempObj.SetActive(false);
		m_InactiveObjectHolder = tempObj.transform;
		m_InactiveObjectHolder.name = "InactiveObjectHolder";
		m_InactiveObjectHolder.parent = transform;
		m_InactiveObjectHolder.localPosition = Vector3.zero;
		m_InactiveObjectHolder.localRotation = Quaternion.identity;
		m_InactiveObjectHolder.localScale = Vector3.one;

		// Instantiate objects
		for(int iPref = 0; iPref < m_ObjectPrefabList.Length; iPref++)
		{
			for(int iObj = 0; iObj < m_ObjectPrefabList[iPref].m_NumObjects; iObj++)
			{
				tempObj = (GameObject)Instantiate(m_ObjectPrefabList[iPref].m_ObjectPrefab);
				// All instances of one prefab share the same name: the prefab's name followed by
				// its index in the list.
				tempObj.name = m_ObjectPrefabList[iPref].m_ObjectPrefab.name + iPref;
				tempObj.transform.parent = m_InactiveObjectHolder;
				tempObj.transform.localPosition = Vector3.zero;
				tempObj.transform.localRotation = Quaternion.identity;
				tempObj.transform.localScale = Vector3.one;
			}
		}
	}

	public Transform GetObject()
	{
		if(m_InactiveObjectHolder.childCount > 0)
		{
			// Random.Range with integers excludes childCount, so any inactive child can be chosen.
			Transform rand = m_InactiveObjectHolder.GetChild(Random.Range(0, m_InactiveObjectHolder.childCount));

			rand.parent = m_ActiveObjectHolder;
			if(!rand.gameObject.activeSelf)
			{
				rand.gameObject.SetActive(true);
			}

			return rand;
		}
		else
		{
			Debug.Log("Out of objects");
		}

		return null;
	}

	public void ReturnObject(GameObject obj)
	{
		obj.transform.parent = m_InactiveObjectHolder;
	}

	public void ReturnAllActiveObjects()
	{
		// The count is read once because each return makes the active holder smaller.
		int numChildren = m_ActiveObjectHolder.childCount;
		for(int iObj = 0; iObj < numChildren; iObj++)
		{
			// Index 0 is always used because reparenting removes that child and moves the rest
			// down.
			ReturnObject(m_ActiveObjectHolder.GetChild(0).gameObject);
		}
	}

	public int GetNumActiveObjects()
	{
		return m_ActiveObjectHolder.childCount;
	}
}
