/*
 * Timed mode: the ticker holds the seconds left, counts down in Update while the clock runs, and
 * ends the round when it reaches 0. The clock starts paused, each selection resumes it, and
 * seeCards and gameOver pause it. Rewards either add 10 seconds or show all cards at a cost of 5
 * seconds. On a win, the remaining whole seconds are submitted as the level score.
 */
using UnityEngine;
using UnityEngine.UI;


public class InTimeGameController : GameController
{
    public AudioClip[] tickerSounds;
    /// <summary>
    /// The next whole second at which a tick sound plays, counting down from 5.
    /// </summary>
    private float audioTickerTime;

    public AudioClip[] loseSound;

    private bool tickerPaused;



    protected override void Awake()
    {
        gameType = Constants.gameTypes.InTimeGame;

        

        base.Awake();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ScenesHelper.Load("Levels", "game", "InTimeGame");
        }
        else if (!isGameOver && !tickerPaused)
        {
            ticker -= Time.deltaTime;

            // Each time the ticker drops past audioTickerTime a tick plays and the mark moves down
            // by one, so ticks sound at 5, 4, 3, 2, 1 and 0 seconds left.
            if (ticker <= audioTickerTime)
            {
                audioTickerTime--;
                AudioHelper.playRandomSound(tickerSounds, audioSource);
                if (ticker <= 0)
                {
                    AudioHelper.playRandomSound(loseSound, audioSource);
                    gameOver();
                    // Clamped so the display shows 0 rather than a negative time.
                    ticker = 0;
                }
            }

            renderTickerText();
        }
        
        base.Update();


    }

    public override void startGame(int level)
    {
        base.startGame(level);
    }

    protected override void initTicker()
    {
        // Level 1 has 5 sets, giving 5 + 25 / 2 = 17.5 seconds, shown as 18.
        ticker = 5 + pairsToWin * pairsToWin / 2.0f;
        audioTickerTime = 5.0f;
        // The clock stays paused until the first selection resumes it.
        tickerPaused = true;
    }

    protected override void renderTickerText()
    {
        GameObject[] tickerTexts = GameObject.FindGameObjectsWithTag("ticker");
        Text ct = tickerTexts[0].GetComponent<Text>();
        ct.text = "" + Mathf.Ceil(ticker);
    }

    protected override void evaluateHighscore()
    {
        // The remaining time is truncated to whole seconds, so 7.8 seconds scores 7.
        if (playerProgressDao.SubmitNewHighestPlayerScore(Constants.gameTypes.InTimeGame.ToString(), level, (int)ticker))
        {
            newHighscore = true;
        }
    }

    protected override void updateTicker()
    {
    }

    public override void pause()
    {
        tickerPaused = true;
        base.pause();
    }

    public override void resume()
    {
        tickerPaused = false;
        base.resume();
    }

    public override void rewardRewarded()
    {

        Debug.Log("InTimeGameController rewardRewarded");

        if (currentRewardType == AdMobController.RewardType.MoreTime)
        {
            // The extra time reopens a lost game: isGameOver is cleared, the last-seconds ticks
            // start again and the panel is hidden.
            ticker += 10f;
            audioTickerTime = 5.0f;
            renderTickerText();
            isGameOver = false;
            controlPanelController.showControlPanel(false);
        }
        else if (currentRewardType == AdMobController.RewardType.SeeCards)
        {
            Debug.Log("currentRewardType received");
            // Seeing the cards costs 5 seconds; checkLoseWin runs first, so a cost that empties
            // the clock ends the round.
            ticker -= 5f;
            checkLoseWin();
            renderTickerText();
            executeSeeCards();
        }
        else
        {
            Debug.Log("intimegamecontroller unknown rewardtype");
            Debug.Log(currentRewardType);
            base.rewardRewarded();
        }
    }

    public override void seeCards()
    {
        // Pausing stops the clock while the video plays.
        pause();
        base.seeCards();
    }

    public override void testSeeCards()
    {
        currentRewardType = AdMobController.RewardType.SeeCards;
        // Calls the base handler directly, so the SeeCards branch above, with its time cost, does
        // not run.
        base.rewardRewarded();
    }

    public override void makeSelection(GameObject card)
    {
        // Each selection restarts the clock, including the first one of a round.
        resume();
        base.makeSelection(card);
    }

    public override void gameOver()
    {
        // Pauses the clock and shows the lost panel without calling the base gameOver, so
        // isGameOver keeps its value.
        pause();
        controlPanelController.gameOver();
    }




}
