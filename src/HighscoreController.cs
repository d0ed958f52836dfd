/*
 * Fills the high score screen. Awake caches the images of the three tabs by tag. Start writes the
 * per-level scores of the classic, timed and complex games into two text panes each, and selectTab
 * marks one tab as current. Escape or menu returns to the Menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class HighscoreController : MonoBehaviour {



	public PlayerProgressDao playerProgressDao;

	public Sprite foregroundTab;
	public Sprite backgroundTab;

	private Image accurateTabImage;
	private Image quickTabImage;
	private Image complexTabImage;


	// Use this for initialization
	void Awake(){

		Debug.Log ("GameObject.FindGameObjectsWithTag(\"accuratetabtab\")[0].GetComponent<Image>();");
		accurateTabImage = GameObject.FindGameObjectsWithTag("accuratetabtab") [0].GetComponent<Image>();

		Debug.Log ("GameObject.FindGameObjectsWithTag(\"quicktab\")[0].GetComponent<Image>();");

		quickTabImage = GameObject.FindGameObjectsWithTag("quicktabtab") [0].GetComponent<Image>();

		Debug.Log ("GameObject.FindGameObjectsWithTag(\"complextab\")[0].GetComponent<Image>();");

		complexTabImage = GameObject.FindGameObjectsWithTag("complextabtab") [0].GetComponent<Image>();

	}

	void Start () {
        Debug.Log("HighscoreController> Start");

        showScore (Constants.gameTypes.ClassicGame.ToString(), "accuratehighscoretext1", "accuratehighscoretext2");
		showScore (Constants.gameTypes.InTimeGame.ToString(), "quickhighscoretext1", "quickhighscoretext2");
		showScore (Constants.gameTypes.ComplexGame.ToString(), "complexhighscoretext1", "complexhighscoretext2");
	}
	
	// Update is called once per frame
	void Update () {
        
		if (Input.GetKeyDown(KeyCode.Escape)){
			ScenesHelper.Load("Menu");
		}
	}

	public void showScore(string game, string textpane1, string textpane2){
        Debug.Log("HighscoreController> showScore");

        GameObject[] textpane1s = GameObject.FindGameObjectsWithTag (textpane1);
		GameObject[] textpane2s = GameObject.FindGameObjectsWithTag (textpane2);

		Text highscoretext1 = textpane1s [0].GetComponent<Text> ();
		Text highscoretext2 = textpane2s [0].GetComponent<Text> ();

		// Scores are looked up by level number, 1 to levels.Count, not by the values in the list.
		List<int> levels = playerProgressDao.getLevels(game);
		// With fewer than 18 levels only the first pane is used, and it is moved to local position
		// (0, 370).
		if(levels.Count < 18){
			textpane1s [0].transform.localPosition = new Vector3 (0,370,0);
		}
		for(int i = 0 ; i < levels.Count ; i ++){
			int score = playerProgressDao.getScore(game, i+1);
			Debug.Log (score);
			// Levels 1 to 18 go to the first pane and the rest to the second; lines are appended,
			// so any text already in a pane stays in front.
			if(i+1 <= 18 ){
				highscoretext1.text = highscoretext1.text + "Level " + (i+1) + ": " + score + "\n";
			}else{
				highscoretext2.text = highscoretext2.text + "Level " + (i+1) + ": " + score + "\n";
			}


		}

	}

	/// <summary>
	/// All three tabs get the background sprite first, so only the passed tab ends up in front; the
	/// tab needs an Image component.
	/// </summary>
	public void selectTab (GameObject tab) {
		
		Debug.Log ("get current miage");
		Image currentImage = tab.GetComponent<Image>();
		Debug.Log ("currentImage set:" +currentImage);
		accurateTabImage.sprite = backgroundTab;
		quickTabImage.sprite = backgroundTab;
		complexTabImage.sprite = backgroundTab;
		Debug.Log ("sprites changes...");


		currentImage.sprite = foregroundTab;
		Debug.Log ("current image sprite changed...");

	}

	public void menu(){
		ScenesHelper.Load ("Menu");
	}
	
}
