// Stand-in for UnityEngine.Input and UnityEngine.Touch: input state that the host and tests set (SetKey, SetMouseButton, ...), read through Unity's API.
// Buttons and axes map to keys through ProjectSettings/InputManager.txt beside the build output, one per line:
// "Name: positiveKey1 positiveKey2 | negativeKey1 negativeKey2" with KeyCode names.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Only position is carried. Unity's Touch also has fingerId, phase, deltaPosition and more.
	/// </summary>
	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		class VirtualInput
		{
			public KeyCode[] positive;
			public KeyCode[] negative;
		}

		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_PressedSinceFrame = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_ReleasedSinceFrame = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_AxisOverrides = new Dictionary<string, float>();
		static readonly List<Touch> s_Touches = new List<Touch>();
		static Dictionary<string, VirtualInput> s_VirtualInputs;
		static Vector3 s_MousePosition;
		static string s_PendingInputString = string.Empty;
		static string s_InputString = string.Empty;
		static bool s_SimulateMouseWithTouches = true;

		// ---- Stand-in hooks: the host and tests set the input state with these. ----

		public static void SetMousePosition(Vector3 position)
		{
			s_MousePosition = position;
		}

		public static void SetMouseButton(int button, bool held)
		{
			SetKey(KeyCode.Mouse0 + button, held);
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held && s_Held.Add(key))
			{
				s_PressedSinceFrame.Add(key);
			}
			else if (!held && s_Held.Remove(key))
			{
				s_ReleasedSinceFrame.Add(key);
			}
		}

		// An axis set here reads this value instead of its keys until it is set again or ResetAll.
		public static void SetAxis(string name, float value)
		{
			s_AxisOverrides[name] = value;
		}

		// The characters typed before the next frame; inputString shows them for that one frame.
		public static void SetInputString(string typed)
		{
			s_PendingInputString = typed;
		}

		public static void SetTouches(params Touch[] touches)
		{
			s_Touches.Clear();
			s_Touches.AddRange(touches);
		}

		public static void ResetAll()
		{
			s_Held.Clear();
			s_PressedSinceFrame.Clear();
			s_ReleasedSinceFrame.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_AxisOverrides.Clear();
			s_Touches.Clear();
			s_MousePosition = Vector3.zero;
			s_PendingInputString = string.Empty;
			s_InputString = string.Empty;
		}

		// Called by the frame loop at the start of every frame: what was pressed or released since the
		// previous call reads as Down or Up for this frame.
		public static void BeginFrame()
		{
			s_Down.Clear();
			s_Down.UnionWith(s_PressedSinceFrame);
			s_PressedSinceFrame.Clear();
			s_Up.Clear();
			s_Up.UnionWith(s_ReleasedSinceFrame);
			s_ReleasedSinceFrame.Clear();
			s_InputString = s_PendingInputString;
			s_PendingInputString = string.Empty;
		}

		// ---- Unity's API ----

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static string inputString { get { return s_InputString; } }

		public static bool anyKey { get { return s_Held.Count > 0; } }

		public static bool anyKeyDown { get { return s_Down.Count > 0; } }

		public static bool simulateMouseWithTouches
		{
			get { return s_SimulateMouseWithTouches; }
			// The setting is only stored. Touches given to SetTouches never move mousePosition or
			// press Mouse0 in this stub, whereas Unity lets touches drive the mouse when this is
			// true.
			set { s_SimulateMouseWithTouches = value; }
		}

		public static int touchCount { get { return s_Touches.Count; } }

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static bool GetButton(string buttonName)
		{
			return AnyIn(s_Held, Virtual(buttonName));
		}

		public static bool GetButtonDown(string buttonName)
		{
			return AnyIn(s_Down, Virtual(buttonName));
		}

		public static bool GetButtonUp(string buttonName)
		{
			return AnyIn(s_Up, Virtual(buttonName));
		}

		// -1, 0 or 1 from the axis's keys, or the value given to SetAxis.
		public static float GetAxis(string axisName)
		{
			// The value jumps straight to -1, 0 or 1 with no sensitivity or gravity smoothing,
			// unlike Unity's GetAxis for key axes. Here only held keys or SetAxis feed an axis,
			// never mouse movement or joysticks.
			VirtualInput input = Virtual(axisName);
			float value;
			if (s_AxisOverrides.TryGetValue(axisName, out value))
			{
				return value;
			}
			value = 0f;
			foreach (KeyCode k in input.positive)
			{
				if (s_Held.Contains(k))
				{
					value += 1f;
					break;
				}
			}
			foreach (KeyCode k in input.negative)
			{
				if (s_Held.Contains(k))
				{
					value -= 1f;
					break;
				}
			}
			return value;
		}

		static bool AnyIn(HashSet<KeyCode> keys, VirtualInput input)
		{
			foreach (KeyCode k in input.positive)
			{
				if (keys.Contains(k)) return true;
			}
			foreach (KeyCode k in input.negative)
			{
				if (keys.Contains(k)) return true;
			}
			return false;
		}

		static VirtualInput Virtual(string name)
		{
			if (s_VirtualInputs == null)
			{
				s_VirtualInputs = LoadInputManager();
			}
			VirtualInput input;
			if (!s_VirtualInputs.TryGetValue(name, out input))
			{
				throw new ArgumentException("Input Button " + name + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
			}
			return input;
		}

		static Dictionary<string, VirtualInput> LoadInputManager()
		{
			Dictionary<string, VirtualInput> inputs = new Dictionary<string, VirtualInput>();
			string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputManager.txt");
			foreach (string line in File.ReadAllLines(path))
			{
				int colon = line.IndexOf(':');
				if (colon < 0)
				{
					continue;
				}
				string name = line.Substring(0, colon).Trim();
				string[] sides = line.Substring(colon + 1).Split('|');
				VirtualInput input = new VirtualInput();
				input.positive = ParseKeys(sides[0]);
				input.negative = sides.Length > 1 ? ParseKeys(sides[1]) : new KeyCode[0];
				inputs[name] = input;
			}
			return inputs;
		}

		static KeyCode[] ParseKeys(string keys)
		{
			string[] names = keys.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			KeyCode[] codes = new KeyCode[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				codes[i] = (KeyCode)Enum.Parse(typeof(KeyCode), names[i]);
			}
			return codes;
		}

		// Unity's key names: "a", "1", "[1]", "up", "left shift", "right ctrl", "enter", "mouse 0", ...
		static KeyCode KeyFromName(string name)
		{
			string n = name.ToLowerInvariant();
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
			{
				return KeyCode.Alpha0 + (n[0] - '0');
			}
			if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9')
			{
				return KeyCode.Keypad0 + (n[1] - '0');
			}
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left cmd": return KeyCode.LeftCommand;
				case "right cmd": return KeyCode.RightCommand;
				case "enter": return KeyCode.KeypadEnter;
			}
			KeyCode key;
			if (Enum.TryParse(n.Replace(" ", string.Empty), true, out key))
			{
				return key;
			}
			// Unity also accepts keypad names such as "[+]" and "[equals]", which throw here
			// because they match no KeyCode once spaces are removed.
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
