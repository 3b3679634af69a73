/*
 * Each test plays one job through the Scene helpers: Start rebuilds the scene and runs one frame,
 * and Press and Click feed input and then run frames. Assertions read the GameManager and
 * UIManager singletons between waits. Waits add up, so an assertion placed between two Run calls
 * pins when a change happens, and changing any duration shifts what later assertions see.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

/// <summary>
/// One test a job, played as a player would through the scene that example/ builds.
/// </summary>
public class JobTests
{
	[Fact]
	public void StartShowsTheMainMenuUnderTheFadeAndAnyKeyOpensLevelSelect()
	{
		Start();
		Assert.True(UI.m_MainMenuTransform.gameObject.activeSelf);
		Assert.False(UI.m_LevelSelectTransform.gameObject.activeSelf);
		Assert.False(UI.m_HUDTransform.gameObject.activeSelf);
		Assert.True(UI.m_BlackFade.enabled);
		Assert.Equal(1.0f, UI.m_BlackFade.color.a);
		// With the frame Start ran, the fade is still on after 0.7 s and must be off by 0.8 s,
		// which brackets when the opening fade ends.
		Run(0.7f);
		Assert.True(UI.m_BlackFade.enabled);
		Run(0.1f);
		Assert.False(UI.m_BlackFade.enabled);

		Press(KeyCode.Return);
		Assert.True(UI.m_LevelSelectTransform.gameObject.activeSelf);

		// A fresh Start tries Escape on the main menu itself, where it asks to quit and leaves the
		// menu showing.
		Start();
		Press(KeyCode.Escape);
		Assert.True(Application.quitRequested);
		Assert.True(UI.m_MainMenuTransform.gameObject.activeSelf);
	}

	[Fact]
	public void LevelSelectShowsOneButtonPerLevelAndCancelReturnsToTheMainMenu()
	{
		Start();
		Press(KeyCode.Return);
		LevelSelectButton[] buttons = Object.FindObjectsOfType<LevelSelectButton>().OrderBy(b => b.name).ToArray();
		Assert.Equal(new[] { "001", "002", "003" }, buttons.Select(b => b.name));
		Assert.Equal(new[] { "1", "2", "3" }, buttons.Select(b => b.m_OneDig.enabled ? b.m_OneDig.sprite.name : null));

		Press(KeyCode.Escape);
		Assert.True(UI.m_MainMenuTransform.gameObject.activeSelf);
		Assert.False(Application.quitRequested);
	}

	[Fact]
	public void ClickingALevelBuildsItsBoardAndShowsTheHUDHalfASecondLater()
	{
		Start();
		Press(KeyCode.Return);
		// Running 0.4 s and then 0.2 s more brackets the HUD appearing between 0.4 and 0.6 s after
		// the click.
		Click("002", 0.4f);
		Assert.False(UI.m_HUDTransform.gameObject.activeSelf);
		Run(0.2f);
		Assert.True(UI.m_HUDTransform.gameObject.activeSelf);

		// A 5-by-5 board takes 4 corner tiles, 3 side tiles on each of 4 edges and a 3-by-3
		// centre, 25 in all.
		Assert.Equal(new[] { 4, 12, 9 }, new[] { Game.m_SandPoolCorner, Game.m_SandPoolSide, Game.m_SandPoolCenter }.Select(p => p.GetNumActiveObjects()));
		Assert.Equal(new[] { (-2, 1), (-1, 0), (0, 1) }, Object.FindObjectsOfType<InteractiveItem>().Where(i => i.m_Type == InteractiveItem.ItemType.Bush).Select(Tile).OrderBy(t => t));
		Assert.Equal((-2, -2), Tile(Player));
		Assert.Equal(3.75f, Game.m_MainCamera.orthographicSize);

		Image[] arrows = Game.m_WaveArrowSprites;
		// Two of the four arrows are shown for this level, turned 0 and 270 degrees about z, and
		// they stay white until the player locks in.
		Assert.Equal(new[] { true, true, false, false }, arrows.Select(a => a.gameObject.activeSelf));
		Assert.Equal(new[] { 0.0f, 270.0f }, arrows.Take(2).Select(a => a.rectTransform.localRotation.eulerAngles.z));
		Assert.All(arrows.Take(2), a => Assert.Equal(Color.white, a.color));
		Assert.Equal(new[] { false, true, false }, new[] { Game.m_TutorialObjRock, Game.m_TutorialObjBush, Game.m_TutorialObjLog }.Select(t => t.activeSelf));

		Press(KeyCode.Escape);
		Click("003");
		Assert.Equal(5.0f, Game.m_MainCamera.orthographicSize);
	}

	[Fact]
	public void EachKeyMovesOneTileUntilTheEdgeOrARockAndPushesABush()
	{
		// Level 001 starts the player at (0, 1), so one Down reaches the bottom edge and a second
		// is refused; a third Up likewise stops at (0, 2).
		Play("001");
		Press(KeyCode.DownArrow);
		Assert.Equal((0, 0), Tile(Player));
		Press(KeyCode.DownArrow);
		Assert.Equal((0, 0), Tile(Player));
		Press(KeyCode.UpArrow);
		Press(KeyCode.UpArrow);
		Assert.Equal((0, 2), Tile(Player));
		Press(KeyCode.UpArrow);
		Assert.Equal((0, 2), Tile(Player));

		// From (-2, -2), Up and Right reach (-1, -1); the last Up pushes the bush at (-1, 0) on to
		// (-1, 1), and the player takes its tile.
		Play("002");
		Press(KeyCode.UpArrow);
		Press(KeyCode.RightArrow);
		Press(KeyCode.UpArrow);
		Assert.Equal((-1, 0), Tile(Player));
		Assert.Equal(InteractiveItem.ItemType.Bush, At(-1, 1).m_Type);
	}

	[Fact]
	public void LockingInAndOutlastingTheWavesLoadsTheNextLevel()
	{
		Play("001");
		Press(KeyCode.Space, Host.FrameTime);
		Assert.Equal("cowerEnter0", Material(Player));
		Assert.Equal(Color.yellow, Game.m_WaveArrowSprites[0].color);

		Assert.Contains("sound: Win", Run(4.6f));
		Assert.Equal(Color.green, Game.m_WaveArrowSprites[0].color);
		// About 3 s after the win the board is cleared and the next level, 002, is built, with 3
		// bushes and its start tile (-2, -2).
		Run(2.8f);
		Assert.Equal(0, Game.m_BushPool.GetNumActiveObjects());
		Run(0.2f);
		Assert.Equal(3, Game.m_BushPool.GetNumActiveObjects());
		Assert.Equal((-2, -2), Tile(Player));

		Play("003");
		Press(KeyCode.Space, 10.5f);
		Assert.True(UI.m_MainMenuTransform.gameObject.activeSelf);
	}

	[Fact]
	public void BushesStopAWaveAndFallApartWhileLogsAreWashedAlong()
	{
		// Right, Right, Up, Up take the player from (-2, -2) to (0, 0), south of the bush at (0,
		// 1), which outlasts the other two and is gone by the end of the waves.
		Play("002");
		Press(KeyCode.RightArrow);
		Press(KeyCode.RightArrow);
		Press(KeyCode.UpArrow);
		Press(KeyCode.UpArrow);
		InteractiveItem[] bushes = { At(-1, 0), At(-2, 1) };
		InteractiveItem shelter = At(0, 1);
		Press(KeyCode.Space, 2.9f);
		Assert.All(bushes, b => Assert.False(b.m_PlaneObj.activeSelf));
		Assert.All(bushes, b => Assert.True(b.m_DeathAnim.gameObject.activeSelf));
		Run(0.5f);
		Assert.All(bushes, b => Assert.False(b.gameObject.activeSelf));
		Assert.True(shelter.m_PlaneObj.activeSelf);
		Assert.Contains((-2, 0), Object.FindObjectsOfType<WaterWave>().Select(Tile));
		string log = Run(4.0f);
		Assert.False(shelter.gameObject.activeSelf);
		Assert.False(Game.IsPlayerDead());
		Assert.Contains("sound: Win", log);
		Assert.DoesNotContain("sound: Death", log);

		Play("003");
		// The log at (2, 0) is washed west to (1, 0) and then south to (1, -1); the one at (-1,
		// -3) moves west to (-2, -3) and is then inactive.
		InteractiveItem first = At(2, 0);
		InteractiveItem second = At(-1, -3);
		Press(KeyCode.Space, 3.5f);
		Assert.Equal((1, 0), Tile(first));
		Assert.Equal((-2, -3), Tile(second));
		Run(3.0f);
		Assert.Equal((1, -1), Tile(first));
		Assert.False(second.gameObject.activeSelf);
		Assert.False(Game.IsPlayerDead());
	}

	[Fact]
	public void AWaveOrAWashedLogKillsThePlayerAndTheLevelIsRebuilt()
	{
		Play("002");
		Assert.Contains("sound: Death", Press(KeyCode.Space, 2.6f));
		Assert.True(Game.IsPlayerDead());
		Assert.Equal(Color.red, Game.m_WaveArrowSprites[0].color);
		Text text = HUDText.m_Instance.m_Text;
		Assert.Equal("You lose!", text.text);
		Vector3[] waves = Object.FindObjectsOfType<WaterWave>().Select(w => w.transform.position).ToArray();

		// For 1.8 s the waves hold still and the text stays opaque; 0.3 s later the text is
		// fading, and 0.5 s after that the level is rebuilt with no waves.
		Run(1.8f);
		Assert.Equal(1.0f, text.color.a);
		Assert.Equal(waves, Object.FindObjectsOfType<WaterWave>().Select(w => w.transform.position));
		Run(0.3f);
		Assert.InRange(text.color.a, 0.1f, 0.9f);
		Run(0.5f);
		Assert.False(Game.IsPlayerDead());
		Assert.Equal((-2, -2), Tile(Player));
		Assert.Empty(Object.FindObjectsOfType<WaterWave>());

		// A log washed onto the player kills them too.
		Play("003");
		// One step Right puts the player on (1, 0), the tile the log from (2, 0) is washed onto.
		Press(KeyCode.RightArrow);
		Assert.Contains("sound: Death", Press(KeyCode.Space, 3.0f));
		Assert.Equal(Color.red, Game.m_WaveArrowSprites[0].color);
		Assert.Equal("You lose!", HUDText.m_Instance.m_Text.text);
		Run(2.6f);
		Assert.False(Game.IsPlayerDead());
		Assert.Equal((0, 0), Tile(Player));
	}

	[Fact]
	public void RestartRebuildsTheLevelAndEscapeLeavesForLevelSelect()
	{
		Play("001");
		Press(KeyCode.DownArrow);
		// Restart takes effect between 0.4 and 0.6 s: the player is still on (0, 0), then back on
		// the start tile (0, 1).
		Press(KeyCode.R, 0.4f);
		Assert.Equal((0, 0), Tile(Player));
		Run(0.2f);
		Assert.Equal((0, 1), Tile(Player));

		Press(KeyCode.Escape, 0.4f);
		Assert.True(UI.m_HUDTransform.gameObject.activeSelf);
		Run(0.2f);
		Assert.True(UI.m_LevelSelectTransform.gameObject.activeSelf);
	}

	[Fact]
	public void AnimationsHandOffStopOnTheirLastFrameOrLoop()
	{
		Play("002");
		// By 0.45 s the entry animation has handed over to the loop, and one second after death
		// the player shows death3.
		Press(KeyCode.Space, 0.45f);
		Assert.Equal("cowerLoop0", Material(Player));
		Run(2.15f);
		Assert.True(Game.IsPlayerDead());
		Run(1.0f);
		Assert.Equal("death3", Material(Player));

		Start();
		Image menu = UI.m_MainMenuTransform.GetComponent<Image>();
		List<string> shown = new List<string> { menu.material.name };
		// Only changes of material are recorded, so frame lengths do not matter; the wrap from
		// menu3 to menu0 shows the menu animation loops.
		for (int i = 0; i < 60; i++)
		{
			Run(Host.FrameTime);
			if (shown.Last() != menu.material.name)
			{
				shown.Add(menu.material.name);
			}
		}

		Assert.Equal(new[] { "menu1", "menu2", "menu3", "menu0", "menu1" }, shown.Take(5));
	}
}
