/*
 * Loops a UI Image through an array of materials at a fixed frame rate, with no stop or one-shot
 * mode. The timer starts at zero, so the first Update already steps ahead, and the first material
 * shown is the one after m_StartIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageAnimation : MonoBehaviour
{
    public Image m_Renderer;
    public Material[] m_Materials;
    [Range(1.0f, 60.0f)]
    public float m_FPS;
    public int m_StartIndex;

    float m_Timer;
    int m_CurrentMaterialIndex;

    void Awake()
    {
        m_CurrentMaterialIndex = m_StartIndex;
    }

    // Update is called once per frame
    void Update()
    {
        m_Timer -= Time.deltaTime;

        if (m_Timer <= 0.0f)
        {
            m_CurrentMaterialIndex = ((m_CurrentMaterialIndex + 1) % m_Materials.Length);

            m_Renderer.material = m_Materials[m_CurrentMaterialIndex];

            m_Timer = 1.0f / m_FPS;
        }
    }
}
