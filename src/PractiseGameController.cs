/*
 * Practice mode without a time limit. The ticker counts accepted selections up from 0, no high
 * score is kept, a round ends only by matching every set, and gameOver does nothing. Seeing the
 * cards is granted without cost.
 */
using UnityEngine;
using UnityEngine.UI;


public class PractiseGameController : GameController
{

    protected override void Awake()
    {
        gameType = Constants.gameTypes.PractiseGame;
        base.Awake();
    }


    void Update()
    {


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ScenesHelper.Load("Levels", "game", "PractiseGame");
        }

        base.Update();
    }

    protected override void initTicker()
    {
        ticker = 0;
    }

    public override void startGame(int level)
    {
        base.startGame(level);
        renderTickerText();
    }

    protected override void renderTickerText()
    {
        GameObject[] tickerTexts = GameObject.FindGameObjectsWithTag("ticker");
        Text ct = tickerTexts[0].GetComponent<Text>();
        ct.text = "" + ticker;
    }

    protected override void evaluateHighscore()
    {
    }

    public override void rewardRewarded()
    {

        Debug.Log("PractiseGameController rewardRewarded");

        if (currentRewardType == AdMobController.RewardType.SeeCards)
        {
            Debug.Log("currentRewardType received");
            executeSeeCards();
        }
        else
        {
            Debug.Log("practisegamecontroller unknown rewardtype");
            Debug.Log(currentRewardType);
            base.rewardRewarded();
        }
    }

    protected override void checkLoseWin()
    {
        // With no ticker check, the round can only end in victory.
        if (pairsToWin <= 0)
        {
            victory();
        }
    }

    protected override void updateTicker()
    {
        // Counts one per accepted selection, since makeSelection calls updateTicker for every
        // click it does not ignore.
        ticker++;
    }

    public override void gameOver()
    {
        return;
    }




}
