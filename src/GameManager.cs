/*
 * Loads a level asset from Resources "Levels/<name>" and builds it: it clears every pool, sizes
 * the camera, sets up the wave arrows and tutorial hint, lays out the sand tiles, then places the
 * player and the bushes, logs and rocks, all drawn from object pools. It also tracks each attempt:
 * PlayerLockIn starts the waves, WaveComplete moves the arrow highlight from yellow to green, and
 * after the last wave AllWavesComplete plays the win effects and queues the next level, while
 * PlayerKilled marks the arrow red, stops the waves and queues a respawn. Other components reach
 * it through the static m_Instance set in Awake. Delayed steps use Invoke with method names as
 * strings, so renaming those methods stops the delayed calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public static GameManager m_Instance;

	public Camera m_MainCamera;
	public WaveSpawner m_WaveSpawner;
	public Image[] m_WaveArrowSprites;
	public PlayerControls m_PlayerControls;

	public ObjectPool m_WavePool;
	public ObjectPool m_SandPoolCorner;
	public ObjectPool m_SandPoolSide;
	public ObjectPool m_SandPoolCenter;
	public ObjectPool m_BushPool;
	public ObjectPool m_LogPool;
	public ObjectPool m_RockPool;

	public GameObject m_TutorialObjRock;
	public GameObject m_TutorialObjBush;
	public GameObject m_TutorialObjLog;

	public AudioSource m_DeathSound;
	public AudioSource m_WinSound;

	private Transform m_TempTrans;
	private Vector3 m_TempVec = Vector3.zero;
	private Quaternion m_TempQuat = Quaternion.identity;
	/// <summary>
	/// The level now loaded; every setup step reads it, and its asset name is reused both to
	/// respawn and to work out the next level number.
	/// </summary>
	private LevelPrefab m_LevelToSpawn;

	private bool m_PlayerIsLockedIn;
	private bool m_PlayerIsDead;
	private int m_CurrWaveIndex;

	// Use this for initialization
	void Awake () 
	{
		m_Instance = this;
	}

	public bool LoadLevel(string levelName)
	{
		// Returns false before touching any state when no asset has that name, so a failed load
		// leaves the current level as it is.
		LevelPrefab levelToSpawn = Resources.Load<LevelPrefab>("Levels/"+levelName);

		if(levelToSpawn == null)
		{
			return false;
		}

		// Must be set before the setup calls below, since each of them reads m_LevelToSpawn.
		m_LevelToSpawn = levelToSpawn;

		// Pools are emptied first so that the setup steps can hand out the same pooled objects
		// again.
		CleanUpObjectPools();
		SetupCameraAndUI();
		SetupSand();
		SetupPlayerAndItems();

		return true;
	}

	public void RespawnCurrentLevel()
	{
		UIManager.m_Instance.DoBlackFade();
		Invoke("DoRespawnCurrentLevel", 0.5f);
	}

	public void SpawnNextLevel()
	{
		string lvlName = m_LevelToSpawn.name;

		// The asset name must be a number: "004" parses to 4, becomes 5 and loads "005"; int.Parse
		// throws on a name that is not a number.
		int lvlNum = int.Parse(lvlName);
		lvlNum++;

		// When no level with the next number exists, it fades and returns to the main menu.
		if(!LoadLevel(lvlNum.ToString("000")))
		{
			// Hack toward last level
			UIManager.m_Instance.DoBlackFade(0.0f, 0.5f, 0.25f);
			UIManager.m_Instance.EnterUIState(UIManager.UIState.MainMenu);
		}
	}

	/// <summary>
	/// Returns half the board size, e.g. 7x9 gives (3.5, 4.5); positions whose absolute x or z is
	/// larger are off the board. Returns zero when no level is loaded.
	/// </summary>
	public Vector2 GetCurrentLevelBounds()
	{
		Vector2 ret = Vector2.zero;

		if(m_LevelToSpawn != null)
		{
			ret.x = m_LevelToSpawn.m_LevelSize.x / 2.0f;
			ret.y = m_LevelToSpawn.m_LevelSize.y / 2.0f;
		}

		return ret;
	}

	public Vector2 GetCurrentLevelSize()
	{
		Vector2 ret = Vector2.zero;

		if(m_LevelToSpawn != null)
		{
			ret = m_LevelToSpawn.m_LevelSize;
		}

		return ret;
	}

	public void PlayerLockIn()
	{
		// While this flag is set, PlayerControls.Update reads no input until the next load clears
		// it.
		m_PlayerIsLockedIn = true;
		m_PlayerControls.PlayCowerAnim();

		m_WaveSpawner.StartSpawningWaves(m_LevelToSpawn.m_WaveDirectionList);

		m_CurrWaveIndex = 0;
		// Assumes the level has at least one wave; the first arrow turns yellow to mark the wave
		// in progress.
		m_WaveArrowSprites[m_CurrWaveIndex].color = Color.yellow;
	}

	public bool IsPlayerLockedIn()
	{
		return m_PlayerIsLockedIn;
	}

	/// <summary>
	/// With 3 waves, the third call raises the index to 3, which equals the list length, so
	/// AllWavesComplete runs instead of lighting a fourth arrow.
	/// </summary>
	public void WaveComplete()
	{
		m_WaveArrowSprites[m_CurrWaveIndex].color = Color.green;

		m_CurrWaveIndex++;
			
		if(m_CurrWaveIndex < m_LevelToSpawn.m_WaveDirectionList.Length)
		{
			m_WaveArrowSprites[m_CurrWaveIndex].color = Color.yellow;
		}
		else
		{
			AllWavesComplete();
		}
	}

	public void AllWavesComplete()
	{
		m_WinSound.Play();

		m_PlayerControls.PlayVictoryAnim();

		// The fade starts half a second before SpawnNextLevel replaces the board.
		Invoke("FadeBetweenLevels", 2.5f);
		Invoke("SpawnNextLevel", 3f);
	}

	public void PlayerKilled()
	{
		m_DeathSound.Play();

		// m_CurrWaveIndex still points at the wave in progress, so that arrow turns red.
		m_WaveArrowSprites[m_CurrWaveIndex].color = Color.red;
		m_PlayerIsDead = true;

		m_WaveSpawner.StopSpawningWaves();
		HUDText.m_Instance.ShowMessage("You lose!", 2.0f);
		// Respawn is queued for when the two-second message ends; RespawnCurrentLevel adds its own
		// 0.5 second fade.
		Invoke("RespawnCurrentLevel", 2.0f);
		// Also cancels any calls the wave spawner has queued with Invoke.
		m_WaveSpawner.CancelInvoke();

		m_PlayerControls.PlayDeathAnim();
	}

	public bool IsPlayerDead()
	{
		return m_PlayerIsDead;
	}



	/// <summary>
	/// Moves every object in use in each pool back under that pool's inactive holder.
	/// </summary>
	private void CleanUpObjectPools()
	{
		// Clean up the existing level
		m_WavePool.ReturnAllActiveObjects();

		m_SandPoolCorner.ReturnAllActiveObjects();
		m_SandPoolSide.ReturnAllActiveObjects();
		m_SandPoolCenter.ReturnAllActiveObjects();

		m_BushPool.ReturnAllActiveObjects();
		m_LogPool.ReturnAllActiveObjects();
		m_RockPool.ReturnAllActiveObjects();
	}

	private void SetupCameraAndUI()
	{
		// Uses the larger dimension, rounded: a 7x9 board gives 9, and so a size of 6.5.
		m_MainCamera.orthographicSize = GetCamSizeForLevelSize(Mathf.RoundToInt(Mathf.Max(m_LevelToSpawn.m_LevelSize.x, m_LevelToSpawn.m_LevelSize.y)));

		// Set up the wave cues
		for(int iCurrWaveIcon = 0; iCurrWaveIcon < m_WaveArrowSprites.Length; iCurrWaveIcon++)
		{
			// Shows one arrow per wave, turned about Z to match its direction (Right 0, Up 90,
			// Left 180, Down 270); arrows beyond the wave count are hidden.
			if(iCurrWaveIcon < m_LevelToSpawn.m_WaveDirectionList.Length)
			{
				// Set the wave orientation

				if(m_LevelToSpawn.m_WaveDirectionList[iCurrWaveIcon] == WaveSpawner.WaveDirection.Right)
				{
					m_TempQuat.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				}
				else if(m_LevelToSpawn.m_WaveDirectionList[iCurrWaveIcon] == WaveSpawner.WaveDirection.Up)
				{
					m_TempQuat.eulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
				}
				else if(m_LevelToSpawn.m_WaveDirectionList[iCurrWaveIcon] == WaveSpawner.WaveDirection.Left)
				{
					m_TempQuat.eulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
				}
				else if(m_LevelToSpawn.m_WaveDirectionList[iCurrWaveIcon] == WaveSpawner.WaveDirection.Down)
				{
					m_TempQuat.eulerAngles = new Vector3(0.0f, 0.0f, 270.0f);
				}

				// White clears the yellow, green or red left over from the last attempt.
				m_WaveArrowSprites[iCurrWaveIcon].color = Color.white;
				m_WaveArrowSprites[iCurrWaveIcon].rectTransform.localRotation = m_TempQuat;
				m_WaveArrowSprites[iCurrWaveIcon].gameObject.SetActive(true);
			}
			else
			{
				m_WaveArrowSprites[iCurrWaveIcon].gameObject.SetActive(false);	
			}
		}
			
		// Hide ALL tutorial objects because set active is done in the next bit
		m_TutorialObjLog.SetActive(false);
		m_TutorialObjBush.SetActive(false);
		m_TutorialObjRock.SetActive(false);

		// Exactly one hint is shown: the log hint if the level has logs, otherwise the bush hint
		// if it has bushes, otherwise the rock hint.
		if(m_LevelToSpawn.m_LogLocationList.Length > 0)
		{
			m_TutorialObjLog.SetActive(true);
		}
		else if(m_LevelToSpawn.m_BushLocationList.Length > 0)
		{
			m_TutorialObjBush.SetActive(true);
		}
		else
		{
			m_TutorialObjRock.SetActive(true);
		}
	}

	/// <summary>
	/// Maps board sizes 5, 7, 9 and 11 to camera sizes; any other size gets 5.
	/// </summary>
	private float GetCamSizeForLevelSize(int levelSize)
	{
		if(levelSize == 5)
		{
			return 3.75f;
		}
		if(levelSize == 7)
		{
			return 5.0f;
		}
		if(levelSize == 9)
		{
			return 6.5f;
		}
		if(levelSize == 11)
		{
			return 8.0f;
		}

		// default
		return 5.0f;
	}

	/// <summary>
	/// The board is centred on the origin in the XZ plane, with one tile per unit cell.
	/// </summary>
	private void SetupSand()
	{
		// Set up the sand tiles
		m_TempVec.y = 0.0f;
			
		// Corner objects
		m_TempVec.x = (m_LevelToSpawn.m_LevelSize.x-1.0f)/-2.0f;
		m_TempVec.z = (m_LevelToSpawn.m_LevelSize.y-1.0f)/2.0f;
		m_TempTrans = m_SandPoolCorner.GetObject();
		m_TempTrans.position = m_TempVec;
		m_TempQuat.eulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
		m_TempTrans.localRotation = m_TempQuat;

		m_TempVec.z = (m_LevelToSpawn.m_LevelSize.y-1.0f)/-2.0f;
		m_TempTrans = m_SandPoolCorner.GetObject();
		m_TempTrans.position = m_TempVec;
		m_TempQuat.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
		m_TempTrans.localRotation = m_TempQuat;

		m_TempVec.x = (m_LevelToSpawn.m_LevelSize.x-1.0f)/2.0f;
		m_TempTrans = m_SandPoolCorner.GetObject();
		m_TempTrans.position = m_TempVec;
		m_TempQuat.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
		m_TempTrans.localRotation = m_TempQuat;

		m_TempVec.z = (m_LevelToSpawn.m_LevelSize.y-1.0f)/2.0f;
		m_TempTrans = m_SandPoolCorner.GetObject();
		m_TempTrans.position = m_TempVec;
		m_TempQuat.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		m_TempTrans.localRotation = m_TempQuat;

		// Side Objects
		float firstX = (m_LevelToSpawn.m_LevelSize.x-1.0f)/-2.0f + 1.0f;
		// On a 5x7 board this places 4 corners, 2*3 + 2*5 = 16 side tiles and 3*5 = 15 centre
		// tiles; each pool must hold that many, because GetObject returns null when it is empty.
		for(int iX = 0; iX < m_LevelToSpawn.m_LevelSize.x-2.0f; iX++)
		{
			// North
			m_TempVec.x = firstX + iX;
			m_TempVec.z = (m_LevelToSpawn.m_LevelSize.y-1.0f)/2.0f;
			m_TempTrans = m_SandPoolSide.GetObject();
			m_TempTrans.position = m_TempVec;
			m_TempQuat.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			m_TempTrans.localRotation = m_TempQuat;

			// South
			m_TempVec.z = (m_LevelToSpawn.m_LevelSize.y-1.0f)/-2.0f;
			m_TempTrans = m_SandPoolSide.GetObject();
			m_TempTrans.position = m_TempVec;
			m_TempQuat.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			m_TempTrans.localRotation = m_TempQuat;
		}

		float firstY = (m_LevelToSpawn.m_LevelSize.y-1.0f)/-2.0f + 1.0f;
		for(int iY = 0; iY < m_LevelToSpawn.m_LevelSize.y-2.0f; iY++)
		{
			// East
			m_TempVec.z = firstY + iY;
			m_TempVec.x = (m_LevelToSpawn.m_LevelSize.x-1.0f)/2.0f;
			m_TempTrans = m_SandPoolSide.GetObject();
			m_TempTrans.position = m_TempVec;
			m_TempQuat.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
			m_TempTrans.localRotation = m_TempQuat;

			// West
			m_TempVec.x = (m_LevelToSpawn.m_LevelSize.x-1.0f)/-2.0f;
			m_TempTrans = m_SandPoolSide.GetObject();
			m_TempTrans.position = m_TempVec;
			m_TempQuat.eulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
			m_TempTrans.localRotation = m_TempQuat;
		}

		// Inner Objects
		for(int iPosX = 0; iPosX < m_LevelToSpawn.m_LevelSize.x-2.0f; iPosX++)
		{
			for(int iPosY = 0; iPosY < m_LevelToSpawn.m_LevelSize.y-2.0f; iPosY++)
			{
				m_TempVec.x = firstX + iPosX;
				m_TempVec.z = firstY + iPosY;
				m_TempTrans = m_SandPoolCenter.GetObject();
				m_TempTrans.position = m_TempVec;
				// Random.Range with integers excludes the upper bound, so each centre tile gets
				// one of four quarter turns.
				m_TempQuat.eulerAngles = new Vector3(0.0f, 90.0f * UnityEngine.Random.Range(0, 4), 0.0f);
				m_TempTrans.localRotation = m_TempQuat;
			}
		}
	}

	/// <summary>
	/// Level positions are Vector2s whose y is world z; the player and items are placed at height
	/// 1.
	/// </summary>
	private void SetupPlayerAndItems()
	{
		// Set up the player
		m_TempVec.y = 1.0f;
		m_TempVec.x = m_LevelToSpawn.m_PlayerStartLocation.x;
		m_TempVec.z = m_LevelToSpawn.m_PlayerStartLocation.y;
		m_PlayerControls.transform.position = m_TempVec;
		m_PlayerControls.PlayIdleAnim();
		// Clearing both flags lets a respawn start as a fresh attempt.
		m_PlayerIsLockedIn = false;
		m_PlayerIsDead = false;

		// Set up all the bushes
		for(int iCurrBush = 0; iCurrBush < m_LevelToSpawn.m_BushLocationList.Length; iCurrBush++)
		{
			m_TempTrans = m_BushPool.GetObject();
			m_TempVec.x = m_LevelToSpawn.m_BushLocationList[iCurrBush].x;
			m_TempVec.z = m_LevelToSpawn.m_BushLocationList[iCurrBush].y;
			m_TempTrans.position = m_TempVec;
			// A pooled bush may have fallen apart in an earlier attempt, so ResetBush shows its
			// plane again and hides its death animation.
			m_TempTrans.SendMessage("ResetBush");
		}

		// Set up all the Logs
		for(int iCurrLog = 0; iCurrLog < m_LevelToSpawn.m_LogLocationList.Length; iCurrLog++)
		{
			m_TempTrans = m_LogPool.GetObject();
			m_TempVec.x = m_LevelToSpawn.m_LogLocationList[iCurrLog].x;
			m_TempVec.z = m_LevelToSpawn.m_LogLocationList[iCurrLog].y;
			m_TempTrans.position = m_TempVec;
		}

		// Set up all the rocks
		for(int iCurrRock = 0; iCurrRock < m_LevelToSpawn.m_RockLocationList.Length; iCurrRock++)
		{
			m_TempTrans = m_RockPool.GetObject();
			m_TempVec.x = m_LevelToSpawn.m_RockLocationList[iCurrRock].x;
			m_TempVec.z = m_LevelToSpawn.m_RockLocationList[iCurrRock].y;
			m_TempTrans.position = m_TempVec;
		}
	}
		
	private void FadeBetweenLevels()
	{
		UIManager.m_Instance.DoBlackFade();
	}

	/// <summary>
	/// Reloads by the same asset name; it is reached only through Invoke.
	/// </summary>
	private void DoRespawnCurrentLevel()
	{
		LoadLevel(m_LevelToSpawn.name);
	}
}
