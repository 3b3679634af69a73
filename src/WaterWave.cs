/*
 * One pooled wave segment that moves in a straight line until its lifetime runs out or it hits
 * something. WaveSpawner calls Spawn to place, orient and reset it. Update moves it only while the
 * player is alive and no menu is open, and hands it back to the spawner's pool once its lifetime
 * reaches zero. Hitting a bush, log or rock stops it, acts on the item and leaves one more second
 * of life. Touching the player stops it and reports the death. Once stopped, the wave animation is
 * swapped for the death animation.
 */
using UnityEngine;

public class WaterWave : MonoBehaviour
{
    public float m_WaveSpeed;
    public float m_LifetimeSeconds;

    public Transform m_RotateAnchor;

    public SpriteAnimation m_WaveAnimation;
    public SpriteAnimation m_WaveDeathAnimation;

    WaveSpawner m_WaveSpawner;

    Vector3 m_MoveDirection;
    float m_Lifetime;

    bool m_HasBeenStopped;

    // Update is called once per frame
    void Update()
    {
        // Lifetime and movement are frozen while paused, so the wave resumes where it was.
        if (GameManager.m_Instance.IsPlayerDead() || UIManager.m_Instance.IsInMenus())
        {
            return;
        }

        m_Lifetime -= Time.deltaTime;

        if (m_Lifetime <= 0.0f)
        {
            m_WaveSpawner.RemoveWave(this);
        }

        if (m_HasBeenStopped == false)
        {
            float distance = m_WaveSpeed * Time.deltaTime;

            transform.Translate(distance * m_MoveDirection);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        InteractiveItem item = other.GetComponent<InteractiveItem>();

        if (item != null)
        {
            if (item.m_Type == InteractiveItem.ItemType.Bush)
            {
                m_HasBeenStopped = true;
                // The wave lingers one more second, during which its death animation plays, before
                // Update returns it to the pool.
                m_Lifetime = 1.0f;

                item.DoBushFallApart();
            }
            else if (item.m_Type == InteractiveItem.ItemType.Log)
            {
                m_HasBeenStopped = true;
                m_Lifetime = 1.0f;

                // The log is pushed along this wave's travel direction.
                item.DoLogMove(m_MoveDirection);
            }
            else if (item.m_Type == InteractiveItem.ItemType.Rock)
            {
                m_HasBeenStopped = true;
                m_Lifetime = 1.0f;
            }
        }
        else
        {
            PlayerControls player = other.GetComponent<PlayerControls>();

            if (player != null)
            {
                m_HasBeenStopped = true;
                // No new lifetime is set here, so the wave stays in place until its remaining
                // lifetime runs out.
                GameManager.m_Instance.PlayerKilled();
            }
        }

        // Also runs for colliders that are neither an item nor the player, but only switches
        // animations if this wave was already stopped earlier.
        if (m_HasBeenStopped)
        {
            m_WaveDeathAnimation.gameObject.SetActive(true);
            m_WaveDeathAnimation.RestartFromBeginning();
            m_WaveAnimation.gameObject.SetActive(false);
        }
    }

    public void Spawn(WaveSpawner spawner, Vector3 startLoc, Vector3 direction, Quaternion rotation)
    {
        m_HasBeenStopped = false;

        m_WaveSpawner = spawner;

        transform.position = startLoc;
        m_RotateAnchor.rotation = rotation;
        m_MoveDirection = direction;
        // Lifetime is reset on every Spawn, because pooled objects keep values from their previous
        // use.
        m_Lifetime = m_LifetimeSeconds;

        m_WaveAnimation.gameObject.SetActive(true);
        m_WaveAnimation.RestartFromBeginning();

        m_WaveDeathAnimation.gameObject.SetActive(false);
    }
}
