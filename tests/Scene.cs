using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One scene at a time: the engine stand-in is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scene as example/ builds it: keys, clicks and frames.
/// </summary>
static class Scene
{
	public static GameManager Game => GameManager.m_Instance;
	public static UIManager UI => UIManager.m_Instance;
	public static PlayerControls Player => GameManager.m_Instance.m_PlayerControls;

	public static void Start()
	{
		Host.Build();
		Host.Run(Host.FrameTime);
	}

	/// <summary>
	/// Runs the seconds of frames and returns what was logged meanwhile.
	/// </summary>
	public static string Run(float seconds)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Host.Run(seconds);
		}
		finally
		{
			Console.SetOut(console);
		}

		return log.ToString();
	}

	public static string Press(KeyCode key, float seconds = 1.0f)
	{
		Input.Press(key);
		return Run(seconds);
	}

	public static void Click(string level, float seconds = 1.0f)
	{
		UnityEngine.Object.FindObjectsOfType<LevelSelectButton>().Single(b => b.name == level).OnClickAction();
		Run(seconds);
	}

	/// <summary>
	/// From a new start to the HUD of the level.
	/// </summary>
	public static void Play(string level)
	{
		Start();
		Press(KeyCode.Return);
		Click(level);
	}

	public static (int x, int y) Tile(Component c)
	{
		return (Mathf.RoundToInt(c.transform.position.x), Mathf.RoundToInt(c.transform.position.z));
	}

	public static InteractiveItem At(int x, int y)
	{
		return UnityEngine.Object.FindObjectsOfType<InteractiveItem>().SingleOrDefault(i => Tile(i) == (x, y));
	}

	public static string Material(Component c)
	{
		return c.GetComponent<Renderer>().material.name;
	}
}
