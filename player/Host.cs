/*
 * Drives the player from typed text commands. Boot resets the engine, registers the menu and game
 * scenes, starts a lobby server on the loopback address and loads "UIMain", then runs five frames.
 * Do splits a command line into words and passes them to Run. While the command runs, Do catches
 * log messages that mention an exception or a missing receiver and adds them to the answer. Most
 * commands find objects by slash paths from the scene roots and then step frames at 30 per second,
 * so the scripts react before the answer returns. Touch input is set one phase per frame and
 * cleared afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

// The host's part (what Unity does): boots the scenes, runs frames and carries out typed commands.
public static class Host
{
	/// <summary>
	/// One frame in seconds; `wait` uses the same 30 frames per second, so `wait 0.5` runs 15
	/// frames.
	/// </summary>
	public const float FrameTime = 1f / 30f;
	// The lobby server of this run (tests can give it players and ranks, or stop it).
	public static uLink.LobbyServer Server { get; private set; }

	// `editor`: the game scene comes with ClGame.isEditorMode (and its block editing) on, as set in the inspector.
	public static void Boot(string dataDir = null, string serverVersion = null, bool editor = false)
	{
		Engine.Reset();
		// A new boot is a new run: the game's tables (and the animation events they mark as added) start over.
		ClGlobal.initGameData = false;
		// Set before any game scene is built, because BuildLastHit copies it into ClGame's
		// isEditorMode and editorEditBlock.
		GameScenes.EditorMode = editor;
		// With no dataDir every run uses the same folder under the system temp path;
		// CreateDirectory does nothing when the folder already exists.
		Application.persistentDataPath = dataDir ?? Path.Combine(Path.GetTempPath(), "lasthit-player");
		Directory.CreateDirectory(Application.persistentDataPath);
		// Both registrations must come before LoadLevel, since "UIMain" is registered by
		// MenuScene.Register.
		MenuScene.Register();
		GameScenes.Register();
		// The server's version defaults to the client's own, so the two match unless a test passes
		// another.
		Server = new uLink.LobbyServer("127.0.0.1", 9201, serverVersion ?? PlayerData.ClientVersion);
		Server.Start();
		Application.LoadLevel("UIMain");
		Step(5);
	}

	public static void Step(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step(FrameTime);
			// Stops early after a quit, so a long `wait` does not keep stepping a closed
			// application.
			if (Engine.quitRequested)
			{
				break;
			}
		}
	}

	public static string Do(string line)
	{
		List<string> a = Split(line);
		// A blank line gets an empty answer and runs no frames.
		if (a.Count == 0)
		{
			return string.Empty;
		}
		// Script exceptions and messages nobody received while the command ran are told after its answer.
		Action<string> log = Engine.onLog;
		StringBuilder errors = new StringBuilder();
		// The previous handler is still called, so other listeners see every message. Only the
		// first line of a matching message is added, so a stack trace shrinks to its header line.
		Engine.onLog = m =>
		{
			if (log != null)
			{
				log(m);
			}
			if (m.Contains("Exception") || m.Contains("has no receiver"))
			{
				errors.Append("\nerror: ").Append(m.Split('\n')[0]);
			}
		};
		try
		{
			// The answer comes first and each caught message follows it, for example "ok" then
			// "\nerror: " and that message's first line.
			return Run(a[0], a.GetRange(1, a.Count - 1)) + errors;
		}
		catch (Exception e)
		{
			// Errors from the command itself, such as a missing path or a bad number, become one
			// "error:" answer that is still followed by the logged errors.
			return "error: " + e.GetType().Name + ": " + e.Message + errors;
		}
		finally
		{
			// Restores the caller's handler even when Run throws.
			Engine.onLog = log;
		}
	}

	static string Run(string cmd, List<string> a)
	{
		GameObject go;
		// All arguments joined again with single spaces, so `click` and `show` accept a path with
		// spaces even when it is not quoted.
		string rest = string.Join(" ", a);
		switch (cmd)
		{
		case "wait":
			// Seconds times 30, rounded, and at least one frame: `wait 0` runs 1 frame and `wait
			// 0.1` runs 3.
			Step(Math.Max(1, (int)Math.Round(Num(a, 0) * 30)));
			return "ok";
		case "send":
			go = Need(a, 0);
			// Third word: if absent, no argument; if it starts with "@", the object at the path
			// after the "@"; otherwise the word itself as a string.
			object arg = a.Count < 3 ? null : a[2].StartsWith("@") ? (object)Need(a[2].Substring(1)) : a[2];
			if (arg == null)
			{
				go.SendMessage(a[1]);
			}
			else
			{
				go.SendMessage(a[1], arg);
			}
			Step(1);
			return "ok";
		case "click":
			go = Need(rest);
			// Hidden objects are refused, because a player could not click them.
			if (!go.activeInHierarchy)
			{
				return "error: not shown: " + rest;
			}
			go.SendMessage("OnClick");
			Step(1);
			return "ok";
		case "type":
			Need(a, 0).GetComponent<UIInput>().text = a.Count > 1 ? string.Join(" ", a.GetRange(1, a.Count - 1)) : string.Empty;
			Step(1);
			return "ok";
		case "tap":
			Tap(new Vector2(Num(a, 0), Num(a, 1)));
			return "ok";
		case "tapat":
			go = Need(rest);
			// Projects the object's world position through the camera that draws its layer. It
			// taps there and reports the screen point rounded to whole pixels.
			Camera cam = NGUITools.FindCameraForLayer(go.layer);
			if (cam == null)
			{
				return "error: no camera draws layer " + go.layer;
			}
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			Tap(new Vector2(p.x, p.y));
			return string.Format(CultureInfo.InvariantCulture, "ok at {0:0} {1:0}", p.x, p.y);
		case "drag":
			Drag(new Vector2(Num(a, 0), Num(a, 1)), new Vector2(Num(a, 2), Num(a, 3)));
			return "ok";
		case "wheel":
			// The scroll value lasts one frame and is then set back to 0, so it is not read again
			// on later frames.
			Input.SetAxis("Mouse ScrollWheel", Num(a, 0));
			Step(1);
			Input.SetAxis("Mouse ScrollWheel", 0f);
			return "ok";
		case "show":
			Step(1);
			return Show(a.Count > 0 ? Need(rest) : null);
		case "units":
			Step(1);
			return Units();
		case "shift":
			// Shift is held unless the first word is "up"; no frame is stepped.
			Input.SetKey(KeyCode.LeftShift, a.Count == 0 || a[0] != "up");
			return "ok";
		case "quit":
			Application.Quit();
			Step(1);
			return "bye";
		}
		return "error: unknown command " + cmd + " (wait send click type tap tapat drag wheel show units shift quit)";
	}

	// Words split at spaces; "double quotes" keep a path with spaces in one word.
	static List<string> Split(string line)
	{
		List<string> r = new List<string>();
		StringBuilder w = null;
		bool q = false;
		foreach (char c in line.Trim())
		{
			if (c == '"')
			{
				// A quote switches quoting and starts a word, so `""` gives an empty word. Quote
				// marks are dropped, and a space inside quotes stays in the word.
				q = !q;
				w = w ?? new StringBuilder();
			}
			else if (c == ' ' && !q)
			{
				// Several spaces in a row add no empty words, because w is null between words.
				if (w != null)
				{
					r.Add(w.ToString());
				}
				w = null;
			}
			else
			{
				(w = w ?? new StringBuilder()).Append(c);
			}
		}
		if (w != null)
		{
			r.Add(w.ToString());
		}
		return r;
	}

	static float Num(List<string> a, int i)
	{
		if (i >= a.Count)
		{
			throw new ArgumentException("missing number");
		}
		// Parsed with the invariant culture, so "0.5" works under any locale; text that is not a
		// number throws, and Do reports it.
		return float.Parse(a[i], CultureInfo.InvariantCulture);
	}

	static GameObject Need(List<string> a, int i)
	{
		if (i >= a.Count)
		{
			throw new ArgumentException("missing path");
		}
		return Need(a[i]);
	}

	// A path "Root/Child/..." from a scene root, shown or hidden.
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		foreach (GameObject root in Engine.Roots())
		{
			// Roots with the same name are tried in turn until one holds the whole path.
			if (root.name != parts[0])
			{
				continue;
			}
			Transform t = root.transform;
			for (int i = 1; i < parts.Length && t != null; i++)
			{
				t = t.FindChild(parts[i]);
			}
			if (t != null)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	static GameObject Need(string path)
	{
		GameObject go = Find(path);
		if (go == null)
		{
			throw new ArgumentException("no object " + path);
		}
		return go;
	}

	static void Touch(Vector2 pos, Vector2 delta, TouchPhase phase)
	{
		Touch t = new Touch();
		// One finger (id 0), and each phase gets its own frame.
		t.fingerId = 0;
		t.position = pos;
		t.deltaPosition = delta;
		t.phase = phase;
		Input.SetTouches(t);
		Step(1);
	}

	static void Tap(Vector2 p)
	{
		Touch(p, Vector2.zero, TouchPhase.Began);
		Touch(p, Vector2.zero, TouchPhase.Ended);
		// Cleared after Ended, so later frames see no touch.
		Input.SetTouches();
	}

	static void Drag(Vector2 from, Vector2 to)
	{
		// Six Moved steps of (to - from) / 6 each: from 0,0 to 60,0 moves through 10, 20 … 60 with
		// delta 10, which is eight frames in all.
		const int n = 6;
		Touch(from, Vector2.zero, TouchPhase.Began);
		Vector2 d = (to - from) / n;
		for (int i = 1; i <= n; i++)
		{
			Touch(from + d * i, d, TouchPhase.Moved);
		}
		Touch(to, Vector2.zero, TouchPhase.Ended);
		Input.SetTouches();
	}

	static string Show(GameObject from)
	{
		StringBuilder sb = new StringBuilder();
		// An object hidden anywhere up its chain gives the single line "path hidden".
		if (from != null && !from.activeInHierarchy)
		{
			return PathOf(from.transform) + " hidden";
		}
		if (from != null)
		{
			Show(from.transform, PathOf(from.transform), sb);
		}
		else
		{
			foreach (GameObject root in Engine.Roots())
			{
				Show(root.transform, root.name, sb);
			}
		}
		return sb.ToString().TrimEnd('\n');
	}

	static void Show(Transform t, string path, StringBuilder sb)
	{
		// An inactive object is skipped together with all its children.
		if (!t.gameObject.active)
		{
			return;
		}
		GameObject go = t.gameObject;
		UILabel label = go.GetComponent<UILabel>();
		UISprite sprite = go.GetComponent<UISprite>();
		UISlider slider = go.GetComponent<UISlider>();
		UIInput input = go.GetComponent<UIInput>();
		// An input hides its label; a label is called a button when its object has an OnClick.
		// Sprite and slider lines are added as well, so one object can give several lines.
		if (input != null)
		{
			sb.Append(path).Append(" input \"").Append(input.text).Append("\"\n");
		}
		else if (label != null)
		{
			sb.Append(path).Append(Clickable(go) ? " button \"" : " label \"").Append(label.text).Append('"').Append(Alpha(label)).Append('\n');
		}
		if (sprite != null)
		{
			sb.Append(path).Append(" sprite ").Append(sprite.spriteName).Append(Alpha(sprite)).Append('\n');
		}
		if (slider != null)
		{
			sb.Append(path).Append(" slider ").Append(slider.sliderValue.ToString("0.##", CultureInfo.InvariantCulture)).Append('\n');
		}
		for (int i = 0; i < t.GetChildCount(); i++)
		{
			Transform c = t.GetChild(i);
			Show(c, path + "/" + c.name, sb);
		}
	}

	// Has a behaviour with OnClick (a button, a store item...).
	static bool Clickable(GameObject go)
	{
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
		{
			// Looks for an instance OnClick, public or private, so ButtonMessage and SlotButton
			// both count.
			if (b.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
			{
				return true;
			}
		}
		return false;
	}

	static string Alpha(UIWidget w)
	{
		// Alpha is shown only below 1, for example " alpha 0.5".
		return w.alpha < 1f ? " alpha " + w.alpha.ToString("0.##", CultureInfo.InvariantCulture) : string.Empty;
	}

	static string PathOf(Transform t)
	{
		// Gives the same "Root/Child" form that Find accepts.
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static string Units()
	{
		ClGame game = ClGame.Instance();
		if (game == null)
		{
			return "no game in scene " + Application.loadedLevelName;
		}
		StringBuilder sb = new StringBuilder();
		foreach (var kv in game.dicUnits)
		{
			Charactor u = kv.Value;
			Vector3 p = u.transform.position;
			// One line per unit: ID, unit ID, team, HP/HPMax, state and position.
			sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} HP {3:0}/{4:0} {5} at {6:0.0} {7:0.0} {8:0.0}\n",
				u.ID, u.unitID, u.teamType, u.HP, u.HPMax, u.unitState, p.x, p.y, p.z);
		}
		// The hero summary line is added only when the unit under control is a ClChamp.
		ClChamp hero = game.currentControlUnit as ClChamp;
		if (hero != null)
		{
			sb.AppendFormat(CultureInfo.InvariantCulture, "hero {0} CS {1} gold {2:0} level {3} exp {4:0}\n", hero.ID, hero.cs, hero.gold, hero.lev, hero.exp);
		}
		return sb.Length == 0 ? "no units" : sb.ToString().TrimEnd('\n');
	}
}
