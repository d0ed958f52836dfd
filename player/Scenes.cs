/*
 * Fills the host's scene table with builders that create each scene from code when it loads: a
 * controller on a root object, its inspector fields, and tagged texts and buttons whose clicks
 * call controller methods. The four game modes share Game<T>, which differs only in the controller
 * type and, for In Time, two extra sound fields. Templates sit under an inactive Prefabs root.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene of the game in code, as the editor's scene files would: its objects, tags,
/// inspector links and button calls. Art and sound are blank placeholders with names.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Engine.Load calls the builder stored under the scene's name, so a name missing here makes
	/// loading that scene throw KeyNotFoundException; the four game scenes share Game&lt;T&gt;,
	/// each with its own controller type.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["Levels"] = Levels;
		Engine.scenes["Highscore"] = Highscore;
		Engine.scenes["ClassicGame"] = Game<ClassicGameController>;
		Engine.scenes["ComplexGame"] = Game<ComplexGameController>;
		Engine.scenes["InTimeGame"] = Game<InTimeGameController>;
		Engine.scenes["PractiseGame"] = Game<PractiseGameController>;
	}

	static void Menu()
	{
		var menu = Make("Menu").AddComponent<MenuController>();
		// The text after the semicolon reaches the Levels scene as its "game" parameter, which the
		// tests read back through ScenesHelper.getParam.
		Button("Classic", () => menu.loadScene("Levels;ClassicGame"));
		Button("In Time", () => menu.loadScene("Levels;InTimeGame"));
		Button("Complex", () => menu.loadScene("Levels;ComplexGame"));
		Button("Practise", () => menu.loadScene("Levels;PractiseGame"));
		Button("Highscore", () => menu.loadScene("Highscore"));
		Button("Mute", menu.mute, null, "mutebutton");
		Button("Unmute", menu.unmute, null, "unmutebutton");
	}

	static void Levels()
	{
		var levels = Make("Levels").AddComponent<LevelsController>();
		levels.playerProgressDao = levels.gameObject.AddComponent<PlayerProgressDao>();
		Make("Levels Panel", null, "levelspanel");
		var prefabs = Make("Prefabs");
		// An inactive root keeps its templates off the screen and out of reach of taps, because
		// the player skips inactive objects, and the frame loop gives their scripts no Start or
		// Update.
		prefabs.SetActive(false);
		levels.finishedLevelButton = Button("Finished", null, prefabs.transform).gameObject;
		levels.unfinishedLevelButton = Button("Unfinished", null, prefabs.transform).gameObject;
		Button("Menu", levels.menu);
	}

	static void Highscore()
	{
		var highscore = Make("Highscore").AddComponent<HighscoreController>();
		highscore.playerProgressDao = highscore.gameObject.AddComponent<PlayerProgressDao>();
		highscore.foregroundTab = Art("selected tab");
		highscore.backgroundTab = Art("tab");
		foreach (var (label, tab) in new[] { ("Classic", "accurate"), ("In Time", "quick"), ("Complex", "complex") }) {
			// Tags come from the tab key, so "accurate" gives the texts accuratehighscoretext1 and
			// accuratehighscoretext2, the two columns of that mode's scores.
			var button = Button(label, null, null, tab + "tabtab");
			button.gameObject.AddComponent<Image>().sprite = tab == "accurate" ? highscore.foregroundTab : highscore.backgroundTab;
			button.onClick.AddListener(() => highscore.selectTab(button.gameObject));
			Text(null, tab + "highscoretext1");
			Text(null, tab + "highscoretext2");
		}
		Button("Menu", highscore.menu);
	}

	static void Game<T>() where T : GameController
	{
		var game = Make("Game").AddComponent<T>();
		var deck = game.gameObject.AddComponent<DeckController>();
		var panel = Make("Control Panel").AddComponent<ControlPanelController>();
		// All cross links are set before any Awake runs, since Engine.Load holds Awake back until
		// the builder returns.
		game.deckController = deck;
		game.playerProgressDao = game.gameObject.AddComponent<PlayerProgressDao>();
		game.controlPanelController = panel;
		panel.gameController = game;
		game.audioSource = deck.audioSource = game.gameObject.AddComponent<AudioSource>();
		game.foundMatchSound = Sounds("match");
		game.winSound = Sounds("win");
		if (game is InTimeGameController inTime) {
			inTime.tickerSounds = Sounds("tick");
			inTime.loseSound = Sounds("lose");
		}
		deck.placeCards = Sounds("deal");
		deck.gameController = game;
		deck.sprites = Enumerable.Range(1, 40).Select(i => Art("" + i)).ToList();
		deck.typeIds = new List<int>();
		deck.cards = new List<Card>();
		var prefabs = Make("Prefabs");
		prefabs.SetActive(false);
		var card = Make("Card", prefabs.transform).AddComponent<Card>();
		card.back = Art("back");
		card.gameObject.AddComponent<Image>().sprite = card.back;
		deck.card = card.gameObject;

		Text(null, "leveltext");
		Text(null, "ticker");
		// Player.Place numbers a card by its parent's position among this object's children, so
		// this holder defines the numbers typed after tap.
		var deckHolder = Make("Deck", null, "deckholder");
		deckHolder.AddComponent<GridLayoutGroup>();
		((RectTransform)deckHolder.transform).sizeDelta = new Vector2(600, 800);
		Button("Menu", panel.menu, null, "menubutton");
		Button("See Cards", game.seeCards, null, "seecardsbutton").gameObject.AddComponent<SpriteRenderer>();

		// While an object tagged curtain is active, Player.Tap only looks under this panel.
		var box = Make("Panel", null, "controlpanel").transform;
		Text(box, "controlpaneltitle");
		Text(box, "controlpaneltext");
		Text(box, "controlpanelcommenttext");
		Button("Resume", panel.resume, box, "resumebutton");
		Button("Next Level", panel.nextLevel, box, "nextlevelbutton");
		Button("More Time", panel.moreTime, box, "moretimebutton");
		Button("More Turns", panel.moreClicks, box, "moreclicksbutton");
		Button("Try Again", panel.tryAgain, box);
		Button("Exit", panel.exit, box);
		Make("Curtain", null, "curtain");
	}

	static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.SetParent(parent, false);
		return o;
	}

	static Text Text(Transform parent, string tag)
	{
		return Make(tag, parent, tag).AddComponent<Text>();
	}

	static Button Button(string label, UnityAction onClick, Transform parent = null, string tag = "Untagged")
	{
		var button = Make(label, parent, tag).AddComponent<Button>();
		// The label is a child Text, which Player.Label reads; Screen skips texts whose parent is
		// a button, so the label appears once, inside the brackets.
		Make("Label", button.transform).AddComponent<Text>().text = label;
		if (onClick != null) {
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	static Sprite Art(string name) => new Sprite { name = name };

	static AudioClip[] Sounds(string name) => new[] { new AudioClip { name = name } };
}
