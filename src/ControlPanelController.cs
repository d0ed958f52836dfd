/*
 * Drives the shared pause, victory and game-over overlay. Awake finds every panel element by tag
 * and hides the panel. While the panel is shown, Update rebuilds the layout each frame from
 * gameController's flags, checking victory, then game over, then pause. The button handlers close
 * the panel where needed and forward to gameController. Ad reward buttons are offered only when a
 * rewarded video has loaded.
 */
using UnityEngine;
using UnityEngine.UI;


public class ControlPanelController : MonoBehaviour
{

	public GameObject controlPanel;
	public GameObject controlPanelText;
	public GameObject controlPanelCommentText;
	public GameObject resumeButton;
	public GameObject nextLevelButton;
	public GameObject curtain;
	public GameObject moreTimeButton;
	public GameObject moreClicksButton;
	private Text controlPanelTitle;
	/// <summary>
	/// Set by the first Awake; later copies destroy their own game object.
	/// </summary>
	public static ControlPanelController instance = null;
	public GameController gameController;
	//whether or not more time int in time game has been selected
	public bool moreTimeShown;

	
	void Awake ()
	{
		//Check if instance already exists
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			
			//If instance already exists and it's not this:
			Destroy (gameObject);    
		}
		
		// Each tag is expected to match at least one object, and only the first match is kept.
		GameObject[] gameObjects;
		gameObjects = GameObject.FindGameObjectsWithTag ("controlpanel");
		controlPanel = gameObjects [0];

		gameObjects = GameObject.FindGameObjectsWithTag ("controlpaneltext");
		controlPanelText = gameObjects [0];
		
		gameObjects = GameObject.FindGameObjectsWithTag ("controlpanelcommenttext");
		controlPanelCommentText = gameObjects [0];
		
		gameObjects = GameObject.FindGameObjectsWithTag ("resumebutton");
		resumeButton = gameObjects [0];

		gameObjects = GameObject.FindGameObjectsWithTag ("nextlevelbutton");
		nextLevelButton = gameObjects [0];

		gameObjects = GameObject.FindGameObjectsWithTag ("controlpaneltitle");
		controlPanelTitle = gameObjects [0].GetComponent<Text> ();

		gameObjects = GameObject.FindGameObjectsWithTag ("curtain");
		curtain = gameObjects [0];

		gameObjects = GameObject.FindGameObjectsWithTag ("moretimebutton");
		moreTimeButton = gameObjects [0];
		
		gameObjects = GameObject.FindGameObjectsWithTag ("moreclicksbutton");
		moreClicksButton = gameObjects [0];

		// Hidden from the start; menu, victory and gameOver open it.
		showControlPanel (false);
	}

	void Update(){
		if (isControlPanelShown()) {
			// Read every frame while the panel is open, so an ad button appears as soon as a video
			// finishes loading.
			bool rewardBasedVideoLoaded = Singleton<AdMobController>.Instance.rewardBasedVideoLoaded();
			// Victory wins over game over, and game over wins over pause, so a paused lost game
			// keeps the lose layout.
			if (gameController.isVictory) {
					setVictoryMenu ();
			} else if (gameController.isGameOver) {
					setLoseMenu (rewardBasedVideoLoaded);
			} else if (gameController.isPaused) {
					setPauseMenu (rewardBasedVideoLoaded);
			}
		}
	}

	
	public void setControlPanelTitle (string title)
	{
		controlPanelTitle.text = title;
	}

	//reward requested for more time in in time game
	public void moreTime(){
		Debug.Log ("ControlPanelController::moreTime");
		gameController.showRewardBasedVideo (AdMobController.RewardType.MoreTime);
	}
	//reward requested for more clicks in classic & complex game
	public void moreClicks(){
		Debug.Log ("ControlPanelController::moreClicks");
		gameController.showRewardBasedVideo (AdMobController.RewardType.MoreClicks);
	}

	//called when resume button from control panel is pressed.
	public void resume(){
		//close transparent control panel
		showControlPanel (false);
		gameController.resume();
	}

	//called when nextLevel button from control panel is pressed
	public void nextLevel(){
		showControlPanel (false);
		gameController.nextLevel ();
	}

	//called when retry button from control panel is pressed
	public void tryAgain(){
		showControlPanel (false);
		gameController.retry ();
	}					
	//called when exit button from control panel is pressed
	public void exit(){
		gameController.exit ();
	}
	//called when pause button from game is pressed
	public void menu(){
		bool rewardBasedVideoLoaded = Singleton<AdMobController>.Instance.rewardBasedVideoLoaded ();
		//stop game
		gameController.pause ();
		setPauseMenu (rewardBasedVideoLoaded);
		//show transparent control panel
		this.showControlPanel (true);
	}

	/// <summary>
	/// The flags are text, resume, next level, more time and more clicks. Classic and complex show
	/// the clicks ad, in-time mode shows the time ad, and easy-pick mode shows neither.
	/// </summary>
	private void setPauseMenu(bool showAdButton){
		//set buttons
		if (gameController.gameType == Constants.gameTypes.ClassicGame || gameController.gameType == Constants.gameTypes.ComplexGame) {
			setMenuItemsActivity (true, true, false, false, showAdButton);
		}else if (gameController.gameType == Constants.gameTypes.InTimeGame) {
			setMenuItemsActivity (true, true, false, showAdButton, false);
		}else if (gameController.gameType == Constants.gameTypes.EasyPickGame) {
			setMenuItemsActivity (true, true, false, false, false);
		}

		//set texts
		this.setControlPanelTitle("Paused");
		this.setControlPanelText ("You're\nleaving?");
	}

	private void setVictoryMenu(){
		// From level 35 the next-level button is hidden.
		if(gameController.getLevel() >= 35){
			setMenuItemsActivity(true, false, false, false, false);
			setControlPanelCommentText("YOU'RE\n A CHAMPION!");
		}else{
			setMenuItemsActivity(true, false, true, false, false);
			setControlPanelCommentText ("Continue\nnext level?");
		}
		//set texts
		this.setControlPanelTitle ("Well Done!");
		if (gameController.newHighscore) {
			this.setControlPanelText ("New\nHighscore!!");
		} else {
			this.setControlPanelText ("You win!");
		}
	}

	/// <summary>
	/// Only the classic, complex and in-time modes get a button layout here; for any other mode the
	/// buttons stay as they were, and only the texts change.
	/// </summary>
	private void setLoseMenu(bool showAdButton){
		Debug.Log ("ControlPanelController:: gameOverInTime");
		
		//set buttons
		if (gameController.gameType == Constants.gameTypes.ClassicGame || gameController.gameType == Constants.gameTypes.ComplexGame) {
			setMenuItemsActivity (true, false, false, false, showAdButton);
			
		}else if (gameController.gameType == Constants.gameTypes.InTimeGame) {
			setMenuItemsActivity (true, false, false, showAdButton, false);
		}
		//set texts
		setControlPanelTitle ("Game Over");
		setControlPanelText ("You lose!");
	}

	private void setControlPanelCommentText(string s){
		Text controlPanelCommentTextText = controlPanelCommentText.GetComponent<Text> ();
		controlPanelCommentTextText.text = s;
		controlPanelCommentText.SetActive (true);	
	}

	//open and close control panel
	public void showControlPanel (bool activate)
	{
		Debug.Log ("showControlPanel");
		if (controlPanel == null) {
			Debug.Log ("controlPanel == null");
		}
		Debug.Log ("controlPanel.SetActive (activate)");
		controlPanel.SetActive (activate);
		
		Debug.Log ("curtain.SetActive (activate);");
		curtain.SetActive (activate);
	}
	
	public bool isControlPanelShown ()
	{
		// activeSelf reads the panel's own flag, the same one showControlPanel sets.
		return controlPanel.activeSelf;
	}

	public void victory ()
	{
		setVictoryMenu();
		// menu() overwrites this with the pause layout; Update shows the victory layout again only
		// while gameController.isVictory is true.
		menu ();
	}
	
	public void gameOver ()
	{
		bool rewardBasedVideoLoaded = Singleton<AdMobController>.Instance.rewardBasedVideoLoaded ();
		// This must be set before menu() runs, because menu writes the pause layout and Update
		// restores the lose layout only while isGameOver is true and isVictory is false.
		gameController.isGameOver = true;
		setLoseMenu (rewardBasedVideoLoaded);
		menu ();
	}

	public void setControlPanelText (string s)
	{
		Text controlPanelTextText = controlPanelText.GetComponent<Text> ();
		controlPanelTextText.text = s;
		controlPanelText.SetActive (true);	
	}

	/// <summary>
	/// The comment text is cleared, then replaced by the more-time prompt, then by the more-turns
	/// prompt, so when both flags are true "Need MORE turns?" is the one shown.
	/// </summary>
	public void setMenuItemsActivity (bool controlPanelTextBool, bool resumeButtonBool,  bool nextLevelButtonBool, bool moreTimeButtonBool, bool moreClicksBool)
	{
		controlPanelText.SetActive (controlPanelTextBool);
		resumeButton.SetActive (resumeButtonBool);
		nextLevelButton.SetActive (nextLevelButtonBool);
		// Clearing first means no earlier prompt stays when both ad flags are false; the comment
		// object is still left active, with empty text.
		this.setControlPanelCommentText("");//reset comment text
		moreTimeButton.SetActive (moreTimeButtonBool);
		if(moreTimeButtonBool == true){
			setControlPanelCommentText("Need MORE time?");
		}
		moreClicksButton.SetActive (moreClicksBool);
		if (moreClicksBool == true) {
			setControlPanelCommentText("Need MORE turns?");
		}
	}
}
