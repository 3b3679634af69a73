/*
 * Spawns a scripted sequence of waves, each a row of 25 pooled WaterWave segments sweeping across
 * the board from one edge. StartSpawningWaves stores the sequence and the first wave comes after
 * one second. Update then spawns the next one every m_TimeBetweenWaves while no menu is open. Each
 * wave plays a random crash sound and schedules a completion call to GameManager. Segments hand
 * themselves back through RemoveWave, and the sequence is cleared once the pool reports no active
 * objects.
 */
using UnityEngine;

public class WaveSpawner : MonoBehaviour
{
    public enum WaveDirection
    {
        Up,
        Down,
        Left,
        Right,
    };

    public ObjectPool m_WavePool;

    public float m_TimeBetweenWaves;
    public float m_WaveCompleteSeconds;

    public AudioSource[] m_WaveCrashSounds;

    WaveDirection[] m_WavesToSpawn;
    int m_CurrentWave;
    float m_WaveSpawnTimer;

    void Update()
    {
        if (UIManager.m_Instance.IsInMenus())
        {
            return;
        }

        if ( m_WavesToSpawn != null )
        {
            m_WaveSpawnTimer -= Time.deltaTime;

            // The index check stops spawning after the last entry, while the timer keeps counting
            // down until the sequence is cleared.
            if (m_WaveSpawnTimer <= 0.0f && m_CurrentWave < m_WavesToSpawn.Length)
            {
                SpawnWave( m_WavesToSpawn[m_CurrentWave] );
                ResetTimer();

                m_CurrentWave++;
            }
        }
    }

    public void StartSpawningWaves( WaveDirection[] wavesToSpawn )
    {
        m_WavesToSpawn = wavesToSpawn;
        // The first wave comes after a fixed one second, not after m_TimeBetweenWaves.
        m_WaveSpawnTimer = 1.0f;
        m_CurrentWave = 0;
    }

    public void StopSpawningWaves()
    {
        m_WavesToSpawn = null;
    }

    public void RemoveWave(WaterWave wave)
    {
        m_WavePool.ReturnObject(wave.gameObject);

        if (m_WavePool.GetNumActiveObjects() == 0)
        {
            // With no active segments left, the sequence is cleared, which also prevents any later
            // entries in it from spawning.
            m_WavesToSpawn = null;
        }
    }

    void ResetTimer()
    {
        m_WaveSpawnTimer = m_TimeBetweenWaves;
    }

    void SpawnWave( WaveDirection direction )
    {
        // One delayed call is scheduled per wave, so each spawned wave later triggers its own
        // GameManager.WaveComplete. Stopping the sequence does not cancel these calls.
        Invoke("WaveComplete", m_WaveCompleteSeconds);
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to Length
        // - 1 can be picked.
        m_WaveCrashSounds[Random.Range(0, m_WaveCrashSounds.Length)].Play();

        Vector3 location;
        Vector3 moveDirection;
        Quaternion rotation = Quaternion.identity;

        if (direction == WaveDirection.Down)
        {
            // Down waves start on the z = 12 edge at height 1 and travel toward -z. The loop sets
            // x from -12 to 12, giving 25 segments spaced one unit apart.
            location = new Vector3(0, 1, 12);
            moveDirection = new Vector3(0, 0, -1);
            rotation.eulerAngles = new Vector3(0, 0, 0);

            for (int i = -12; i < 13; ++i)
            {
                location.x = i;
                Transform obj = m_WavePool.GetObject();
                WaterWave wave = obj.GetComponent<WaterWave>();
                wave.Spawn( this, location, moveDirection, rotation);
            }
        }
        else if (direction == WaveDirection.Up)
        {
            location = new Vector3(0, 1, -12);
            moveDirection = new Vector3(0, 0, 1);
            // The four directions use yaw angles of 0, 180, 270 and 90 degrees, one for each
            // travel direction.
            rotation.eulerAngles = new Vector3(0, 180, 0);

            for (int i = -12; i < 13; ++i)
            {
                location.x = i;
                Transform obj = m_WavePool.GetObject();
                WaterWave wave = obj.GetComponent<WaterWave>();
                wave.Spawn( this, location, moveDirection, rotation);
            }
        }
        else if (direction == WaveDirection.Right)
        {
            // Right and Left waves start on the x = ±12 edges, so the loop varies z instead of x.
            location = new Vector3(-12, 1, 0);
            moveDirection = new Vector3(1, 0, 0);
            rotation.eulerAngles = new Vector3(0, 270, 0);

            for (int i = -12; i < 13; ++i)
            {
                location.z = i;
                Transform obj = m_WavePool.GetObject();
                WaterWave wave = obj.GetComponent<WaterWave>();
                wave.Spawn( this, location, moveDirection, rotation);
            }
        }
        else if (direction == WaveDirection.Left)
        {
            location = new Vector3(12, 1, 0);
            moveDirection = new Vector3(-1, 0, 0);
            rotation.eulerAngles = new Vector3(0, 90, 0);

            for (int i = -12; i < 13; ++i)
            {
                location.z = i;
                Transform obj = m_WavePool.GetObject();
                WaterWave wave = obj.GetComponent<WaterWave>();
                wave.Spawn( this, location, moveDirection, rotation);
            }
        }
    }

    void WaveComplete(  )
    {
        // Runs m_WaveCompleteSeconds after the matching SpawnWave, through the Invoke call there.
        GameManager.m_Instance.WaveComplete();
    }
}
