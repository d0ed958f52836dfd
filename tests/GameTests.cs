/*
 * Drives the game end to end through the same text commands a person types, then checks the screen
 * text, standard output and saved PlayerPrefs scores. Each test starts from a fresh state built in
 * the constructor: PlayerPrefs cleared, sound unpaused, the quit flag reset and the Menu scene
 * loaded; parallel runs are disabled because Engine, PlayerPrefs and AudioListener state are
 * static. Helpers turn the dealt deck into tap commands: Groups lists the taps for each set of
 * matching cards, Win taps every set in turn and Miss taps one card from each of the first few
 * sets so nothing matches.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the player's scenes with its own commands and checks what the game computed.
/// </summary>
public class GameTests
{
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		AudioListener.pause = false;
		Engine.quit = false;
		Player.Start();
	}

	static string Do(params string[] commands)
	{
		foreach (var command in commands) {
			Player.Command(command);
		}
		return Player.Screen();
	}

	// What the commands write to standard output: sounds and ads.
	static string Output(params string[] commands)
	{
		var output = new StringWriter();
		// Console.Out is put back even when a command throws, so later output is not lost in the
		// writer.
		var screen = Console.Out;
		Console.SetOut(output);
		try {
			Do(commands);
		} finally {
			Console.SetOut(screen);
		}
		return output.ToString();
	}

	static GameController Game => GameController.instance;

	// The taps on each group of matching cards.
	static string[][] Groups => Game.deckController.cards.GroupBy(c => c.typeId)
		.Select(g => g.Select(c => "tap " + Player.Place(c.gameObject)).ToArray()).ToArray();

	/// <summary>
	/// The accumulator is ignored; each group is tapped in full and the screen after the last match
	/// is returned.
	/// </summary>
	static string Win() => Groups.Aggregate("", (screen, group) => Do(group));

	/// <summary>
	/// Taps one card from each of the first k groups, k being a group's size, so a full turn of k
	/// taps makes no match; with pairs that is two taps.
	/// </summary>
	static string Miss() => Do(Groups.Select(g => g[0]).Take(Groups[0].Length).ToArray());

	/// <summary>
	/// A face-down card is written as its place followed by " #".
	/// </summary>
	static int FaceDown(string screen) => screen.Split('\n').Count(line => line.EndsWith(" #"));

	/// <summary>
	/// Built outside a scene load, so its Awake runs at once; PlayerPrefs is static, so it sees the
	/// same scores as the game.
	/// </summary>
	static PlayerProgressDao Dao() => new GameObject().AddComponent<PlayerProgressDao>();

	static string Text(string tag) => GameObject.FindGameObjectsWithTag(tag)[0].GetComponent<Text>().text;

	[Fact]
	public void MenuOpensEachModesLevelsAndHighscoresAndMutes()
	{
		foreach (var (button, game) in new[] { ("Classic", "ClassicGame"), ("In Time", "InTimeGame"), ("Complex", "ComplexGame"), ("Practise", "PractiseGame") }) {
			Player.Start();
			Assert.StartsWith("== Levels ==", Do("tap " + button));
			Assert.Equal(game, ScenesHelper.getParam("game"));
		}
		Player.Start();
		Assert.Throws<UnityException>(() => MenuController.instance.loadScene("Levels;ClassicGame;1"));
		var muted = Do("tap Mute");
		Assert.True(AudioListener.pause);
		Assert.Contains("[Unmute]", muted);
		Assert.DoesNotContain("[Mute]", muted);
		// While muted, starting a game writes no sound lines to standard output.
		Assert.Equal("", Output("tap Classic", "tap 1"));
		Player.Start();
		Assert.Contains("[Mute]", Do("tap Unmute"));
		Assert.False(AudioListener.pause);
		Assert.StartsWith("== Highscore ==", Do("tap Highscore"));
	}

	[Fact]
	public void LevelSelectOffersFinishedLevelsThenTheNextThenLockedOnes()
	{
		Dao().SubmitNewLowestPlayerScore("ClassicGame", 1, 20);
		Dao().SubmitNewLowestPlayerScore("ClassicGame", 2, 25);
		var levels = Do("tap Classic");
		// With levels 1 and 2 finished, 3 is the next one and carries the color; 4 is locked, so
		// tapping it stays on Levels.
		Assert.Contains("[1]\n[2]\n[3] RGBA(1.000, 0.600, 0.000, 1.000)\n[4]\n", levels);
		Assert.Contains("[35]\n[Menu]", levels);
		Assert.StartsWith("== Levels ==", Do("tap 4"));
		Assert.StartsWith("== ClassicGame ==", Do("tap 3"));
		Assert.Equal(3, Game.getLevel());

		Player.Start();
		Assert.DoesNotContain("RGBA", Do("tap Practise"));
		Assert.StartsWith("== PractiseGame ==", Do("tap 35"));
		Assert.Equal(35, Game.getLevel());
	}

	[Fact]
	public void ClassicTurnsBackMissesRemovesMatchesAndSavesFewerTurns()
	{
		Assert.Contains("Level 1\n30\n", Do("tap Classic", "tap 1"));
		Assert.Equal(new[] { 2, 2, 2, 2, 2 }, Groups.Select(g => g.Length));
		var g = Groups;
		// Two unmatched cards stay up until the next tap: after two taps eight of ten are face
		// down, and the third turns them back and shows one, leaving nine.
		Assert.Equal(8, FaceDown(Do(g[0][0], g[1][0])));
		Assert.Equal(9, FaceDown(Do(g[2][0])));
		// Matching removes the pair, so eight cards remain, all face down; four taps took the
		// turns from 30 to 26.
		var matched = Do(g[2][1]);
		Assert.Equal(8, FaceDown(matched));
		Assert.Contains("\n26\n", matched);
		Assert.Single(Output(Groups.SelectMany(group => group).ToArray()).Split('\n'), line => line == "sound: win");
		var won = Player.Screen();
		Assert.Contains("Well Done!\nNew Highscore!!", won);
		Assert.Contains("[Menu] (off)", won);
		// The score is the taps used: four above plus eight for the remaining four pairs. The
		// retry also takes 12, two missed plus ten, and an equal score is not lower, so 12 stays.
		Assert.Equal(12, Dao().getScore("ClassicGame", 1));

		Do("tap Try Again");
		Miss();
		Assert.Contains("You win!", Win());
		Assert.Equal(12, Dao().getScore("ClassicGame", 1));
	}

	[Fact]
	public void ComplexDealsGroupsOfThreeThenFourFromLevelEleven()
	{
		Assert.Contains("Level 1\n27\n", Do("tap Complex", "tap 1"));
		Assert.Equal(new[] { 3, 3, 3 }, Groups.Select(g => g.Length));
		Assert.Contains("Well Done!", Win());
		Assert.Contains("Level 2\n36\n", Do("tap Next Level"));
		Assert.Equal(12, Game.deckController.cards.Count);

		// Scores for levels 1 to 10 unlock level 11.
		for (int level = 1; level <= 10; level++) {
			Dao().SubmitNewLowestPlayerScore("ComplexGame", level, 30);
		}
		Player.Start();
		Do("tap Complex", "tap 11");
		Assert.Equal(13, Groups.Length);
		Assert.All(Groups, group => Assert.Equal(4, group.Length));
	}

	[Fact]
	public void InTimeRunsFromTheFirstTapTicksAtTheEndAndLosesOrBuysTime()
	{
		Assert.Contains("Level 1\n18\n", Do("tap In Time", "tap 1", "wait 2"));
		Do(Groups[0][0]);
		// The clock starts only at the first tap, so 18 seconds remain: after 12 more no tick has
		// sounded, the next second brings one, and 5 more run it out.
		Assert.DoesNotContain("tick", Output("wait 12"));
		Assert.Contains("sound: tick", Output("wait 1"));
		var lost = Output("wait 5");
		Assert.Contains("sound: lose", lost);
		Assert.Contains("Game Over\nYou lose!\nNeed MORE time?\n[More Time]", Player.Screen());
		Assert.Contains("Level 1\n0\n", Player.Screen());

		var more = Do("tap More Time");
		Assert.DoesNotContain("Game Over", more);
		Assert.Contains("Level 1\n10\n", more);
		Do(Groups[1][0]);
		// 10 minus 5.5 leaves 4.5 seconds, which the level text shows as 5.
		Assert.Contains("sound: tick", Output("wait 5.5"));
		Assert.Contains("Level 1\n5\n", Player.Screen());
	}

	[Fact]
	public void InTimeSavesMoreWholeSecondsLeft()
	{
		Do("tap In Time", "tap 1");
		Do(Groups[0][0], "wait 3");
		Assert.Contains("New Highscore!!", Win());
		Assert.Equal(14, Dao().getScore("InTimeGame", 1));

		Do("tap Try Again");
		Do(Groups[0][0], "wait 5");
		Assert.Contains("You win!", Win());
		Assert.Equal(14, Dao().getScore("InTimeGame", 1));
	}

	[Fact]
	public void PractiseCountsTapsNeverLosesAndSavesNothing()
	{
		Do("tap Practise", "tap 1");
		// Forty misses of two taps each make 80 counted taps.
		for (int i = 0; i < 40; i++) {
			Miss();
		}
		Assert.Contains("Level 1\n80\n", Player.Screen());
		Assert.DoesNotContain("Game Over", Player.Screen());
		Assert.Contains("Well Done!", Win());
		Assert.Empty(Dao().getLevels("PractiseGame"));
	}

	[Fact]
	public void PanelPausesResumesRetriesGoesOnAndExits()
	{
		Do("tap Classic", "tap 1");
		var paused = Do("tap Menu");
		Assert.Contains("Paused\nYou're leaving?", paused);
		Assert.Contains("[Resume]", paused);
		Assert.True(Game.isPaused);
		Assert.DoesNotContain("Paused", Do("tap Resume"));
		Assert.False(Game.isPaused);

		Do(Groups[0]);
		var again = Do("tap Menu", "tap Try Again");
		Assert.Contains("Level 1\n30\n", again);
		// Try Again deals all ten cards again face down and resets the turns, even though a pair
		// was already matched.
		Assert.Equal(10, FaceDown(again));

		Assert.Contains("[Next Level]", Win());
		Assert.Contains("Level 2\n", Do("tap Next Level"));
		Assert.Equal(12, Game.deckController.cards.Count);
		Assert.StartsWith("== Menu ==", Do("tap Menu", "tap Exit"));

		// Level 35 is the last, so winning it offers no next level.
		Do("tap Practise", "tap 35");
		var champion = Win();
		Assert.Contains("YOU'RE  A CHAMPION!", champion);
		Assert.DoesNotContain("[Next Level]", champion);
	}

	[Fact]
	public void RewardedVideosShowTheCardsOrGiveTurns()
	{
		Do("tap Classic", "tap 1", "wait 2");
		Assert.Equal(1f, GameObject.FindGameObjectsWithTag("seecardsbutton")[0].GetComponent<SpriteRenderer>().color.a, 3);
		var seen = Do("tap See Cards");
		Assert.Equal(0, FaceDown(seen));
		Assert.Contains("Level 1\n37\n", seen);
		Assert.Equal(9, FaceDown(Do(Groups[0][0])));

		Player.Start();
		Do("tap Classic", "tap 1");
		// Fifteen misses use all 30 turns.
		for (int i = 0; i < 15; i++) {
			Miss();
		}
		Assert.Contains("Game Over\nYou lose!\nNeed MORE turns?\n[More Turns]", Player.Screen());
		var more = Do("tap More Turns");
		Assert.DoesNotContain("Game Over", more);
		Assert.Contains("Level 1\n10\n", more);

		Player.Start();
		Do("tap In Time", "tap 1");
		Assert.Contains("Level 1\n13\n", Do("tap See Cards"));
	}

	[Fact]
	public void InterstitialOnEverySecondStartAndEverySecondRetry()
	{
		Assert.DoesNotContain("ad: interstitial", Output("tap Classic", "tap 1"));
		Assert.Single(Output("tap Menu", "tap Try Again").Split('\n'), line => line == "ad: interstitial");
		Assert.Single(Output("tap Menu", "tap Try Again").Split('\n'), line => line == "ad: interstitial");
		Win();
		Do("tap Next Level");
		Assert.Single(Output("tap Menu", "tap Try Again", "tap Menu", "tap Try Again").Split('\n'), line => line == "ad: interstitial");
	}

	[Fact]
	public void HighscoresShowEachModesScoresInTwoColumnsAndBringATabForward()
	{
		for (int level = 1; level <= 20; level++) {
			// Scores 11 to 30 go to levels 1 to 20; the first column ends at level 18 and the
			// second holds 19 and 20.
			Dao().SubmitNewLowestPlayerScore("ClassicGame", level, 10 + level);
		}
		Dao().SubmitNewHighestPlayerScore("InTimeGame", 1, 7);
		var highscores = Do("tap Highscore", "tap In Time");
		Assert.Contains("[Classic] tab\n", highscores);
		Assert.Contains("[In Time] selected tab\n", highscores);
		Assert.StartsWith("Level 1: 11\n", Text("accuratehighscoretext1"));
		Assert.EndsWith("Level 18: 28\n", Text("accuratehighscoretext1"));
		Assert.Equal("Level 19: 29\nLevel 20: 30\n", Text("accuratehighscoretext2"));
		Assert.Equal("Level 1: 7\n", Text("quickhighscoretext1"));
		Assert.Equal("", Text("complexhighscoretext1"));
	}

	[Fact]
	public void BackLeavesEachScreen()
	{
		foreach (var (button, game) in new[] { ("Classic", "ClassicGame"), ("In Time", "InTimeGame"), ("Complex", "ComplexGame"), ("Practise", "PractiseGame") }) {
			Do("tap " + button, "tap 1");
			Assert.StartsWith("== Levels ==", Do("back"));
			Assert.Equal(game, ScenesHelper.getParam("game"));
			Assert.StartsWith("== Menu ==", Do("back"));
		}
		Do("tap Highscore");
		Assert.StartsWith("== Menu ==", Do("back"));
		Assert.False(Engine.quit);
		// Back on the menu quits.
		Do("back");
		Assert.True(Engine.quit);
	}
}
