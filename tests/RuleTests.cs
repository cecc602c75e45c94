using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void CombinationPaysFiveTenTwentyFiftyAndTheDoublePowerTwice()
    {
        // Each pair is a combo value and the sen one coin should pay: combo 0 pays 5 and combo 3
        // pays 50; with the double power bought, combo 3 pays 100.
        foreach (int[] iCase in new[] { new[] { 0, 5 }, new[] { 1, 10 }, new[] { 2, 20 }, new[] { 3, 50 } })
            Assert.Equal(iCase[1], ScoreOfACoin(iCase[0], false));
        Assert.Equal(100, ScoreOfACoin(3, true));
    }

    static int ScoreOfACoin(int iCombo, bool isDouble)
    {
        // Restarting before each case gives every combo its own new round, so sen and combo left
        // by the previous case cannot leak in.
        Restart();
        StartRound();
        Score scScore = Manager<Score>();
        if (isDouble)
        {
            // Gives enough sen to buy the double power, then clears it so the returned iSen is
            // only this coin's pay.
            scScore.iSen = 100;
            Run("click ButtonDouble");
            scScore.iSen = 0;
        }
        Drop();
        Wait(0.8f);
        // The combo is set 0.8 s into the 1.5 s the coin is given to land, so the payout that
        // follows uses this value.
        scScore.iCombo = iCombo;
        Wait(0.7f);
        return scScore.iSen;
    }

    [Fact]
    public void FiveStepsRaiseTheMultiplierAndItsBonusSound()
    {
        StartRound();
        Score scScore = Manager<Score>();
        Drop();
        Wait(1.5f);
        Assert.Equal(1, scScore.iMultiplier);
        Drop();
        Wait(0.8f);
        // The first coin leaves the multiplier at 1; presetting the step count to 4 and the minus
        // timer to its full amount makes this coin the fifth step.
        scScore.iMultiplierAmount = 4;
        scScore.fMultiplierMinus = scScore.fMultiplierMinusAmount;
        Wait(0.7f);
        Assert.Equal(2, scScore.iMultiplier);
        Assert.Equal(1, scScore.iCombo);
        Assert.Equal(0, scScore.iMultiplierAmount);
        Assert.Equal("Bonus2", SoundManager.instance.asSound4.clip.name);
        Assert.Contains("sprite MultiplierNumber: Sprite_No1", Run("show"));
        Assert.Equal(4, Get<HandMoving>("Hand").fHandMove);
    }

    [Fact]
    public void TooFewCoinsShowTheNoticeAndBuyNothing()
    {
        // 30 coins are not enough for jar 2, so the notice appears and iTabung[2] stays 0, while
        // jar 1 still shows its price of 20.
        PlayerPrefs.SetInt("iCurrentCoin", 30);
        Load(1);
        Run("click ButtonShop", "click Tabung2", "click ButtonPrice");
        Assert.True(Active("InfoCoin"));
        Assert.Contains("text CoinAmount: 30", Run("show"));
        Assert.Equal(0, Get<BuyTabungManager>("TabungManager").iTabung[2]);
        Run("click ButtonClose");
        Assert.False(Active("TabungInfo"));
        Run("click Tabung1");
        Assert.False(Active("InfoCoin"));
        Assert.Contains("text TextPrice: 20", Run("show"));
    }

    [Fact]
    public void AnEmptyNameIsSavedWithTheScore()
    {
        ArriveFromAGame(75);
        GameObject goBox = GameObject.Find("NameBox");
        // Saving with an empty name keeps focus on the name box, yet the score of 75 still fills
        // the first row with a blank name.
        Run("click ButtonSave");
        Assert.Same(goBox, EventSystem().currentSelectedGameObject);
        Assert.Equal("\n\n", Get<tk2dTextMesh>("Names").text);
        Assert.Equal("75\n\n", Get<tk2dTextMesh>("Scores").text);
        Assert.False(Active("NameEntry"));
    }

    static UnityEngine.EventSystems.EventSystem EventSystem()
    {
        return UnityEngine.EventSystems.EventSystem.current;
    }

    [Fact]
    public void HighScoresKeepTheBestTenAcrossARestart()
    {
        Load(1);
        // Saves scores 10 through 120; after the restart only the best ten remain, 120 down to 30,
        // so 10 and 20 are dropped.
        for (int i = 1; i <= 12; i++)
            HighScoreManager._instance.SaveHighScore("P" + i, i * 10);
        Restart();
        Load(1);
        Run("click ButtonScore");
        Assert.Equal(string.Concat(Enumerable.Range(1, 10).Select(i => i + ".\n\n")), Get<tk2dTextMesh>("Rows").text);
        Assert.StartsWith("120\n\n110\n\n", Get<tk2dTextMesh>("Scores").text);
        Assert.EndsWith("30\n\n", Get<tk2dTextMesh>("Scores").text);
    }

    [Fact]
    public void FreezeStopsTheClockForFiveSeconds()
    {
        StartRound();
        Timer scTimer = Manager<Timer>();
        // 100 sen pays for the freeze, and the final check shows it was all spent.
        Manager<Score>().iSen = 100;
        Wait(1);
        Run("click ButtonStopTimer");
        float fTime = scTimer.fTime;
        Assert.True(Active("ScreenFreeze"));
        // At 4.8 s the clock is still frozen; one more second passes the five-second freeze and
        // time moves again.
        Wait(4.8f);
        Assert.Equal(fTime, scTimer.fTime);
        Wait(1);
        Assert.True(scTimer.fTime > fTime);
        Assert.Equal(0, Manager<Score>().iSen);
        Assert.Equal("PowerFreezeEnd", SoundManager.instance.asSound2.clip.name);
    }

    [Fact]
    public void JarSwapDrawsOnlyOwnedDesigns()
    {
        // Jars 3 and 7 are owned as well as jar 0, so after four swaps every jar sprite must show
        // one of these three designs.
        PlayerPrefs.SetInt("iTabung3", 1);
        PlayerPrefs.SetInt("iTabung7", 1);
        StartRound();
        Manager<Score>().iAmountToChange = 0;
        Frame();
        for (int i = 0; i < 4; i++)
        {
            Run("click ButtonSwap");
            Wait(1.2f);
        }
        Assert.Equal(4, Manager<Score>().iTabungMultiplier);
        string[] sOwned = { "Tabung0", "Tabung3", "Tabung7" };
        foreach (tk2dSprite tk2dJar in Object.FindObjectsOfType<tk2dSprite>().Where(s => s.gameObject.name == "TabungSprite"))
            Assert.Contains(tk2dJar.spriteName, sOwned);
    }

    [Fact]
    public void EveryThirdRoundOffersARewardedAdThatRestartsTheClock()
    {
        for (int iRound = 1; iRound <= 3; iRound++)
        {
            Restart();
            StartRound();
            // Setting fTime to 59.9 ends the round within the 2.5 s wait; because the PlayerPrefs
            // file survives Restart, the third round is counted as the third.
            Manager<Timer>().fTime = 59.9f;
            Wait(2.5f);
            Assert.Equal(iRound == 3, Active("ButtonRewardTime"));
            if (iRound < 3)
                Run("click ButtonHome");
        }
        Run("click ButtonRewardTime");
        // Watching the ad resets iRewardTime to 0, and closing it brings back the score HUD with
        // the clock running again.
        Assert.Contains("interstitial YOUR_ADMOB_REWARD_VIDEO_AD_UNIT_ID", AdScreen.OnScreen);
        Assert.Equal(0, PlayerPrefs.GetInt("iRewardTime"));
        Run("closead");
        Frame();
        Assert.False(Active("FinalScore"));
        Assert.True(Active("ScoreHud"));
        Wait(3);
        Timer scTimer = Manager<Timer>();
        Assert.False(scTimer.isGameEnd);
        Assert.True(scTimer.isGameStart);
        Assert.InRange(scTimer.fTime, 0.1f, 1.5f);
    }

    /// <summary>
    /// Plays a single engine frame.
    /// </summary>
    static void Frame()
    {
        Engine.Frame();
    }
}
