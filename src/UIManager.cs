/*
 * Singleton that switches between the main menu, level select and HUD panels and drives a
 * full-screen black fade. Awake registers the instance and starts a fade, and Start shows the main
 * menu. Each frame, Update moves the fade through its fade-out, hold and fade-in phases. On the
 * main menu, Escape quits and any other key moves to level select.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public enum UIState
    {
        MainMenu,
        LevelSelect,
        HUD
    };

    public static UIManager m_Instance;

    public Transform m_MainMenuTransform;
    public Transform m_LevelSelectTransform;
    public Transform m_HUDTransform;

    public Image m_BlackFade;
    public LevelSelectButtonSpawner m_LevelSelectButtonSpawner;

    UIState m_CurrentState;

    bool m_DoFade;
    float m_FadeOutTimer;
    float m_BlackTimer;
    float m_FadeInTimer;
    float m_FadeOutTimeTotal;
    float m_FadeInTimeTotal;
    Color m_BlackFadeColor = Color.black;

	void Awake()
    {
        m_Instance = this;

        // With zero fade-out time the fade-out branch is skipped, so the screen starts fully black
        // for 0.5 s and then fades in over 0.25 s.
        DoBlackFade(0.0f, 0.5f, 0.25f);
    }

    void Start()
    {
        EnterUIState(UIState.MainMenu);
    }

    void Update()
    {
        if (m_DoFade)
        {
            if (m_FadeOutTimer > 0.0f)
            {
                m_FadeOutTimer -= Time.deltaTime;

                // Alpha rises toward 1 as the timer counts down. For example, with a 0.25 s total
                // and 0.1 s left, alpha is 1 - 0.1/0.25 = 0.6.
                m_BlackFadeColor.a = 1.0f - (m_FadeOutTimer / m_FadeOutTimeTotal);
            }
            else if (m_BlackTimer > 0.0f)
            {
                m_BlackTimer -= Time.deltaTime;
                m_BlackFadeColor.a = 1.0f;
            }
            else if (m_FadeInTimer > 0.0f)
            {
                m_FadeInTimer -= Time.deltaTime;

                // Alpha falls from 1 toward 0 as the fade-in timer runs down.
                m_BlackFadeColor.a = (m_FadeInTimer / m_FadeInTimeTotal);
            }
            else
            {
                // All three timers have run out, so the overlay is disabled; the colour set below
                // is then irrelevant.
                m_DoFade = false;

                m_BlackFade.enabled = false;
            }

            m_BlackFade.color = m_BlackFadeColor;
        }

        if ( m_CurrentState == UIState.MainMenu )
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
            else if (Input.anyKeyDown)
            {
                EnterUIState(UIState.LevelSelect);
            }
        }
    }

    public void EnterUIState( UIState newState )
    {
        m_CurrentState = newState;

        // Each panel is active only when its state matches, so just one of the three panels is
        // visible after the call.
        m_MainMenuTransform.gameObject.SetActive( m_CurrentState == UIState.MainMenu );
        m_LevelSelectTransform.gameObject.SetActive(m_CurrentState == UIState.LevelSelect);
        m_HUDTransform.gameObject.SetActive(m_CurrentState == UIState.HUD);

        if (m_CurrentState == UIState.LevelSelect)
        {
            m_LevelSelectButtonSpawner.RefreshButtons();
        }
    }

    public void DoBlackFade()
    {
        DoBlackFade(0.25f, 0.5f, 0.25f);
    }

    public void DoBlackFade(float fadeOutTime, float blackTime, float fadeInTime)
    {
        m_DoFade = true;
        m_FadeOutTimer = fadeOutTime;

        m_BlackTimer = blackTime;
        m_FadeInTimer = fadeInTime;

        m_FadeOutTimeTotal = fadeOutTime;
        m_FadeInTimeTotal = fadeInTime;

        m_BlackFade.enabled = true;
    }

    public void OnMainMenuStart()
    {
        EnterUIState(UIState.LevelSelect);
    }

    public bool IsInMenus()
    {
        // Both MainMenu and LevelSelect count as menus, and WaterWave and WaveSpawner pause while
        // this returns true.
        return m_CurrentState != UIState.HUD;
    }
}
