/*
 * Runs a card-matching round and is the base for the timed and practice modes, which supply the
 * ticker through four abstract methods. Awake registers the controller, reads the level from the
 * scene parameters and calls startGame. startGame resets the round state, asks DeckController for
 * determinePairNumber sets (level + 4 by default) and resets the ticker. Each click goes through
 * makeSelection: prepareJudgement fills the cardObjects slots, judge compares their typeIds once
 * all slots are filled and removes a match, and checkLoseWin ends the round when no sets remain or
 * the ticker runs out. Rewarded ads arrive through rewardRewarded, which subclasses extend for
 * each reward type.
 */
using Firebase.Analytics;

using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;


public abstract class GameController : MonoBehaviour {
	/// <summary>
	/// Static, so every controller instance locks the same object in makeSelection.
	/// </summary>
	private static readonly object _lock = new object();
	public static GameController instance;

	protected int level = 1;
	protected int pairSize = 2;

	protected int typeId1, typeId2;
	/// <summary>
	/// Selection slots of length pairSize, filled in click order and cleared on a match, or before
	/// the next selection after a mismatch.
	/// </summary>
	protected GameObject[] cardObjects;

	public float ticker;
	/// <summary>
	/// Sets still to be matched; judge decrements it, and checkLoseWin treats 0 or less as a win.
	/// </summary>
	public int pairsToWin;

	public DeckController deckController;
	public PlayerProgressDao playerProgressDao;
	public bool newHighscore;

	public AudioClip[] foundMatchSound;
	public AudioClip[] winSound;

	public AudioSource audioSource;
	public bool isGameOver;
	public bool isVictory;
	public bool isPaused;

	public AdMobController.RewardType currentRewardType;


	private int retryCount;
	/// <summary>
	/// Counts game starts for checkShowInterstitial; retry resets it to 0.
	/// </summary>
	protected int showInterstitialCount ;

	/// <summary>
	/// Set while a reward shows all cards; the next selection hides them again.
	/// </summary>
	private bool seeingCards;

	private GameObject seeCardsButton;




	/// <summary>
	/// True while every slot holds a card that was not removed, which is the case after a mismatch.
	/// </summary>
	private bool pairShown;

	public ControlPanelController controlPanelController;

    public Constants.gameTypes gameType;

    protected abstract void initTicker();
	protected abstract void renderTickerText();
	protected abstract void updateTicker();
	protected abstract void evaluateHighscore();


	protected virtual void Awake(){
		UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;

        // Registered before startGame, so the ad controller can route rewards to this round.
        AdMobController.Instance.gameController = this;




        if (instance == null) {
			instance = this;
		} else if (instance != this) {
			deckController.removeCard(this.gameObject.GetComponent<Card>());
		}
		string newLevel = ScenesHelper.getParam ("level");
		// When the level parameter is empty the default of 1 stays; int.Parse throws on text that
		// is not a number.
		if(!"".Equals(newLevel)){
			level = int.Parse (newLevel);
		}
        

        // Found before startGame because startGame hides this button.
        seeCardsButton =  GameObject.FindGameObjectsWithTag ("seecardsbutton") [0];
		startGame (level);

	}
	
	// Update is called once per frame
	protected virtual void Update () {

		// Checked every frame: the see-cards button is offered only while a rewarded video is
		// loaded and the control panel is closed.
		if (AdMobController.Instance.rewardBasedVideoLoaded() && !controlPanelController.isControlPanelShown()) {
			showSeeCardsButton();
		}else {
			hideSeeCardsButton();
		}


	}

	public int getLevel(){
		return level;
	}

	protected virtual int determinePairNumber(){
		// Level 1 gives 5 sets and level 35 gives 39.
		return level + 4;
	}

	public virtual void startGame(int level){
        Debug.Log ("startGame");


		// Set before populateDeck and initTicker, since both read it.
		pairsToWin = determinePairNumber ();
		pairShown = false;
		newHighscore = false;
		isVictory = false;
		isGameOver = false;
		isPaused = false;
		cardObjects = new GameObject[pairSize];
		for (int i = 0; i < cardObjects.Length; i++) {
			cardObjects [i] = null;
		}


		// The deck holds pairsToWin types of pairSize cards each, which is 10 cards on level 1.
		deckController.populateDeck (pairSize, pairsToWin);

		initTicker ();
		renderTickerText ();
		renderLevelText ();
		enableMenuButton ();

		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelStart, "Game", this.ToString());


		hideSeeCardsButton ();
		checkShowInterstitial ();
	}



	protected void renderLevelText(){
        Debug.Log ("renderLevelText");

		GameObject[] levelTexts = GameObject.FindGameObjectsWithTag ("leveltext");
		Text levelText = levelTexts [0].GetComponent<Text>();
		levelText.text = "Level " +level;
	}

	protected virtual bool prepareJudgement(GameObject cardObj){
        Debug.Log ("prepareJudgement");
		Card card = cardObj.GetComponent<Card>();
		// A mismatched set is still face up; it is turned back, re-enabled and cleared before this
		// card is placed.
		if(pairShown){
			for(int i = 0 ; i <cardObjects.Length ;i++){
				Card c = cardObjects[i].GetComponent<Card>();
				c.turnFrontToBack();
				c.disabled=false;
				cardObjects[i] = null;
			}
			pairShown = false;
		}

		for (int i = 0; i < cardObjects.Length; i++) {
			if (cardObjects [i] == null) {
				cardObjects [i] = cardObj;
				// A disabled card makes makeSelection ignore further clicks on it while it is
				// selected.
				card.disabled = true;
				if(!seeingCards){
					card.turnBackToFront ();
				}
				// With pairSize 2, the first click fills slot 0 and returns false, and the second
				// fills slot 1 and returns true.
				if (i == cardObjects.Length - 1) {
					pairShown = true;
				} else {
					pairShown = false;
				}
				break;
			}
		}
		return pairShown;
	}

	public virtual void makeSelection(GameObject card){
        lock (_lock) {
            Debug.Log("makeSelection");
            // Selected and otherwise disabled cards are ignored before the ticker changes.
            if (card.GetComponent<Card>().disabled)
            {
                return;
            }


            // The ticker is updated for every accepted click, before any judgement.
            updateTicker();
            renderTickerText();
            if (seeingCards)
            {
                // Leaving the shown-cards state first hides all cards except the current selection
                // and this one.
                executeUnSeeCards(card);
            }
            if (prepareJudgement(card))
            {
                judge();
                // Re-enables the cards of a mismatched set, which stay in their slots face up
                // until the next click.
                enableCardsObjects();
            }
            checkLoseWin();

        }



    }

	private void enableCardsObjects(){
		for (int i = 0; i < cardObjects.Length; i++) {
			if (cardObjects [i] != null) {

				Card c = cardObjects[i].GetComponent<Card>();
				c.disabled=false;

			}
		}
	}


	protected virtual void checkLoseWin(){
        Debug.Log ("checkLoseWin");
        // A win is checked first, so clearing the last set with the ticker at 0 still counts as
        // victory.
        if (pairsToWin <= 0)
        {
            victory();
        }else if(0 >= ticker){
            gameOver();
        }
	}

	public void renderClickText(){
        Debug.Log ("renderClickText");

		GameObject[] c = GameObject.FindGameObjectsWithTag ("clickcount");
		Text ct = c[0].GetComponent<Text>();
		ct.text = ""+ (ticker);
	}

	protected virtual void judge(){
        Debug.Log ("judge");
        bool win = true;
        // Every card is compared with the first slot; a single different typeId makes the set a
        // mismatch.
        Card c1 = cardObjects[0].GetComponent<Card>();
        for (int i = 1; i < pairSize; i++)
        {
            if(cardObjects [i]==null){
                Debug.Log("JUDGE AGAINST NULL SHOULD NEVER HAPPEN!");
            }

            Card c2 = cardObjects [i].GetComponent<Card>();
            if(c1.typeId != c2.typeId){
                win=false;
                break;
            }
        }
        if (win)
        {
            AudioHelper.playRandomSound(foundMatchSound, audioSource);
            // remove cards
            for(int i=0;i<cardObjects.Length;i++)
            {
                // On a match every card in the set leaves the deck and its slot is cleared, so the
                // next click starts a new set.
                deckController.removeCard(cardObjects[i].GetComponent<Card>());
                cardObjects[i]=null;
            }
            pairsToWin--;
            pairShown=false;
        }
	}

    public virtual void nextLevel() {
        // Levels stop at 35; on level 35 nothing happens except a log line.
        if (35 > level)
        {
            Debug.Log("nextLevel");

            level++;
            startGame(level);
            controlPanelController.showControlPanel(false);
        }else{
            Debug.Log("Current level is 35");

        }


    }

	/// <summary>
	/// An interstitial is shown on every second game start, and retry uses its own separate
	/// counter; an ad shown on retry starts the count of game starts again.
	/// </summary>
	public void checkShowInterstitial(){
		showInterstitialCount++;
		if (showInterstitialCount % 2 == 0) {
			AdMobController.Instance.ShowInterstitial ();
		}
	}


	public virtual void pause(){
		isPaused = true;
	}

	public virtual void resume(){
		isPaused = false;
	}

    public virtual void victory(){

        isGameOver = true;
        isVictory = true;
        AudioHelper.playRandomSound(winSound, audioSource);
        disableMenuButton();

        // Runs before the control panel call, so newHighscore is already set when
        // controlPanelController.victory runs.
        evaluateHighscore();

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelEnd, "Game", this.ToString());

        controlPanelController.victory();


    }

    protected void disableMenuButton(){

        Debug.Log("disableMenuButton");
        GameObject[] menuButtons = GameObject.FindGameObjectsWithTag ("menubutton");
		Button button = menuButtons[0].GetComponent<Button>();
		button.interactable = false;
	}

	protected void enableMenuButton(){
        Debug.Log("enableMenuButton");
        GameObject[] menuButtons = GameObject.FindGameObjectsWithTag ("menubutton");
		Button button = menuButtons[0].GetComponent<Button>();
		button.interactable = true;
	}



	public virtual void testSeeCards(){
		// The test methods set a reward type and call rewardRewarded directly, without showing a
		// video.
		currentRewardType = AdMobController.RewardType.SeeCards;
		rewardRewarded ();
	}

	public void testMoreTime(){
		currentRewardType = AdMobController.RewardType.MoreTime;
		rewardRewarded ();
	}

	public void testMoreClicks(){
		currentRewardType = AdMobController.RewardType.MoreClicks;
		rewardRewarded ();
	}



	public virtual void rewardRewarded(){
		Debug.Log ("GameController::rewardRewarded");
		// Subclasses fall through to here for reward types they do not handle; this requests the
		// next rewarded video and logs the type as unsupported.
		AdMobController.Instance.RequestRewardBasedVideo ();

		Debug.Log ("GameController Rewardtype not supported.");

	}

	public virtual void executeSeeCards(){

		// Shows every card in the deck face up until the next selection.
		foreach (Card c in deckController.cards) {
			c.show ();
		}
		seeingCards = true;


	}

	private void executeUnSeeCards (GameObject card){


		foreach (Card c in deckController.cards) {

			// Slots 0 and 1 are read directly, so this expects a pairSize of at least 2; the
			// current selection and the clicked card stay visible.
			if (!c.gameObject.Equals (cardObjects [0]) && !c.gameObject.Equals (cardObjects [1])&& !c.gameObject.Equals (card)) {
				c.hide ();

				Debug.Log ("UNSEERING card");
			} else {
				Debug.Log ("not unseeing card");
			}

		}
		seeingCards = false;

	}

	public virtual void showRewardBasedVideo(AdMobController.RewardType t){
        Debug.Log ("showRewardBasedVideo");

		AdMobController.Instance.ShowRewardBasedVideo (t);

	}

	public void retry(){
		// Every second retry shows an interstitial.
		retryCount++;
		if (retryCount % 2 == 0) {
			AdMobController.Instance.ShowInterstitial ();
			// The retry's ad counts for the start too, so startGame does not show another.
			showInterstitialCount = 0;
		}

		initTicker ();
		startGame (level);
	}

	public virtual void gameOver(){
        Debug.Log("gameOver");
        isGameOver = true;

		disableMenuButton ();
		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelEnd, "Game", this.ToString());

		controlPanelController.gameOver ();
	}

	public virtual void seeCards(){

        Debug.Log("seecards");

		showRewardBasedVideo (AdMobController.RewardType.SeeCards);

	}

	public void hideSeeCardsButton(){

		SpriteRenderer sr = seeCardsButton.GetComponent<SpriteRenderer> ();
		// Hides the button by making it transparent and deactivating it; showSeeCardsButton fades
		// it in again only while it is inactive.
		sr.color = new Color (0, 0, 0, 0);

		seeCardsButton.SetActive (false);
	}

	public void showSeeCardsButton(){
		// A shown button is already fading in, so only a hidden one starts the fade.
		if (!seeCardsButton.activeSelf) {
			StartCoroutine ("FadeIn");
		}
	}



	IEnumerator FadeIn() 
	{
		float t = 0;
		// Alpha rises in steps of 0.1, one step per zero-second wait, until t passes 1.1; the
		// button is activated on the first step.
		while(t < 1.1f)
		{
			seeCardsButton.GetComponent<SpriteRenderer>().color = new Color(1,1,1,t);

			seeCardsButton.SetActive (true);

			yield return new WaitForSeconds(0f);
			t += 0.1f;
		}
	}


	public void exit(){
		// Loads the Menu scene through SceneManager directly rather than through ScenesHelper.
		SceneManager.LoadScene ("Menu");
	}


}
