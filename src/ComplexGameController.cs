using UnityEngine;
using Firebase.Analytics;

public class ComplexGameController : GameController {

	// instance attributes
	private int maxClicks;

	public ComplexGameController ()
	{
	}
	
	protected override void Awake() {
		gameType = Constants.gameTypes.ComplexGame;
		base.Awake ();
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown (KeyCode.Escape)){
			//Android back button detected
			ScenesHelper.Load("Levels", "game", "ComplexGame");
		} 
		base.Update ();
	}
	
	protected override void initTicker(){
		ticker = 0;
	}

	public override void startGame(int level){
		// Group size grows by one every ten levels: levels 1-10 give 3, 11-20 give 4. It is set
		// before base.startGame, and determinePairNumber reads it.
		pairSize = (int)(3d + (level - 1) * 0.1);
		base.startGame (level); 

		//specs
		//#clicks = PAIRS_SIZE * PAIRS * 3

		maxClicks = pairSize * pairsToWin * 3;
		
		renderTickerText ();
	}
	
	protected override void renderTickerText ()
	{
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag ("ticker");
		UnityEngine.UI.Text tickerText = gameObjects[0].GetComponent<UnityEngine.UI.Text> ();
		tickerText.text = "" + (maxClicks - ticker);
	}

	protected override void evaluateHighscore ()
	{
		if(playerProgressDao.SubmitNewLowestPlayerScore(Constants.gameTypes.ComplexGame.ToString(), level, (int) this.ticker)){
			newHighscore = true;
		}
	}
	
	public override void rewardRewarded(){
		Debug.Log ("ComplexGameController::rewardRewarded");
		if (currentRewardType == AdMobController.RewardType.MoreClicks) {
			maxClicks = maxClicks + 10;
			renderTickerText ();
			isGameOver = false;
			resume ();
			controlPanelController.showControlPanel(false);
		}else if(currentRewardType == AdMobController.RewardType.SeeCards){
			Debug.Log ("currentRewardType received");
			// Gives a quarter of the limit as extra turns; with 27 max, (int)6.75 adds 6 to the
			// limit. The ticker keeps the turns taken, which is the score.
			maxClicks = maxClicks + (int)(maxClicks * 0.25);
			checkLoseWin();
			renderTickerText ();
			executeSeeCards ();
		}else{
			Debug.Log("complexgamecontroller unknown rewardtype");
			Debug.Log(currentRewardType);
			base.rewardRewarded ();
		}
	}
	
	protected override void updateTicker(){
		ticker++;
	}
	
	public override void gameOver(){
		controlPanelController.gameOver ();
		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelEnd,"Game", this.ToString());
	}

	public override void nextLevel()
	{
		// startGame recomputes pairSize and the turn limit for the new level.
		level++;
		startGame (level);
	}

	protected override void checkLoseWin(){
		if (pairsToWin <= 0) {
			victory ();
		}else if(ticker >= maxClicks){
			gameOver ();
		}
	}

	protected override int determinePairNumber ()
	{
		// 4 / pairSize is 1 for sizes 3 and 4 and 0 from 5 on, so level 1 gives 1+1+1 = 3
		// groups.
		return level + 1 + 4 / pairSize;
	}
}
