using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saves one score for each game and level through PlayerPrefs. A level with a score is finished.
/// </summary>
public class PlayerProgressDao : MonoBehaviour {

	/// <summary>
	/// The finished levels, 1 to n.
	/// </summary>
	public List<int> getLevels(string game){
		List<int> levels = new List<int> ();
		while (PlayerPrefs.HasKey (key (game, levels.Count + 1))) {
			levels.Add (levels.Count + 1);
		}
		return levels;
	}

	public int getScore(string game, int level){
		return PlayerPrefs.GetInt (key (game, level));
	}

	public bool SubmitNewLowestPlayerScore(string game, int level, int score){
		return submit (game, level, score, score < getScore (game, level));
	}

	public bool SubmitNewHighestPlayerScore(string game, int level, int score){
		return submit (game, level, score, score > getScore (game, level));
	}

	/// <summary>
	/// Stores the score when the level had none or the new one is better, and tells whether it did.
	/// </summary>
	private bool submit(string game, int level, int score, bool better){
		if (PlayerPrefs.HasKey (key (game, level)) && !better) {
			return false;
		}
		PlayerPrefs.SetInt (key (game, level), score);
		return true;
	}

	private string key(string game, int level){
		return game + "_" + level;
	}

}
