/*
 * Runs the classic mode, where the player gets six turns per pair. The ticker starts at zero and
 * goes up by one each turn, and the on-screen text shows the turns left. checkLoseWin declares
 * victory once no pairs remain, or game over once the ticker reaches the limit. Rewarded videos
 * can add turns or reveal cards, and evaluateHighscore submits the turns taken as the level's
 * lowest score.
 */
using UnityEngine;
using Firebase.Analytics;


	public class ClassicGameController : GameController
	{
		//specs
		//#clicks = 2 * pair * 3 
		private int maxClicks;

		public ClassicGameController ()
		{
		}

		protected override void Awake() {
			gameType = Constants.gameTypes.ClassicGame;
			base.Awake ();
		}

		void Update () {
			if(Input.GetKeyDown (KeyCode.Escape)){
				//Android back button detected
				ScenesHelper.Load("Levels", "game", "ClassicGame");
			} 
			base.Update ();
		}

		protected override void initTicker(){
			ticker = 0;
		}

		public override void startGame (int level)
		{
			base.startGame (level);
			// This runs after base.startGame so that it uses the pairsToWin that call leaves; with
			// 4 pairs the limit is 2*4*3 = 24 turns.
			maxClicks = 2 * pairsToWin * 3;
			renderTickerText ();
		}

		protected override void renderTickerText ()
		{
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag ("ticker");
			UnityEngine.UI.Text tickerText = gameObjects[0].GetComponent<UnityEngine.UI.Text> ();
			// Shows the turns left rather than the turns taken: with 24 max and 5 turns taken it
			// displays 19. Only the first object tagged ticker is written.
			tickerText.text = "" + (maxClicks - ticker);
		}

		protected override void evaluateHighscore ()
		{
			//submit new lowest score
			if(playerProgressDao.SubmitNewLowestPlayerScore(Constants.gameTypes.ClassicGame.ToString(), level, (int) this.ticker))
            {
				newHighscore = true;
			}
		}

		public override void rewardRewarded(){
			Debug.Log ("ClassicGameController rewardRewarded");
			if (currentRewardType == AdMobController.RewardType.MoreClicks) {
				// Ten extra turns; isGameOver is cleared and play resumes, so the ticker can keep
				// counting past the old limit.
				maxClicks = maxClicks + 10;
				renderTickerText ();
				isGameOver = false;
				resume ();
				controlPanelController.showControlPanel(false);
			}else if(currentRewardType == AdMobController.RewardType.SeeCards){
				Debug.Log ("currentRewardType received");
				// Gives a quarter of the limit as extra turns; with 24 max, the limit grows by 6. The
				// ticker keeps the turns taken, which is the score.
				maxClicks = maxClicks + (int)(maxClicks * 0.25);
				// Re-checks win and loss against the raised limit before the new count is shown.
				checkLoseWin();
				renderTickerText ();
				executeSeeCards ();
			}else{
				Debug.Log("classicgamecontroller unknown rewardtype");
				Debug.Log(currentRewardType);
				base.rewardRewarded ();
			}
		}

		protected override void checkLoseWin(){
			if (pairsToWin <= 0) {
				victory ();
			}else if(ticker >= maxClicks){
				gameOver ();
			}
		}

		protected override void updateTicker(){
			ticker++;
		}

		public override void gameOver(){
			controlPanelController.gameOver ();
			FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelEnd,"Game", this.ToString());
		}
	}
