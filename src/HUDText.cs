/*
 * Shows one message on a UI Text. The text is fully opaque while the timer is positive, fades out
 * over the next second, and is then cleared; for example, ShowMessage(msg, 2) stays opaque for 2
 * seconds and fades during the third.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDText : MonoBehaviour 
{
	public static HUDText m_Instance;

	public Text m_Text;
	private float m_TextTimer;
	private Color m_TempColor;

	// Use this for initialization
	void Awake () 
	{
		m_Instance = this;

		m_Text.text = string.Empty;
	}

	void Update()
	{
		m_TextTimer -= Time.deltaTime;
		if(m_TextTimer > 0.0f)
		{
			m_TempColor = m_Text.color;
			m_TempColor.a = 1.0f;
			m_Text.color = m_TempColor;
		}
		else if(m_TextTimer > -1.0f)
		{
			m_TempColor = m_Text.color;
			// At a timer of -0.25 the alpha is 0.75.
			m_TempColor.a = 1.0f + m_TextTimer;
			m_Text.color = m_TempColor;
		}
		else
		{
			m_Text.text = string.Empty;
		}
	}

	public void ShowMessage(string msg, float time = 3.0f)
	{
		m_Text.text = msg;
		m_TextTimer = time;
	}
}
