/*
 * Builds the game's scene in code: it creates GameObjects, adds components, wires their fields
 * together and gives each pool a prefab template. It then steps the engine at a fixed 60 frames a
 * second and prints the current state as text. Build has to run before Run or Screen, because
 * Screen reads objects that only Build creates. Screen shows one of three views, picked by which
 * panels are active: the main menu, the level select buttons, or the level with its waves,
 * tutorial, HUD text, player frame and a board of tiles.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene that the Unity editor held, runs frames on the engine
/// stand-in and shows the screen as text. No game rule is written here.
/// </summary>
public static class Host
{
	/// <summary>
	/// The fixed step of about 0.0167 seconds, which each frame passes to the engine as
	/// Time.deltaTime.
	/// </summary>
	public const float FrameTime = 1.0f / 60.0f;

	public static void Build()
	{
		// This clears every component, pending Invoke, overlap, the clock, input and the quit
		// flag, so a second Build starts empty instead of updating beside the old scene.
		Engine.Reset();

		// Creation order is update order, so the UI comes first.
		Transform ui = Make("UIManager", null).transform;
		UIManager uiManager = ui.gameObject.AddComponent<UIManager>();

		GameObject mainMenu = Make("MainMenu", ui);
		UIImageAnimation menuAnim = mainMenu.AddComponent<UIImageAnimation>();
		menuAnim.m_Renderer = mainMenu.AddComponent<Image>();
		menuAnim.m_Materials = Materials("menu", 4);
		menuAnim.m_FPS = 8.0f;
		uiManager.m_MainMenuTransform = mainMenu.transform;

		GameObject levelSelect = Make("LevelSelect", ui);
		LevelSelectButtonSpawner spawner = levelSelect.AddComponent<LevelSelectButtonSpawner>();
		spawner.m_StartLocation = new Vector3(-150.0f, 50.0f, 0.0f);
		spawner.m_Spacing = new Vector3(100.0f, -100.0f, 0.0f);
		spawner.m_NumColumns = 4;
		spawner.m_LevelSelectPool = Pool(levelSelect, LevelButton(), 10);
		uiManager.m_LevelSelectTransform = levelSelect.transform;
		uiManager.m_LevelSelectButtonSpawner = spawner;

		Transform hud = Make("HUD", ui).transform;
		HUDText hudText = Make("HUDText", hud).AddComponent<HUDText>();
		hudText.m_Text = hudText.gameObject.AddComponent<Text>();
		// These are four arrow images, WaveArrow0 to WaveArrow3, all given to GameManager; Screen
		// lists only the ones that are active.
		Image[] arrows = Enumerable.Range(0, 4).Select(i => Make("WaveArrow" + i, hud).AddComponent<Image>()).ToArray();
		GameObject rockTutorial = Make("TutorialRock", hud);
		GameObject bushTutorial = Make("TutorialBush", hud);
		GameObject logTutorial = Make("TutorialLog", hud);
		uiManager.m_HUDTransform = hud;

		uiManager.m_BlackFade = Make("BlackFade", ui).AddComponent<Image>();
		uiManager.m_BlackFade.color = Color.black;

		GameObject manager = Make("GameManager", null);
		GameManager game = manager.AddComponent<GameManager>();
		game.m_MainCamera = Make("MainCamera", manager.transform).AddComponent<Camera>();
		game.m_WaveArrowSprites = arrows;
		game.m_TutorialObjRock = rockTutorial;
		game.m_TutorialObjBush = bushTutorial;
		game.m_TutorialObjLog = logTutorial;
		game.m_DeathSound = Make("Death", manager.transform).AddComponent<AudioSource>();
		game.m_WinSound = Make("Win", manager.transform).AddComponent<AudioSource>();
		game.m_WaveSpawner = manager.AddComponent<WaveSpawner>();
		game.m_WaveSpawner.m_TimeBetweenWaves = 2.5f;
		game.m_WaveSpawner.m_WaveCompleteSeconds = 3.5f;
		game.m_WaveSpawner.m_WaveCrashSounds = Enumerable.Range(1, 3).Select(i => Make("Crash" + i, manager.transform).AddComponent<AudioSource>()).ToArray();

		GameObject player = Make("Player", null);
		PlayerControls controls = player.AddComponent<PlayerControls>();
		controls.m_MoveSpeed = 4.0f;
		player.AddComponent<Collider>();
		Renderer playerRenderer = player.AddComponent<Renderer>();
		// The cower enter animation leads into the cower loop, and the cower exit leads back to
		// idle, through m_NextAnimation. Only death plays once.
		controls.m_IdleAnim = Animation(player, playerRenderer, "idle", false);
		controls.m_CowerEnterAnim = Animation(player, playerRenderer, "cowerEnter", false);
		controls.m_CowerLoopAnim = Animation(player, playerRenderer, "cowerLoop", false);
		controls.m_CowerExitAnim = Animation(player, playerRenderer, "cowerExit", false);
		controls.m_DeathAnim = Animation(player, playerRenderer, "death", true);
		controls.m_CowerEnterAnim.m_NextAnimation = controls.m_CowerLoopAnim;
		controls.m_CowerExitAnim.m_NextAnimation = controls.m_IdleAnim;
		game.m_PlayerControls = controls;

		// A single pool of 75 waves is shared by GameManager and WaveSpawner.
		game.m_WavePool = Pool(Make("WavePool", null), Wave(), 75);
		game.m_WaveSpawner.m_WavePool = game.m_WavePool;
		// Sand tiles are plain objects; the largest level is 7 x 7.
		game.m_SandPoolCorner = Pool(Make("SandCornerPool", null), Make("SandCorner", null, false), 4);
		// The counts fit a 7 x 7 level: 4 corners, 4 x 5 = 20 side tiles and 5 x 5 = 25 centre
		// tiles, 49 in all.
		game.m_SandPoolSide = Pool(Make("SandSidePool", null), Make("SandSide", null, false), 20);
		game.m_SandPoolCenter = Pool(Make("SandCenterPool", null), Make("SandCenter", null, false), 25);
		game.m_BushPool = Pool(Make("BushPool", null), Item("Bush", InteractiveItem.ItemType.Bush), 4);
		game.m_LogPool = Pool(Make("LogPool", null), Item("Log", InteractiveItem.ItemType.Log), 4);
		game.m_RockPool = Pool(Make("RockPool", null), Item("Rock", InteractiveItem.ItemType.Rock), 4);
	}

	/// <summary>
	/// Runs frames at 60 a second, until the game quits.
	/// </summary>
	public static void Run(float seconds)
	{
		// At 60 frames a second, 1.0 gives 60 frames and 2.5 gives 150. A time under half a frame
		// rounds to 0, so no frame runs.
		int frames = Mathf.RoundToInt(seconds / FrameTime);
		// The quit flag is checked before each frame, so running stops right after the frame in
		// which the game called Application.Quit.
		for (int i = 0; i < frames && !Application.quitRequested; i++)
		{
			Engine.RunFrame(FrameTime);
		}
	}

	public static string Screen()
	{
		UIManager ui = UIManager.m_Instance;
		// The main menu takes precedence, then level select; the level view shows only when
		// neither panel is active.
		if (ui.m_MainMenuTransform.gameObject.activeSelf)
		{
			return "Main menu\n";
		}

		if (ui.m_LevelSelectTransform.gameObject.activeSelf)
		{
			// Buttons are listed top row first and left to right within a row. A button shows its
			// one-digit sprite name when that image is enabled; otherwise it joins the two digit
			// sprite names, so "1" and "2" give 12.
			return "Level select:" + string.Concat(Object.FindObjectsOfType<LevelSelectButton>()
				.OrderBy(b => -b.transform.position.y).ThenBy(b => b.transform.position.x)
				.Select(b => " " + (b.m_OneDig.enabled ? b.m_OneDig.sprite.name : b.m_TwoDigFirst.sprite.name + b.m_TwoDigSecond.sprite.name))) + "\n";
		}

		GameManager game = GameManager.m_Instance;
		// m_LevelToSpawn is private, so it is read through reflection; a null level prints as an
		// empty name.
		Object level = (Object)typeof(GameManager).GetField("m_LevelToSpawn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
		StringBuilder screen = new StringBuilder($"Level {level?.name}, camera size {game.m_MainCamera.orthographicSize}\nwaves:");
		foreach (Image arrow in game.m_WaveArrowSprites.Where(a => a.gameObject.activeSelf))
		{
			// The z rotation in quarter turns picks the arrow's character: 0 gives >, 90 gives ^,
			// 180 gives < and 270 gives v, while 360 wraps back to > through % 4.
			screen.Append($" {">^<v"[Mathf.RoundToInt(arrow.rectTransform.localRotation.eulerAngles.z / 90.0f) % 4]} {ColourName(arrow.color)}");
		}

		// Only the first active tutorial, checked in the order rock, bush, log, is named; when
		// none is active, the name is empty.
		GameObject tutorial = new[] { game.m_TutorialObjRock, game.m_TutorialObjBush, game.m_TutorialObjLog }.FirstOrDefault(t => t.activeSelf);
		// The player line shows the name of the renderer's current material, such as idle2,
		// because the placeholder materials are named after their animation and frame.
		screen.Append($"\ntutorial: {tutorial?.name}\ntext: {HUDText.m_Instance.m_Text.text}\nplayer: {game.m_PlayerControls.GetComponent<Renderer>().material.name}\n");

		// One character a tile, highest z on top.
		Vector2 size = game.GetCurrentLevelSize();
		// The board has whole tiles centred on the origin. For a level 7 wide, halfX is 3, so x
		// from -3 to 3 maps to columns 0 to 6.
		int halfX = (int)size.x / 2;
		int halfY = (int)size.y / 2;
		char[][] board = Enumerable.Range(0, (int)size.y).Select(_ => new string('.', (int)size.x).ToCharArray()).ToArray();
		void Put(Vector3 position, char tile)
		{
			// Larger z is drawn higher on the board. In a level 7 high, z = 3 lands in row 0 and z
			// = -3 in row 6, and positions off the board are dropped.
			int row = halfY - Mathf.RoundToInt(position.z);
			int column = Mathf.RoundToInt(position.x) + halfX;
			if (row >= 0 && row < board.Length && column >= 0 && column < board[row].Length)
			{
				board[row][column] = tile;
			}
		}

		// A later Put overwrites an earlier one on the same tile, so an item hides a wave and the
		// player hides both.
		foreach (WaterWave wave in Object.FindObjectsOfType<WaterWave>())
		{
			Put(wave.transform.position, '~');
		}

		foreach (InteractiveItem item in Object.FindObjectsOfType<InteractiveItem>())
		{
			// The item type's enum value picks the character: 0 gives B, 1 gives L and 2 gives R.
			Put(item.transform.position, "BLR"[(int)item.m_Type]);
		}

		Put(game.m_PlayerControls.transform.position, 'P');
		foreach (char[] row in board)
		{
			screen.Append(row).Append('\n');
		}

		return screen.ToString();
	}

	static string ColourName(Color colour)
	{
		string[] names = { "white", "yellow", "green", "red", "black" };
		Color[] colours = { Color.white, Color.yellow, Color.green, Color.red, Color.black };
		// Colours are matched exactly against five named colours by field equality, alpha
		// included. Any other colour prints its r, g and b, so white at alpha 0.5 prints as (1, 1,
		// 1).
		int index = System.Array.IndexOf(colours, colour);
		return index < 0 ? $"({colour.r}, {colour.g}, {colour.b})" : names[index];
	}

	/// <summary>
	/// Setting the parent calls the engine's WakeUp, which does nothing until the first RunFrame.
	/// So during Build, Awake is put off and sees every field that Build sets.
	/// </summary>
	static GameObject Make(string name, Transform parent, bool active = true)
	{
		GameObject obj = new GameObject();
		obj.name = name;
		obj.transform.parent = parent;
		// The engine gives an inactive object no Awake, Start, Update or trigger, and
		// FindObjectsOfType skips it, so templates and hidden panels stay out of the game and off
		// the screen.
		obj.SetActive(active);
		return obj;
	}

	/// <summary>
	/// Blank placeholders, named after their animation and frame.
	/// </summary>
	static Material[] Materials(string animation, int count)
	{
		// The materials carry only a name; Materials("menu", 4) gives menu0 to menu3.
		return Enumerable.Range(0, count).Select(i => new Material { name = animation + i }).ToArray();
	}

	static SpriteAnimation Animation(GameObject obj, Renderer renderer, string name, bool playOnce)
	{
		SpriteAnimation anim = obj.AddComponent<SpriteAnimation>();
		anim.m_Renderer = renderer;
		anim.m_Materials = Materials(name, 4);
		anim.m_FPS = 12.0f;
		anim.m_PlayOnlyOnce = playOnce;
		return anim;
	}

	static ObjectPool Pool(GameObject obj, GameObject prefab, int count)
	{
		ObjectPool pool = obj.AddComponent<ObjectPool>();
		pool.m_ObjectPrefabList = new[] { new ObjectPool.PooledPrefab { m_ObjectPrefab = prefab, m_NumObjects = count } };
		return pool;
	}

	// Prefab templates are kept inactive.
	static GameObject LevelButton()
	{
		GameObject obj = Make("LevelButton", null, false);
		LevelSelectButton button = obj.AddComponent<LevelSelectButton>();
		// The sprites are named 0 to 9, so each sprite's name is its digit, and Screen prints it
		// directly.
		button.m_NumberSprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
		button.m_OneDig = Make("OneDig", obj.transform).AddComponent<Image>();
		button.m_TwoDigFirst = Make("TwoDigFirst", obj.transform).AddComponent<Image>();
		button.m_TwoDigSecond = Make("TwoDigSecond", obj.transform).AddComponent<Image>();
		return obj;
	}

	static GameObject Wave()
	{
		GameObject obj = Make("Wave", null, false);
		WaterWave wave = obj.AddComponent<WaterWave>();
		wave.m_WaveSpeed = 6.0f;
		wave.m_LifetimeSeconds = 5.0f;
		obj.AddComponent<Collider>();
		wave.m_RotateAnchor = Make("RotateAnchor", obj.transform).transform;
		GameObject moving = Make("WaveAnim", wave.m_RotateAnchor);
		GameObject dying = Make("WaveDeathAnim", wave.m_RotateAnchor);
		wave.m_WaveAnimation = Animation(moving, moving.AddComponent<Renderer>(), "wave", false);
		wave.m_WaveDeathAnimation = Animation(dying, dying.AddComponent<Renderer>(), "waveDeath", true);
		return obj;
	}

	static GameObject Item(string name, InteractiveItem.ItemType type)
	{
		GameObject obj = Make(name, null, false);
		InteractiveItem item = obj.AddComponent<InteractiveItem>();
		item.m_Type = type;
		obj.AddComponent<Collider>();
		item.m_PlaneObj = Make("Plane", obj.transform);
		// The death animation's object starts inactive, unlike the Plane beside it.
		GameObject death = Make(name + "DeathAnim", obj.transform, false);
		item.m_DeathAnim = Animation(death, death.AddComponent<Renderer>(), name.ToLowerInvariant() + "Death", true);
		return obj;
	}
}
