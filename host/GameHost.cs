// Reads the player's commands, one a line, and runs the frame loop between them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class GameHost
{
	readonly Action<string> output;
	public bool Quit { get; private set; }

	public GameHost(string prefsFile, Action<string> output)
	{
		this.output = output;
		Engine.Reset();
		Engine.log = output;
		Engine.sceneBuilder = Build;
		PlayerPrefs.path = prefsFile;
	}

	public void Start(string scene) { Engine.Load(scene); }

	void Build(string scene)
	{
		output("scene " + scene);
		switch (scene)
		{
			case "MainMenu": MainMenuScene.Build(); break;
			case "Level1": case "Level2": case "Level3": LevelScene.Battle(scene); break;
			case "Duel1": case "Duel2": case "Duel3": LevelScene.Duel(); break;
			case "Tutorial": LevelScene.Tutorial(); break;
			default: output("(no builder for " + scene + " yet: an empty scene)"); break;
		}
	}

	public void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }
	public void Wait(float seconds) { Frames((int)Math.Round(seconds * 60)); }

	static Vector2 Center { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }
	static Touch Finger(int id, Vector2 at, TouchPhase phase) { return new Touch { fingerId = id, position = at, phase = phase }; }

	// One frame with these fingers down; the mouse follows finger 0, as Unity's does on a phone.
	void Touches(GameObject under, params Touch[] fingers)
	{
		Input.pointerTarget = under;
		Input.touches = fingers.ToList();
		if (fingers.Length > 0) Input.mousePosition = fingers[0].position;
		Input.SetMouseButton(0, fingers.Length > 0 && fingers[0].phase != TouchPhase.Ended);
		Frames(1);
	}

	// One finger: down on the named object (or on empty screen), through the offsets from the screen's
	// centre one frame each, then up; then a frame with no finger.
	void Stroke(string from, params Vector2[] path)
	{
		GameObject under = from == null ? null : Find(from);
		Touches(under, Finger(0, Center, TouchPhase.Began));
		Vector2 at = Center;
		foreach (Vector2 p in path) Touches(under, Finger(0, at = Center + p, TouchPhase.Moved));
		Touches(under, Finger(0, at, TouchPhase.Ended));
		Touches(null);
	}

	static Vector2[] Line(Vector2 from, Vector2 to, int frames)
	{
		return Enumerable.Range(1, frames).Select(i => from + (to - from) * (i / (float)frames)).ToArray();
	}
	static Vector2[] Hold(Vector2 at, int frames) { return Enumerable.Repeat(at, frames).ToArray(); }

	public void Tap(string name) { Stroke(name); }

	// Moved by dx, dy pixels over ten frames: the map drag, and a drag that begins on a game button.
	public void Drag(float dx, float dy, string from = null) { Stroke(from, Line(new Vector2(), new Vector2(dx, dy), 10)); }

	static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2> {
		{ "left", new Vector2(-400, 0) }, { "right", new Vector2(400, 0) }, { "up", new Vector2(0, 200) }, { "down", new Vector2(0, -200) } };

	// A quick swipe, or a two-part one (updown, downup) that holds between and after its parts.
	public void Swipe(string dir)
	{
		if (Directions.ContainsKey(dir)) { Stroke(null, Line(new Vector2(), Directions[dir], 5)); return; }
		string first = dir.StartsWith("up") ? "up" : "down";
		Vector2 a = Directions[first], b = Directions[dir.Substring(first.Length)];
		Stroke(null, Line(new Vector2(), a, 5).Concat(Hold(a, 25)).Concat(Line(a, b, 5)).Concat(Hold(b, 25)).ToArray());
	}

	// Finger 0 held on DefenseButton while finger 1 swipes, then lifts before it.
	public void Defend(string dir)
	{
		GameObject button = Find("DefenseButton");
		Touches(button, Finger(0, Center, TouchPhase.Began));
		Touch hold = Finger(0, Center, TouchPhase.Stationary);
		Touches(button, hold, Finger(1, Center, TouchPhase.Began));
		foreach (Vector2 p in Line(new Vector2(), Directions[dir], 5)) Touches(button, hold, Finger(1, Center + p, TouchPhase.Moved));
		Touches(button, hold, Finger(1, Center + Directions[dir], TouchPhase.Ended));
		Touches(button, hold);
		Touches(button, Finger(0, Center, TouchPhase.Ended));
		Touches(null);
	}

	// One finger down on C1 and through C2..C8, a frame each.
	public void Circle()
	{
		Touches(Find("C1"), Finger(0, Center, TouchPhase.Began));
		for (int i = 2; i <= 8; i++) Touches(Find("C" + i), Finger(0, Center, TouchPhase.Moved));
		Touches(null, Finger(0, Center, TouchPhase.Ended));
		Touches(null);
	}

	// Two fingers moving apart (d > 0) or together (d < 0) by d pixels over ten frames.
	public void Pinch(float d)
	{
		Vector2 step = new Vector2(d / 20, 0);
		Input.SetMouseButton(0, false);
		for (int i = 1; i <= 10; i++)
		{
			Vector2 spread = new Vector2(100 + d * i / 20, 0);
			Input.touches = new List<Touch> {
				new Touch { position = Center - spread, deltaPosition = step * -1, phase = TouchPhase.Moved },
				new Touch { position = Center + spread, deltaPosition = step, phase = TouchPhase.Moved, fingerId = 1 } };
			Frames(1);
		}
		Input.touches.Clear();
		Frames(1);
	}

	public void Key(string name)
	{
		Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
		Frames(1);
	}

	public static GameObject Find(string name)
	{
		var found = Engine.Objects.Where(g => g.name == name && g.activeInHierarchy).ToList();
		return found.FirstOrDefault(g => g.GetComponent<Collider>() && g.GetComponent<Collider>().enabled) ?? found.FirstOrDefault();
	}

	public string[] Show()
	{
		return Engine.Objects.Where(g => g.activeInHierarchy)
			.Select(g => new { g.name, text = g.GetComponent<TextMesh>() ? g.GetComponent<TextMesh>().text : g.GetComponent<GUIText>() ? g.GetComponent<GUIText>().text : null })
			.Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.name + ": " + t.text.Replace("\n", " / ")).ToArray();
	}

	public void Command(string line)
	{
		string[] p = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0) return;
		string arg = p.Length > 1 ? p[1].Trim() : "";
		switch (p[0])
		{
			case "tap": Tap(arg); break;
			case "key": Key(arg); break;
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "show": foreach (string s in Show()) output(s); break;
			case "prefs":
				foreach (string k in arg == "" ? PlayerPrefs.Keys : new[] { arg }) output(k + " = " + PlayerPrefs.Show(k));
				break;
			case "drag":
				string[] d = arg.Split(' ');
				Drag(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture), d.Length > 2 ? d[2] : null);
				break;
			case "swipe": Swipe(arg); break;
			case "defend": Defend(arg); break;
			case "circle": Circle(); break;
			case "tilt": Input.acceleration = new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), 0, 0); break;
			case "pinch": Pinch(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "friends": SPFacebook.friends = arg.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList(); break;
			case "quit": Quit = true; break;
			default: output("unknown command: " + p[0]); break;
		}
	}
}
