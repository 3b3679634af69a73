/*
 * Checks edge cases the job tests depend on, mostly by calling game methods or moving items
 * directly instead of through input.
 */
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>
/// The rules that the jobs rest on, where a fault could hide.
/// </summary>
public class RuleTests
{
	[Fact]
	public void LevelButtonsShowTwoDigitsAndNumbersBelowOneAsOne()
	{
		Start();
		Press(KeyCode.Return);
		LevelSelectButton button = Object.FindObjectsOfType<LevelSelectButton>()[0];
		button.SetLevelNum(12);
		Assert.False(button.m_OneDig.enabled);
		Assert.Equal("12", button.m_TwoDigFirst.sprite.name + button.m_TwoDigSecond.sprite.name);
		Assert.True(button.m_TwoDigFirst.enabled && button.m_TwoDigSecond.enabled);

		// A number below one is shown as one, so 0 displays the single digit 1.
		button.SetLevelNum(0);
		Assert.True(button.m_OneDig.enabled);
		Assert.Equal("1", button.m_OneDig.sprite.name);
		Assert.False(button.m_TwoDigFirst.enabled || button.m_TwoDigSecond.enabled);
	}

	[Fact]
	public void LoadingAMissingLevelFailsAndKeepsTheCurrentOne()
	{
		Play("002");
		// The failed load returns false and leaves level 002 intact, with board size 5 and 3
		// bushes, and Right still moves the player from (-2, -2).
		Assert.False(Game.LoadLevel("999"));
		Assert.Equal(5.0f, Game.GetCurrentLevelSize().x);
		Assert.Equal(3, Game.m_BushPool.GetNumActiveObjects());
		Press(KeyCode.RightArrow);
		Assert.Equal((-1, -2), Tile(Player));
	}

	[Fact]
	public void NoPushOffTheEdgeOrIntoAnotherItem()
	{
		Play("002");
		// From (-2, -2) these moves push one bush to the top edge at (-2, 2), then try to push
		// (-1, 1) into the bush at (0, 1), which is refused.
		foreach (KeyCode key in new[] { KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.RightArrow })
		{
			Press(key, 0.3f);
		}

		Assert.Equal((-2, 1), Tile(Player));
		Assert.NotNull(At(-1, 1));
		Assert.NotNull(At(0, 1));

		// The bush pushed to (-1, 2) is on the top edge, so the last Up is refused.
		foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.UpArrow })
		{
			Press(key, 0.3f);
		}

		Assert.Equal((-1, 1), Tile(Player));
		Assert.NotNull(At(-1, 2));
	}

	[Fact]
	public void AWashedLogPushesTheItemAheadButNotARockOrABlockedItem()
	{
		Play("003");
		InteractiveItem log = At(2, 0);
		InteractiveItem other = At(-1, -3);
		// Tile reads x and z, so this puts the item on tile (2, -1), in the log's path.
		other.transform.position = new Vector3(2.0f, 1.0f, -1.0f);
		log.DoLogMove(new Vector3(0.0f, 0.0f, -1.0f));
		Run(0.5f);
		Assert.Equal((2, -1), Tile(log));
		Assert.Equal((2, -2), Tile(other));

		// The item from (0, 2) now blocks (1, -1), so the westward move is refused.
		At(0, 2).transform.position = new Vector3(1.0f, 1.0f, -1.0f);
		log.DoLogMove(new Vector3(-1.0f, 0.0f, 0.0f));
		Run(0.5f);
		Assert.Equal((2, -1), Tile(log));

		// That item now sits behind the other one at (2, -3), so the other cannot be pushed and
		// the log stays.
		At(1, -1).transform.position = new Vector3(2.0f, 1.0f, -3.0f);
		log.DoLogMove(new Vector3(0.0f, 0.0f, -1.0f));
		Run(0.5f);
		Assert.Equal((2, -1), Tile(log));
		Assert.Equal((2, -2), Tile(other));
	}

	[Fact]
	public void TheFadeDarkensHoldsThenClears()
	{
		// Once the startup fade has ended, the new fade is partway at 0.125 s, full by 0.5 s,
		// partway again at 0.875 s and off by 1.075 s.
		Start();
		Run(1.0f);
		UI.DoBlackFade();
		Run(0.125f);
		Assert.InRange(UI.m_BlackFade.color.a, 0.3f, 0.7f);
		Run(0.375f);
		Assert.Equal(1.0f, UI.m_BlackFade.color.a);
		Run(0.375f);
		Assert.InRange(UI.m_BlackFade.color.a, 0.3f, 0.7f);
		Assert.True(UI.m_BlackFade.enabled);
		Run(0.2f);
		Assert.False(UI.m_BlackFade.enabled);
	}
}
