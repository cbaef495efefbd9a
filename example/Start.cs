// The start's frame loop and typed actions: press, type, swipe, key, gui, wait, look, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Start
{
	/// <summary>
	/// Last frame's popups with their name and joined texts; Step prints only popups missing here
	/// or with changed text, and Look lists the keys.
	/// </summary>
	static readonly Dictionary<Popup, string> sOpen = new Dictionary<Popup, string>();

	public static bool Quit { get { return Host.QuitRequested; } }

	/// <summary>
	/// LoadLevel only asks Host for a load, so Step(1) runs a frame in which it can happen.
	/// </summary>
	public static void Begin(string serverURL, string saveFolder)
	{
		Host.SaveFolder = saveFolder;
		Scenes.Register(serverURL);
		Application.LoadLevel(0);
		Step(1);
	}

	// Runs frames, printing the popups that open, or that show new texts (a toast closed and the next one opened in one frame).
	public static void Step(int frames)
	{
		for (int i = 0; i < frames && !Quit; i++)
		{
			Host.Step();
			var open = Object.FindObjectsOfType(typeof(Popup)).Cast<Popup>().ToDictionary(p => p, p => p.name + ": " + string.Join(" | ", Texts(p.gameObject)));
			foreach (var p in open.Where(p => !sOpen.TryGetValue(p.Key, out string was) || was != p.Value))
				Console.WriteLine("[popup] " + p.Value);
			// Replacing the snapshot drops closed popups, so reopening one prints it again.
			sOpen.Clear();
			foreach (var p in open) sOpen[p.Key] = p.Value;
		}
	}

	/// <summary>
	/// With a frame time of 0.02 s, 0.1 s gives 5 frames; the 0.001 keeps a result like 5.0000002
	/// from rounding up to 6.
	/// </summary>
	public static void Wait(float seconds) { Step((int)Math.Ceiling(seconds / Host.FrameTime - 0.001f)); }

	public static void Do(string line)
	{
		// At most three parts, so "type Name hello world" keeps "hello world" whole; press joins
		// parts 2 and 3 again for names with spaces.
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "press":
				var control = Find(string.Join(" ", w.Skip(1)))?.GetComponent<AutoSpriteControlBase>();
				if (control == null || !control.HostPress()) Console.WriteLine("no control: " + line);
				Step(1);
				break;
			case "type":
				var go = Find(w[1]);
				var field = go?.GetComponent<UITextField>();
				// A UITextField wins over a SpriteText; no text clears it.
				if (field != null) field.Text = w.Length > 2 ? w[2] : "";
				else if (go?.GetComponent<SpriteText>() != null) go.GetComponent<SpriteText>().Text = w.Length > 2 ? w[2] : "";
				else Console.WriteLine("no field: " + line);
				Step(1);
				break;
			case "swipe":
				// "swipe 0 0 100 40" holds the mouse at (0,0), (25,10), (50,20), (75,30),
				// (100,40), a frame each, then releases.
				var n = line.Trim().Split(' ').Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				for (int i = 0; i <= 4; i++)
				{
					Host.SetMouse(new Vector3(n[0] + (n[2] - n[0]) * i / 4f, n[1] + (n[3] - n[1]) * i / 4f, 0f), true);
					Step(1);
				}
				Host.SetMouse(new Vector3(n[2], n[3], 0f), false);
				Step(1);
				break;
			case "key":
				// Enum.Parse is case-sensitive: "Escape" works, "escape" throws.
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Step(1);
				break;
			case "gui":
				Host.ClickGUI(line.Trim().Substring(4));
				Step(1);
				break;
			case "wait":
				Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
				break;
			case "look":
				Console.WriteLine(Look());
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("unknown action: " + line);
				break;
		}
	}

	// The active screen, the open popups, the texts that show and the sounds that play on (loops and music).
	public static string Look()
	{
		var menu = Object.FindObjectsOfType(typeof(MenuManager)).Cast<MenuManager>().FirstOrDefault();
		// Screens are the active direct children of the first MenuManager found; none found gives
		// an empty list.
		var screens = menu == null ? new List<string>() : Children(menu.gameObject).Where(c => c.activeSelf).Select(c => c.name).ToList();
		// Popups come from the last Step's snapshot, not a fresh search.
		var popups = sOpen.Keys.Where(p => p != null).Select(p => p.name).ToList();
		return "scene: " + Application.loadedLevelName + "\nscreen: " + string.Join(", ", screens)
			+ "\npopups: " + string.Join(", ", popups) + "\ntexts: " + string.Join(" | ", Texts(null))
			+ "\nsounds: " + string.Join(", ", Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
	}

	// Active objects by name, or by the end of their path ("Screen/Button"); in a scroll list, only the snapped item's.
	public static GameObject Find(string name)
	{
		// The first match wins, so a name used twice needs its parent path, e.g. "Shop/Buy".
		return Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject)
			.Where(g => g.name == name || Path(g).EndsWith("/" + name)).Where(Snapped).FirstOrDefault();
	}

	static bool Snapped(GameObject g)
	{
		// Rejects g when it or an ancestor is an item of a UIScrollList whose snapped item is
		// another one; e.g. List/ItemA/Label fails while ItemB is snapped.
		for (var t = g.transform; t.parent != null; t = t.parent)
		{
			var snapped = t.parent.GetComponent<UIScrollList>()?.SnappedItem;
			if (snapped != null && snapped.gameObject != t.gameObject) return false;
		}
		return true;
	}

	static string Path(GameObject g) { return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name; }

	static IEnumerable<GameObject> Children(GameObject g)
	{
		for (int i = 0; i < g.transform.childCount; i++) yield return g.transform.GetChild(i).gameObject;
	}

	public static List<string> Texts(GameObject root)
	{
		var texts = root == null ? Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>() : root.GetComponentsInChildren<SpriteText>();
		var fields = root == null ? Object.FindObjectsOfType(typeof(UITextField)).Cast<UITextField>() : root.GetComponentsInChildren<UITextField>();
		// A SpriteText counts unless it has a Renderer that is disabled; text fields always count,
		// and empty texts are dropped.
		return texts.Where(t => t.GetComponent<Renderer>()?.enabled != false).Select(t => t.Text)
			.Concat(fields.Select(f => f.Text)).Where(t => !string.IsNullOrEmpty(t)).ToList();
	}
}
