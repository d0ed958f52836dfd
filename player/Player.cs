using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the menu, turns typed commands into taps, the back key and frames, and
/// shows the screen as text.
/// </summary>
public static class Player
{
	public static void Start()
	{
		Scenes.Register();
		Engine.Load("Menu");
		Step(0);
	}

	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		switch (words[0]) {
		case "tap":
			Tap(words.Length > 1 ? words[1] : "");
			Step(0);
			break;
		case "back":
			Engine.Press(KeyCode.Escape);
			Step(0);
			break;
		case "wait":
			for (int i = 0; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 10); i++) {
				Step(0.1f);
			}
			break;
		default:
			Console.WriteLine("commands: tap WORD, back, wait SECONDS");
			break;
		}
	}

	// A new scene gets a frame of its own, so its Start has run when it is shown.
	static void Step(float deltaTime)
	{
		string scene = Engine.scene;
		Engine.Frame(deltaTime);
		if (Engine.scene != scene) {
			Engine.Frame(0);
		}
	}

	// Behind the curtain only the control panel takes taps.
	static void Tap(string word)
	{
		var shown = Shown(GameObject.FindGameObjectsWithTag("curtain").Any()
			? GameObject.FindGameObjectsWithTag("controlpanel")[0].transform.Cast<Transform>()
			: Engine.roots.Select(o => o.transform)).ToList();
		var target = shown.FirstOrDefault(o => o.GetComponent<Button>() != null && Label(o) == word)
			?? shown.FirstOrDefault(o => o.GetComponent<Card>() != null && Place(o) == word);
		if (target == null) {
			Console.WriteLine("nothing to tap: " + word);
		} else {
			Engine.Tap(target);
		}
	}

	public static string Screen()
	{
		var screen = new StringBuilder("== " + Engine.scene + " ==\n");
		foreach (var o in Shown(Engine.roots.Select(o => o.transform))) {
			var card = o.GetComponent<Card>();
			var button = o.GetComponent<Button>();
			var image = o.GetComponent<Image>();
			var text = o.GetComponent<Text>();
			if (card != null) {
				screen.AppendLine(Place(o) + " " + (image.sprite == card.back ? "#" : image.sprite.name));
			} else if (button != null) {
				screen.AppendLine("[" + Label(o) + "]" + (button.interactable ? "" : " (off)")
					+ (button.colors.normalColor.Equals(default(Color)) ? "" : " " + button.colors.normalColor)
					+ (image != null ? " " + image.sprite.name : ""));
			} else if (text != null && text.text != "" && o.transform.parent?.GetComponent<Button>() == null) {
				screen.AppendLine(text.text.Replace("\n", " "));
			}
		}
		return screen.ToString();
	}

	static IEnumerable<GameObject> Shown(IEnumerable<Transform> level)
	{
		foreach (var t in level.Where(t => t.gameObject.activeSelf)) {
			yield return t.gameObject;
			foreach (var o in Shown(t.Cast<Transform>())) {
				yield return o;
			}
		}
	}

	static string Label(GameObject button) => button.transform.GetComponentInChildren<Text>()?.text ?? button.name;

	/// <summary>
	/// A card's place on the board: its canvas's number in the deck holder, which stays when
	/// cards are removed.
	/// </summary>
	public static string Place(GameObject card)
	{
		var canvas = card.transform.parent;
		return "" + (canvas.parent.Cast<Transform>().ToList().IndexOf(canvas) + 1);
	}
}
