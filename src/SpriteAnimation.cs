/*
 * Cycles a renderer through an array of materials at a fixed frame rate, acting as a flipbook
 * animation. It starts stopped. RestartFromBeginning shows the first material and arms the timer,
 * and Update then steps one frame each time the timer runs out. When the index wraps back to zero,
 * it either hands off to m_NextAnimation, stops (optionally hiding the renderer), or keeps
 * looping.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour
{
    public Renderer m_Renderer;
    public Material[] m_Materials;
    [Range(1.0f, 60.0f)]
    public float m_FPS;
    public SpriteAnimation m_NextAnimation;
    public bool m_PlayOnlyOnce;
    public bool m_HideAfterPlayOnce;

    float m_Timer;
    int m_CurrentMaterialIndex;

    bool m_IsStopped = true;

    // Update is called once per frame
    void Update()
    {
        if (m_IsStopped)
        {
            return;
        }

        m_Timer -= Time.deltaTime;

        if (m_Timer <= 0.0f)
        {
            m_CurrentMaterialIndex = ((m_CurrentMaterialIndex + 1) % m_Materials.Length);

            // Reaching the wrap point with a next animation set starts that one and stops this
            // one, so frame zero is not shown again here.
            if (m_CurrentMaterialIndex == 0 && m_NextAnimation != null)
            {
                m_NextAnimation.RestartFromBeginning();
                m_IsStopped = true;
                return;
            }
            else if (m_CurrentMaterialIndex == 0 && m_PlayOnlyOnce == true)
            {
                m_IsStopped = true;

                if (m_HideAfterPlayOnce)
                {
                    m_Renderer.enabled = false;
                }

                return;
            }
            else
            {
                m_Renderer.material = m_Materials[m_CurrentMaterialIndex];
            }

            m_Timer = 1.0f / m_FPS;
        }
    }

    public void RestartFromBeginning()
    {
        m_CurrentMaterialIndex = 0;
        m_Renderer.material = m_Materials[m_CurrentMaterialIndex];
        m_Timer = 1.0f / m_FPS;

        m_IsStopped = false;
    }

    public void Play()
    {
        m_IsStopped = false;
    }

    public void Stop()
    {
        m_IsStopped = true;
    }
}
