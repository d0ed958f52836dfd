/*
 * Builds the level select screen for the game named by the scene parameter. Reached levels come
 * from PlayerProgressDao; for the practice game all 35 levels count as reached. Each reached level
 * gets a clickable button, the next level gets a highlighted clickable button, and the rest up to
 * 35 get buttons without click handlers. A click loads the game scene with the chosen level as a
 * parameter.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class LevelsController : MonoBehaviour {

	public PlayerProgressDao playerProgressDao;

	private GameObject levelsPanel;
	public GameObject finishedLevelButton;
	public GameObject unfinishedLevelButton;
	private string game;

	private string readyButtonColor = "#FF9900FF";



	void Awake(){
        Debug.Log("LevelsController> Awake");
        UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;

        GameObject[] levelsPanels = GameObject.FindGameObjectsWithTag ("levelspanel");
		levelsPanel = levelsPanels [0];


	}
	void Start () {

        Debug.Log("LevelsController> Start");

        game = ScenesHelper.getParam ("game");
		placeLevelButtons ();

	}
	

	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ScenesHelper.Load ("Menu");
		}
	}

	public void placeLevelButtons(){
        Debug.Log("LevelsController> placeLevelButtons");
        List<int> levels;
		if ("PractiseGame".Equals (game)) {
			levels = new List<int> ();
			for (int i = 1; i <= 35; i++) {
				levels.Add (i);
			}
		} else {
			levels = playerProgressDao.getLevels (game);
		}

		
		// Expects the list to hold 1 to n, since the next level is taken as its count plus 1.
		foreach(int s in levels){
			addButton (finishedLevelButton, s, true);
		}
		// Add unfinished level
		if (levels.Count < 35) {
			var button = addButton (unfinishedLevelButton, levels.Count + 1, true);
			ColorBlock cb = button.colors;
			Color newColor;
			ColorUtility.TryParseHtmlString (readyButtonColor, out newColor);
			cb.normalColor = newColor;

			button.colors = cb;
		
		}
		// Add unavailabl levels
		for (int i = levels.Count + 2; i <= 35; i++) {
			addButton (unfinishedLevelButton, i, false);
		}
	}

	private Button addButton(GameObject button, int level, bool active){
		GameObject actualButton = Instantiate (button);
		actualButton.transform.SetParent (levelsPanel.transform, false);
		
		
		Button actualButtonButton = actualButton.GetComponent<Button>();
		Text myText = actualButtonButton.GetComponentInChildren<Text> ();
		myText.text = "" + level ;
		if (active) {
			// The lambda captures this call's own level, so each button loads its own number.
			actualButton.GetComponent<Button>().onClick.AddListener(() => OnClick("" + level));
		}

		return actualButtonButton;
	}

	private void addBlankLevel(List<int> levels){
        Debug.Log("LevelsController> addBlankLevel");
        // Appends the next level number, which is the count plus 1.
        levels.Add (levels.Count + 1);
	}
	
	private void OnClick(string level) {
        Debug.Log("LevelsController> OnClick");

        // The game name is used as the scene name.
        ScenesHelper.Load (game,"level", level);
	}

	public void menu(){
		SceneManager.LoadScene ("Menu");
	}

}
