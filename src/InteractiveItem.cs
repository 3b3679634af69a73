using UnityEngine;

/// <summary>
/// A grid item; rocks never move, logs slide when pushed and sink past the edge, bushes fall apart.
/// </summary>
public class InteractiveItem : MonoBehaviour 
{
	public enum ItemType
	{
		Bush,
		Log,
		Rock
	}
	public ItemType m_Type;

	public GameObject m_PlaneObj;
	public SpriteAnimation m_DeathAnim;

	private float m_DistRemainingToMove;
	private Vector3 m_DirectionToMove;
	private bool m_CheckMovement;

	void Update()
	{
		// Items freeze while menus are open.
		if(UIManager.m_Instance.IsInMenus())
		{
			return;
		}

		if(m_DistRemainingToMove > 0.0f)
		{
			UpdateMovement();
		}
		else if(m_CheckMovement)
		{
			// The landing check runs once, on the first frame after the slide ends.
			m_CheckMovement = false;
			DoCheckMovement();
		}
	}

	public bool CanBeMoved(Vector3 direction)
	{
		if(m_Type == ItemType.Rock)
		{
			return false;
		}

		// Check for edge of board
		Vector3 targetPosition = transform.position + direction;

		float xDist = Mathf.Abs(targetPosition.x);
		// Bounds are half-extents, so a target beyond the outermost tile centre is off the board.
		if(xDist > GameManager.m_Instance.GetCurrentLevelBounds().x)
		{
			return false;
		}

		float yDist = Mathf.Abs(targetPosition.z);
		if(yDist > GameManager.m_Instance.GetCurrentLevelBounds().y)
		{
			return false;
		}

		// Check for another object
		RaycastHit rayHit;
		// A one-unit ray stops the push if anything occupies the next tile.
		if(Physics.Raycast(transform.position, direction, out rayHit, 1.0f))
		{
			return false;
		}
			
		return true;
	}

	public void DoBushFallApart()
	{
		m_PlaneObj.SetActive(false);
		m_DeathAnim.gameObject.SetActive(true);
		m_DeathAnim.RestartFromBeginning();

		Invoke("DisableThis", 0.5f);
	}

	public void DoLogSink()
	{
		DisableThis();
	}

	public void DoLogMove(Vector3 direction)
	{
		// check to see if there is an item in the way
		RaycastHit rayHit;
		// Pushing a log chain-pushes whatever item is ahead, unless that item is a rock or is itself
		// blocked.
		if(Physics.Raycast(transform.position, direction, out rayHit, 1.0f))
		{
			// Cast was hit
			InteractiveItem item = rayHit.transform.GetComponent<InteractiveItem>();
			if(item != null)
			{
				// The thing that was in the way was an item
				if(item.m_Type == ItemType.Rock)
				{
					// Check if this item should hit a rock
					return;
				}

				item.DoLogMove(direction);
				if(item.m_DistRemainingToMove <= 0.0f)
				{
					// The item ahead stayed put, so this one does too.
					return;
				}
			}
		}

		m_DirectionToMove = direction;
		m_DistRemainingToMove = 1.0f;
		m_CheckMovement = true;
	}

	public void ResetBush()
	{
		m_PlaneObj.SetActive(true);
		m_DeathAnim.gameObject.SetActive(false);
	}

	private void UpdateMovement()
	{
		// Fixed speed of 3 units per second, clamped so the item stops exactly one tile on.
		float movement = Mathf.Min(2.0f * 1.5f * Time.deltaTime, m_DistRemainingToMove);
		transform.Translate(movement * m_DirectionToMove);
		m_DistRemainingToMove -= movement;
	}

	private void DoCheckMovement()
	{
		Vector3 pos = transform.position;

		// Do the checks which would cause this thing to disappear
		if(Mathf.Abs(pos.x) > GameManager.m_Instance.GetCurrentLevelBounds().x)
		{
			// A log that ends up past the board edge disappears.
			DoLogSink();
		}
		else if(Mathf.Abs(pos.z) > GameManager.m_Instance.GetCurrentLevelBounds().y)
		{
			DoLogSink();
		}
		else if(Vector3.Distance(pos, GameManager.m_Instance.m_PlayerControls.transform.position) < 0.1f)
		{
			// An item landing on the player's tile (within 0.1) kills the player.
			GameManager.m_Instance.PlayerKilled();
		}
	}

	private void DisableThis()
	{
		gameObject.SetActive(false);
	}
}
