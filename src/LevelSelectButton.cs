/*
 * Shows a level number with digit sprites and, when clicked, loads the level named by this
 * GameObject's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectButton : MonoBehaviour 
{
	public Sprite[] m_NumberSprites;

	public Image m_OneDig;
	public Image m_TwoDigFirst;
	public Image m_TwoDigSecond;

	public void SetLevelNum(int levelNum)
	{
		if(levelNum <= 0)
		{
			levelNum = 1;
		}

		if(levelNum < 10)
		{
			m_OneDig.enabled = true;
			m_TwoDigFirst.enabled = false;
			m_TwoDigSecond.enabled = false;

			// Sprites are indexed by digit value, so entry 0 must be the "0" sprite; a number of
			// zero or less is shown as 1.
			m_OneDig.sprite = m_NumberSprites[levelNum];
		}
		else
		{
			m_OneDig.enabled = false;
			m_TwoDigFirst.enabled = true;
			m_TwoDigSecond.enabled = true;

			// 12 uses m_NumberSprites[1] for the first digit and m_NumberSprites[2] for the
			// second.
			m_TwoDigFirst.sprite = m_NumberSprites[levelNum/10];
			m_TwoDigSecond.sprite = m_NumberSprites[levelNum%10];
		}
	}

	public void OnClickAction()
	{
		// Nothing else happens if the load fails; otherwise the screen fades and the HUD appears
		// after 0.5 seconds.
		if(GameManager.m_Instance.LoadLevel(name) == false)
		{
			return;
		}

		UIManager.m_Instance.DoBlackFade();
		Invoke("EnterHUDState", 0.5f);
	}

	private void EnterHUDState()
	{
		UIManager.m_Instance.EnterUIState(UIManager.UIState.HUD);
	}
}
