/*
 * Moves the player one grid cell at a time on the XZ plane and reads input only between steps,
 * outside menus and before lock-in. Before each step, CanMove checks the board bounds and casts a
 * one-unit ray ahead; an item it hits is pushed by making it a child of the player for the step,
 * and its old parent is restored when the step ends. Jump locks the player in, Cancel fades back
 * to level select, and Restart respawns the level. Each Play*Anim method restarts one animation
 * and stops all the others.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour 
{
	public float m_MoveSpeed; // in Units/second
	public SpriteAnimation m_IdleAnim;
	public SpriteAnimation m_CowerEnterAnim;
	public SpriteAnimation m_CowerLoopAnim;
	public SpriteAnimation m_CowerExitAnim;
	public SpriteAnimation m_DeathAnim;

	private float m_HorAxis;
	private float m_VerAxis;
	private float m_DistRemainingToMove;
	private Vector3 m_DirectionToMove;

	/// <summary>
	/// The item being pushed during the current step, or null when the path ahead is clear.
	/// </summary>
	private Transform m_ItemToMove;
	private Transform m_ItemOldParent;

	void Update()
	{
		if(GameManager.m_Instance.IsPlayerLockedIn() || UIManager.m_Instance.IsInMenus())
		{
			return;
		}

		// Actual movement
		if(m_DistRemainingToMove > 0.0f)
		{
			UpdateMovement();
		}
		else
		{
			// Get Input
			UpdateInput();
		}
	}

	public void PlayIdleAnim()
	{
		m_IdleAnim.RestartFromBeginning();
		m_CowerEnterAnim.Stop();
		m_CowerLoopAnim.Stop();
		m_CowerExitAnim.Stop();
		m_DeathAnim.Stop();
	}

	public void PlayCowerAnim()
	{
		m_IdleAnim.Stop();
		m_CowerEnterAnim.RestartFromBeginning();
		m_CowerLoopAnim.Stop();
		m_CowerExitAnim.Stop();
		m_DeathAnim.Stop();
	}

	public void PlayDeathAnim()
	{
		m_IdleAnim.Stop();
		m_CowerEnterAnim.Stop();
		m_CowerLoopAnim.Stop();
		m_CowerExitAnim.Stop();
		m_DeathAnim.RestartFromBeginning();
	}

	public void PlayVictoryAnim()
	{
		m_IdleAnim.Stop();
		m_CowerEnterAnim.Stop();
		m_CowerLoopAnim.Stop();
		m_CowerExitAnim.RestartFromBeginning();
		m_DeathAnim.Stop();
	}



	private void UpdateInput()
	{
		if(Input.GetButtonDown("Jump"))
		{
			GameManager.m_Instance.PlayerLockIn();
		}
		else if(Input.GetButtonDown("Cancel"))
		{
			UIManager.m_Instance.DoBlackFade();
			// The level select screen opens after the fade, 0.5 seconds later.
			Invoke("ReturnToLevelSelect", 0.5f);
		}
		else if(Input.GetButtonDown("Restart"))
		{
			GameManager.m_Instance.RespawnCurrentLevel();
		}
		else
		{
			m_HorAxis = Input.GetAxis("Horizontal");
			m_VerAxis = Input.GetAxis("Vertical");
			// Only an axis pushed past 0.9 counts; horizontal is checked first, so diagonal input
			// moves sideways, and each step goes in a single direction.
			if(m_HorAxis < -0.9f) // > 0 if axis is moved right, < 0 if moved left
			{
				m_DirectionToMove.x = -1.0f;
				m_DirectionToMove.z = 0.0f;
				if(CanMove())
				{
					DoMovement();
				}
			}
			else if(m_HorAxis > 0.9f) // > 0 if axis is moved right, < 0 if moved left
			{
				m_DirectionToMove.x = 1.0f;
				m_DirectionToMove.z = 0.0f;
				if(CanMove())
				{
					DoMovement();
				}
			}
			else if(m_VerAxis < -0.9f) // > 0 if axis is moved up, < 0 if moved down
			{
				m_DirectionToMove.x = 0.0f;
				m_DirectionToMove.z = -1.0f;
				if(CanMove())
				{
					DoMovement();
				}
			}
			else if(m_VerAxis > 0.9f) // > 0 if axis is moved up, < 0 if moved down
			{
				m_DirectionToMove.x = 0.0f;
				m_DirectionToMove.z = 1.0f;
				if(CanMove())
				{
					DoMovement();
				}
			}
		}
	}

	private void UpdateMovement()
	{
		// Min trims the last frame so the step ends exactly one unit away: at speed 4 with frames
		// of 0.1 seconds, the moves are 0.4, 0.4 and 0.2.
		float movement = Mathf.Min(m_MoveSpeed * Time.deltaTime, m_DistRemainingToMove);
		transform.Translate(movement * m_DirectionToMove);
		m_DistRemainingToMove -= movement;

		if(m_DistRemainingToMove <= 0.0f && m_ItemToMove != null)
		{
			// The item was moved as a child of the player; restoring its parent leaves it in the
			// new cell.
			m_ItemToMove.parent = m_ItemOldParent;
		}
	}

	private bool CanMove()
	{
		// Check for edge of board
		Vector3 targetPosition = transform.position + m_DirectionToMove;

		float xDist = Mathf.Abs(targetPosition.x);
		if(xDist > GameManager.m_Instance.GetCurrentLevelBounds().x)
		{
			return false;
		}

		float yDist = Mathf.Abs(targetPosition.z);
		if(yDist > GameManager.m_Instance.GetCurrentLevelBounds().y)
		{
			return false;
		}

		// Check for an item to be moved
		RaycastHit rayHit;
		// Any hit within one unit is treated as an item; CanBeMoved refuses rocks, moves off the
		// board, and items with something directly behind them.
		if(Physics.Raycast(transform.position, m_DirectionToMove, out rayHit, 1.0f))
		{
			m_ItemToMove = rayHit.transform;
			if(m_ItemToMove.GetComponent<InteractiveItem>().CanBeMoved(m_DirectionToMove))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		// Cleared so that DoMovement does not reparent an item from an earlier check.
		m_ItemToMove = null;
		return true;
	}


	private void DoMovement()
	{
		m_DistRemainingToMove = 1.0f;

		if(m_ItemToMove != null)
		{
			m_ItemOldParent = m_ItemToMove.parent;
			// While it is a child of the player, the Translate calls in UpdateMovement move the
			// item along with the player.
			m_ItemToMove.parent = transform;
		}
	}

	private void ReturnToLevelSelect()
	{
		UIManager.m_Instance.EnterUIState(UIManager.UIState.LevelSelect);
	}
}
