using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The start: one command a line on standard input, then a second of frames (or S seconds for
// `wait S`) and the screen. It ends at the end of input or when the game quits.
Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
{
	["left"] = KeyCode.LeftArrow,
	["right"] = KeyCode.RightArrow,
	["up"] = KeyCode.UpArrow,
	["down"] = KeyCode.DownArrow,
	["space"] = KeyCode.Space,
	["esc"] = KeyCode.Escape,
	["r"] = KeyCode.R,
	["enter"] = KeyCode.Return
};

Host.Build();
Host.Run(1.0f);
Console.Write(Host.Screen());

string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
	string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
	float seconds = 1.0f;
	if (words.Length == 1 && keys.TryGetValue(words[0], out KeyCode key))
	{
		Input.Press(key);
	}
	else if (words.Length == 2 && words[0] == "click")
	{
		if (!Click(words[1]))
		{
			Console.WriteLine($"no button {words[1]} on the screen");
			continue;
		}
	}
	else if (!(words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
	{
		Console.WriteLine($"unknown command: {line}");
		continue;
	}

	Host.Run(seconds);
	if (!Application.quitRequested)
	{
		Console.Write(Host.Screen());
	}
}

// A click on a button that the screen shows: the main menu's start, or a level's number.
static bool Click(string button)
{
	if (button == "start")
	{
		bool shown = UIManager.m_Instance.m_MainMenuTransform.gameObject.activeSelf;
		if (shown)
		{
			UIManager.m_Instance.OnMainMenuStart();
		}

		return shown;
	}

	LevelSelectButton level = int.TryParse(button, out int number)
		? UnityEngine.Object.FindObjectsOfType<LevelSelectButton>().FirstOrDefault(b => b.name == number.ToString("000"))
		: null;
	level?.OnClickAction();
	return level != null;
}
