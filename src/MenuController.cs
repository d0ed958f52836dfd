/*
 * Drives the main menu. It keeps one instance and shows whichever of the mute and unmute buttons
 * matches the global AudioListener.pause, switching them on click. It also loads scenes from
 * button strings and quits on Escape.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {


	public static MenuController instance; 
	private GameObject muteButton;
	private GameObject unmuteButton;

	private static object _lock = new object();

	void Awake () {
		lock (_lock) {
			if (instance == null) {

				instance = this;

			} else if (instance != this) {
				Destroy (this.gameObject);
			}
		}

		UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;
		GameObject[] buttons = GameObject.FindGameObjectsWithTag ("mutebutton");
		muteButton = buttons [0];

		buttons = GameObject.FindGameObjectsWithTag ("unmutebutton");
		unmuteButton = buttons [0];




		// Only one of the two buttons is active, matching the current pause state.
		muteButton.SetActive(!AudioListener.pause );
		unmuteButton.SetActive(AudioListener.pause );
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}



	public void loadScene(string scene){

		// "Levels;InTimeGame" loads Levels with game set to InTimeGame, and a string with two or
		// more ';' throws; empty parts are kept, so "Levels;" passes an empty game.
		string[] sceneArray = scene.Split (new string[]{";"}, System.StringSplitOptions.None);
		if(sceneArray.Length == 1){
			ScenesHelper.Load (sceneArray [0]);
		}else if(sceneArray.Length == 2){
			ScenesHelper.Load (sceneArray [0],"game", sceneArray [1]);
		}else{
			throw new UnityException ("Can only parse 1 additional parameter for game");
		}


	}

	public void mute(){
        AudioListener.pause = true;
        unmuteButton.SetActive (true);
		muteButton.SetActive (false);
	}
	public void unmute(){
		AudioListener.pause = false;
		unmuteButton.SetActive (false);
		muteButton.SetActive (true);
    }

}
