// Stand-in for the Unity engine: Input, fed by the host one key press at a time, each held for one
// frame, with the game's input settings.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return,
		Space,
		Escape,
		R,
		LeftArrow,
		RightArrow,
		DownArrow,
		UpArrow
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();

		static readonly Dictionary<string, KeyCode> s_Buttons = new Dictionary<string, KeyCode>
		{
			["Jump"] = KeyCode.Space,
			["Cancel"] = KeyCode.Escape,
			["Restart"] = KeyCode.R
		};

		static readonly Dictionary<string, (KeyCode negative, KeyCode positive)> s_Axes = new Dictionary<string, (KeyCode, KeyCode)>
		{
			["Horizontal"] = (KeyCode.LeftArrow, KeyCode.RightArrow),
			["Vertical"] = (KeyCode.DownArrow, KeyCode.UpArrow)
		};

		/// <summary>
		/// The host's key press, seen during the next frame.
		/// </summary>
		public static void Press(KeyCode key) => s_Pressed.Add(key);

		internal static void Clear() => s_Pressed.Clear();

		public static bool anyKeyDown => s_Pressed.Count > 0;

		public static bool GetKeyDown(KeyCode key) => s_Pressed.Contains(key);

		public static bool GetButtonDown(string buttonName) => GetKeyDown(s_Buttons[buttonName]);

		public static float GetAxis(string axisName)
		{
			(KeyCode negative, KeyCode positive) axis = s_Axes[axisName];
			return (GetKeyDown(axis.positive) ? 1.0f : 0.0f) - (GetKeyDown(axis.negative) ? 1.0f : 0.0f);
		}
	}
}
