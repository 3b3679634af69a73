/*
 * Level data read by GameManager: board size, wave order, player start and item cells, where each
 * Vector2's y is world z.
 */
using UnityEngine;

public class LevelPrefab : MonoBehaviour 
{
	[Header("Level size must use odd values")]
	public Vector2 m_LevelSize;
	public WaveSpawner.WaveDirection[] m_WaveDirectionList;
	public Vector2 m_PlayerStartLocation;
	public Vector2[] m_BushLocationList;
	public Vector2[] m_LogLocationList;
	public Vector2[] m_RockLocationList;
}
