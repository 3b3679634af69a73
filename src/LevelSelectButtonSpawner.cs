/*
 * Places one pooled level button for each asset in Resources/Levels on a grid, numbering them from
 * 1; pressing Cancel returns to the main menu.
 */
using UnityEngine;

public class LevelSelectButtonSpawner : MonoBehaviour 
{
	public ObjectPool m_LevelSelectPool;

	public Vector3 m_StartLocation;
	public Vector3 m_Spacing;
	public int m_NumColumns;

	private Transform m_TempTrans;
	private Vector3 m_TempPos;

	void Update () 
	{
		if(Input.GetButtonDown("Cancel"))
		{
			UIManager.m_Instance.EnterUIState(UIManager.UIState.MainMenu);
		}
	}

	public void RefreshButtons()
	{
		m_LevelSelectPool.ReturnAllActiveObjects();

		Object[] prefabList = Resources.LoadAll("Levels");
		for(int iCurr = 0; iCurr < prefabList.Length; iCurr++)
		{
			m_TempTrans = m_LevelSelectPool.GetObject();

			m_TempPos = m_StartLocation;
			// With 4 columns, index 5 is placed in column 1 of row 1.
			m_TempPos.x += (iCurr%m_NumColumns)*m_Spacing.x;
			m_TempPos.y += (iCurr/m_NumColumns)*m_Spacing.y;

			m_TempTrans.localPosition = m_TempPos;

			// The button's name becomes the level to load, so it only works when the level assets
			// are named "001" through "00N" in order.
			m_TempTrans.name = (iCurr+1).ToString("000");
			m_TempTrans.GetComponentInChildren<LevelSelectButton>().SetLevelNum(iCurr+1);
		}
	}
}
