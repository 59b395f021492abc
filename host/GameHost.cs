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
			default: output("(no builder for " + scene + " yet: an empty scene)"); break;
		}
	}

	public void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }
	public void Wait(float seconds) { Frames((int)Math.Round(seconds * 60)); }

	// Pointer down on the named object (or on empty screen) for one frame, up the next.
	public void Tap(string name)
	{
		Input.pointerTarget = Find(name);
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(1);
		Input.pointerTarget = null;
	}

	static Vector3 Center { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0); } }

	// Pointer down (on the named object, or on empty screen), moved by dx, dy pixels over ten frames, then up.
	public void Drag(float dx, float dy, string from = null)
	{
		Input.pointerTarget = from == null ? null : Find(from);
		Input.mousePosition = Center;
		Input.SetMouseButton(0, true);
		for (int i = 1; i <= 10; i++)
		{
			Frames(1);
			Input.mousePosition = Center + new Vector3(dx, dy, 0) * (i / 10f);
		}
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(1);
		Input.pointerTarget = null;
	}

	// Two fingers moving apart (d > 0) or together (d < 0) by d pixels over ten frames.
	public void Pinch(float d)
	{
		Vector2 step = new Vector2(d / 20, 0);
		for (int i = 1; i <= 10; i++)
		{
			Vector2 spread = new Vector2(100 + d * i / 20, 0);
			Input.touches = new List<Touch> {
				new Touch { position = (Vector2)Center - spread, deltaPosition = step * -1, phase = TouchPhase.Moved },
				new Touch { position = (Vector2)Center + spread, deltaPosition = step, phase = TouchPhase.Moved, fingerId = 1 } };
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
			case "pinch": Pinch(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "friends": SPFacebook.friends = arg.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList(); break;
			case "quit": Quit = true; break;
			default: output("unknown command: " + p[0]); break;
		}
	}
}
