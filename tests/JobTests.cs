/*
 * Plays the game's jobs end to end, each fact starting from a scene loaded by build index: 0 the
 * splash, 1 the main menu, 2 the round with its tutorial, and 3 the scene Home leads to, which
 * shows the end-of-game interstitial and then returns to 1. Tests steer through the inherited Play
 * helpers, mostly with text commands to Run ("click", "type", "show", "closead"). They then check
 * the scene index, active objects, component fields, saved PlayerPrefs and AdScreen.OnScreen.
 * PlayerPrefs are set before Load so the scene finds them when it loads, and static fields such as
 * Timer.isFromScene are set by hand where a test depends on them.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of the game, played from a freshly loaded scene.</summary>
public class JobTests : Play
{
    [Fact]
    public void SplashPlaysItsSoundAndOpensTheMenuASecondLater()
    {
        // Scene 0 is still showing after 0.5 seconds and scene 1 is showing after another 0.6, so
        // the switch to the menu falls between 0.5 and 1.1 seconds, around the one-second delay.
        Load(0);
        Wait(0.5f);
        Assert.Contains("audio SoundManager: SplashSound", Run("show"));
        Assert.Equal(0, Scene);
        Wait(0.6f);
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void MainMenuOpensPanelsAndPlayStartsTheGame()
    {
        Load(1);
        Run("click ButtonShop");
        Assert.True(Active("ShopMenu"));
        Run("click ButtonBack", "click ButtonScore");
        Assert.True(Active("ScoreMenu"));
        Assert.False(Active("MainMenu"));
        Run("click ButtonBack");
        Assert.True(Active("MainMenu"));
        // Play does not switch the scene at once: scene 1 holds until the 0.6-second wait has
        // passed.
        Run("click ButtonPlay");
        Assert.Equal(1, Scene);
        Wait(0.6f);
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void ShopBuysADesignThatTheGameThenDrawsFrom()
    {
        // The shop shows iCoinAmount plus iCurrentCoin, 12 + 18 = 30; buying the design priced 20
        // leaves 10, which is later saved back as iCurrentCoin.
        PlayerPrefs.SetInt("iCoinAmount", 12);
        PlayerPrefs.SetInt("iCurrentCoin", 18);
        Load(1);
        Run("click ButtonShop", "click Tabung1");
        Assert.Contains("text CoinAmount: 30", Run("show"));
        Assert.Contains("text TextPrice: 20", Run("show"));
        Run("click ButtonPrice");
        Assert.Contains("text CoinAmount: 10", Run("show"));
        // The bought design is drawn in plain white, and its info panel is closed.
        Assert.Equal(Color.white, Get<tk2dSprite>("Tabung1").color);
        Assert.False(Active("TabungInfo"));
        Run("click ButtonBack", "click ButtonPlay");
        Wait(0.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("iTabung1"));
        Assert.Equal(10, PlayerPrefs.GetInt("iCurrentCoin"));
        Frame();
        // The round's list of coin-box designs holds Tabung0 and, after the purchase, Tabung1, in
        // that order.
        Assert.Equal(new[] { "Tabung0", "Tabung1" }, Manager<AddCoinList>().goTypeCoinBox.Select(go => go.name));
    }

    [Fact]
    public void ShopRewardPlaysTheAdAndCountsTheCoinsUp()
    {
        PlayerPrefs.SetInt("iCurrentCoin", 100);
        PlayerPrefs.SetInt("iAmountReward", 4);
        PlayerPrefs.SetInt("iAmountRandomReward", 5);
        Load(1);
        Run("click ButtonShop");
        Assert.True(Active("ButtonReward"));
        Tap("ButtonReward");
        Assert.Contains("interstitial YOUR_ADMOB_REWARD_VIDEO_AD_UNIT_ID", AdScreen.OnScreen);
        Run("closead");
        Wait(1);
        // The shop reads 150 a second after the ad is closed, starting from the 100 set above, and
        // the reward button is then hidden.
        Assert.Contains("text CoinAmount: 150", Run("show"));
        Assert.False(Active("ButtonReward"));

        // A reward left unpressed on its load is offered again on the next one.
        Restart();
        PlayerPrefs.SetInt("iAmountReward", 5);
        PlayerPrefs.SetInt("iAmountRandomReward", 5);
        Load(1);
        Run("click ButtonShop");
        Assert.True(Active("ButtonReward"));
    }

    [Fact]
    public void HighScoresSaveTheRoundsScoreUnderTheTypedNameAndOutliveTheProgram()
    {
        ArriveFromAGame(340);
        Assert.True(Active("NameEntry"));
        Run("type NameText Ana", "click ButtonSave");
        // With one saved entry, the Names, Scores and Rows texts each hold that entry followed by
        // two line breaks.
        Assert.Equal("Ana\n\n", Get<tk2dTextMesh>("Names").text);
        Assert.Equal("340\n\n", Get<tk2dTextMesh>("Scores").text);
        Assert.True(Get<Collider>("ButtonBack").enabled);

        Restart();
        // The flag is static, so it is set by hand before the menu loads; ButtonHome in the round
        // sets it to true, as the final-score test checks.
        Timer.isFromScene = false;
        Load(1);
        Run("click ButtonScore");
        Assert.Equal("1.\n\n", Get<tk2dTextMesh>("Rows").text);
        Assert.Equal("Ana\n\n", Get<tk2dTextMesh>("Names").text);
    }

    [Fact]
    public void AdsShowTheBannersAndTheEndOfGameInterstitial()
    {
        Load(1);
        Frame();
        // One frame after the menu loads, a single banner is on screen. Play clears it, the round
        // then shows one ad, and the tutorial's Start clears that one.
        Assert.Equal(new[] { "banner YOUR_ADMOB_BANNER_AD_UNIT_ID" }, AdScreen.OnScreen);
        Run("click ButtonPlay");
        Assert.Empty(AdScreen.OnScreen);
        Wait(0.6f);
        Frame();
        Assert.Single(AdScreen.OnScreen);
        // Four clicks on Right reach the fifth tutorial page, the only page on which Start's
        // collider is enabled, as the tutorial test shows.
        Run("click ButtonRight", "click ButtonRight", "click ButtonRight", "click ButtonRight", "click ButtonStart");
        Assert.Empty(AdScreen.OnScreen);

        // Scene 3 shows the end-of-game interstitial within a second and stays until the ad is
        // closed; closing it returns to the menu with the score panel open.
        Load(3);
        Wait(1);
        Assert.Equal(new[] { "interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID" }, AdScreen.OnScreen);
        Assert.Equal(3, Scene);
        Run("closead");
        Frame();
        Assert.Equal(1, Scene);
        Assert.True(Active("ScoreMenu"));
        Assert.False(Active("MainMenu"));
    }

    [Fact]
    public void TutorialPagesThroughFivePagesAndStartEndsIt()
    {
        Load(2);
        Frame();
        Assert.Contains("sprite TutorialScreen: TutorScreenOne", Run("show"));
        // Three Rights from page one reach page four, where Start stays disabled. A fourth reaches
        // page five and enables it. Going back to page four does not disable it again, because the
        // later click on Start still ends the tutorial.
        Run("click ButtonRight", "click ButtonRight", "click ButtonRight");
        Assert.Contains("sprite TutorialScreen: TutorScreenFour", Run("show"));
        Assert.False(Get<Collider>("ButtonStart").enabled);
        Run("click ButtonRight");
        Assert.Contains("sprite TutorialScreen: TutorScreenFive", Run("show"));
        Assert.True(Get<Collider>("ButtonStart").enabled);
        Run("click ButtonLeft");
        Assert.Contains("sprite TutorialScreen: TutorScreenFour", Run("show"));
        Run("click ButtonStart");
        Assert.False(Active("Tutorial"));
        Assert.True(Active("ButtonPause"));
    }

    [Fact]
    public void RoundClockCountsDownRunsAndEndsTheGame()
    {
        StartRound();
        Assert.True(Get<HandMoving>("Hand").isGameStart);
        Timer scTimer = Manager<Timer>();
        Wait(1);
        // One second into the round, Sprite_No3 has been scaled to zero and TimerGo has played.
        Assert.Equal(Vector3.zero, Get<Transform>("Sprite_No3").localScale);
        Assert.Contains("audio SoundManager: TimerGo", Run("show"));
        // TimerDown is heard by 51 seconds with the round still running. By 61 seconds the round
        // has ended: GameOver is shown, the end music plays and the hand has stopped.
        Wait(50);
        Assert.Contains("audio SoundManager: TimerDown", Run("show"));
        Assert.False(scTimer.isGameEnd);
        Wait(10);
        Assert.True(scTimer.isGameEnd);
        Assert.True(Get<MeshRenderer>("GameOver").enabled);
        Assert.Contains("audio SoundManager: EndGameMusic (music)", Run("show"));
        Assert.False(Get<HandMoving>("Hand").isGameStart);
    }

    [Fact]
    public void CoinDropsScoresAndSettlesInTheJarOrFadesBesideIt()
    {
        StartRound();
        Drop();
        GameObject goCoin = GameObject.Find("Coin(Clone)");
        // The loop is capped at 60 frames, so a coin that never clears isRotate cannot hang the
        // test.
        for (int i = 0; i < 60 && goCoin.GetComponent<CoinDrop>().isRotate; i++)
            Frame();
        // Spun to near 360 when it starts to straighten: it turns the short way, up to 360.
        goCoin.transform.eulerAngles = new Vector3(0, 0, 350);
        Wait(1.5f);
        Assert.InRange(goCoin.transform.eulerAngles.z, 359, 360);
        // Each coin that lands in the jar adds 5 to iSen and is re-parented under the first jar's
        // CoinHolder.
        Assert.Equal(5, Manager<Score>().iSen);
        Assert.Same(GameObject.Find("TabungHolder1/CoinHolder").transform, goCoin.transform.parent);
        Wait(2);
        // Two seconds later the coin is frozen: it is kinematic and its CoinDrop is switched off.
        Assert.True(goCoin.GetComponent<Rigidbody>().isKinematic);
        Assert.False(goCoin.GetComponent<CoinDrop>().enabled);

        Drop(false);
        // Filtering on enabled leaves out the first coin, whose CoinDrop was shown disabled above,
        // so Single finds just the coin that missed.
        CoinDrop scMiss = Object.FindObjectsOfType<CoinDrop>().Single(c => c.enabled && c.fCallOnce > 0);
        Wait(4);
        // The test uses == null rather than is null, because a destroyed Unity object compares
        // equal to null while the reference remains. The missed coin adds nothing, so iSen stays
        // 5.
        Assert.True(scMiss == null);
        Assert.Equal(5, Manager<Score>().iSen);
    }

    [Fact]
    public void ScoreCountsACoinAndStartsACombinationThatRunsOut()
    {
        StartRound();
        Score scScore = Manager<Score>();
        Drop();
        Wait(1.5f);
        // One coin gives iSen 5, shown four digits wide as 0005, and starts a combination with one
        // coin counted. After 4 more seconds without a coin the combination lapses and both
        // multiplier counts return to 0.
        Assert.Equal(5, scScore.iSen);
        Assert.True(scScore.isMultiplier);
        Assert.Equal(1, scScore.iAmountCoinInBoxScore);
        string sShow = Run("show");
        Assert.Contains("text Score: 0005", sShow);
        Assert.Contains("audio SoundManager: Score", sShow);
        Wait(4);
        Assert.False(scScore.isMultiplier);
        Assert.Equal(0, scScore.iMultiplier);
        Assert.Equal(0, scScore.iMultiplierAmount);
    }

    [Fact]
    public void FullJarSwapsForTheNextOne()
    {
        StartRound();
        Score scScore = Manager<Score>();
        // A jar that swaps after one coin, so a single drop fills it.
        scScore.iAmountToChange = 1;
        Drop();
        Wait(1.2f);
        // The TabungSfxMasuk clone is alive at 1.2 seconds and gone by 2.2.
        Assert.True(Active("TabungSfxMasuk(Clone)"));
        Wait(1);
        Assert.False(Active("TabungSfxMasuk(Clone)"));
        Assert.True(Active("TabungHolder1/TabungGlow"));
        // The full jar's sprite alpha is 105 of 255, read through the Color to Color32 conversion,
        // which rounds.
        Assert.Equal(105, ((Color32)Get<tk2dSprite>("TabungHolder1/TabungSprite").color).a);
        GameObject goFull = GameObject.Find("TabungHolder1");
        Assert.True(Active("ButtonSwap"));
        // Scales whose Lerp end is not the end value to the bit: the button keeps pulsing.
        ButtonSwap scSwap = Get<ButtonSwap>("ButtonSwap");
        scSwap.vButton1 = new Vector3(0.7f, 0.7f, 1);
        scSwap.vButton2 = new Vector3(1.9f, 1.9f, 1);
        Wait(1.2f);
        float fScale = scSwap.tButton.localScale.x;
        Frame();
        Assert.NotEqual(fScale, scSwap.tButton.localScale.x);
        Run("click ButtonSwap");
        Assert.False(Active("ButtonSwap"));
        // Swapping counts one jar multiplier, shown two digits wide as 01. Within 1.5 seconds the
        // full holder is destroyed, the next TabungHolder1 sits at x = 0, and two
        // CoinBoxHolder-tagged objects remain.
        Assert.Equal(1, scScore.iTabungMultiplier);
        Wait(1.5f);
        Assert.True(goFull == null);
        GameObject goNext = GameObject.Find("TabungHolder1");
        Assert.Equal(0, goNext.transform.position.x);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("CoinBoxHolder").Length);
        Assert.Contains("text TabungMultiplierText: 01", Run("show"));
    }

    [Fact]
    public void PowerUpsCostTheRoundsMoneyAndLastTheirTime()
    {
        StartRound();
        Score scScore = Manager<Score>();
        PowerPurchase scPower = Manager<PowerPurchase>();
        Timer scTimer = Manager<Timer>();
        scScore.iSen = 1000;
        Wait(1.5f);
        float fTime = scTimer.fTime;
        Tap("ButtonTimer");
        Assert.InRange(scTimer.fTime, fTime - 1, fTime - 0.9f);
        // ButtonTimer costs 100 (1000 to 900), takes between 0.9 and 1 off fTime, which counts up,
        // and raises its own price to 110.
        Assert.Equal(900, scScore.iSen);
        Assert.Equal(110, scPower.iPriceTime);

        Run("click ButtonCoin");
        Assert.True(Active("TabungHolder1/Magnet"));
        Drop(false);
        Wait(1.5f);
        // 900 - 805 = 95, so the magnet costs 100 and pulls the missed coin in for 5. The closing
        // iMoneySpend of 400 = 100 + 100 + 200 bears out the 100.
        Assert.Equal(805, scScore.iSen);
        Wait(5);
        Assert.False(PowerPurchase.isPriceMagnet);
        Assert.Equal(300, scPower.iPriceMagnet);

        Run("click ButtonStopTimer", "click ButtonDouble");
        // Stop and double together cost 200 (805 to 605). Afterwards stop is priced 150 and double
        // 200, and double runs on after stop has ended, finishing within a further 5 seconds.
        Assert.Equal(605, scScore.iSen);
        Assert.True(scTimer.isPowerTimerStop);
        Wait(5.2f);
        Assert.False(scTimer.isPowerTimerStop);
        Assert.Equal(150, scPower.iPriceStop);
        Assert.True(scPower.isPriceDouble);
        Wait(5);
        Assert.False(scPower.isPriceDouble);
        Assert.Equal(200, scPower.iPriceDouble);
        Assert.Equal(400, scPower.iMoneySpend);
    }

    [Fact]
    public void FinalScoreIsShownAndSavedAfterTheRound()
    {
        StartRound();
        Drop();
        Wait(1.5f);
        Manager<Score>().iSen += 100;
        Run("click ButtonTimer");
        Manager<Score>().iTabungMultiplier = 2;
        // fTime counts up (the pause test sees it grow by more than 0.9 in a second), so setting
        // it to 59 brings the round to its end within the 3.5-second wait.
        Manager<Timer>().fTime = 59;
        Wait(3.5f);
        Assert.True(Active("FinalScore"));
        Assert.False(Active("ScoreHud"));
        Assert.Contains("text FinalScoreText: 205", Run("show"));
        // Only the ButtonTimer purchase was made, so the money spent shows as 100.
        Assert.Contains("text FinalMoneySpend: 100", Run("show"));
        Assert.Equal(205, PlayerPrefs.GetInt("iFinalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("iCoinAmount"));
        Assert.False(Active("ButtonRewardTime"));
        Run("click ButtonHome");
        // Home leads to scene 3 and sets the static Timer.isFromScene.
        Assert.Equal(3, Scene);
        Assert.True(Timer.isFromScene);
    }

    [Fact]
    public void PauseStopsTheRoundResumeGoesOnHomeLeaves()
    {
        StartRound();
        Timer scTimer = Manager<Timer>();
        Run("click ButtonPause");
        float fTime = scTimer.fTime;
        Wait(2);
        // While paused, fTime does not change over 2 seconds; after Resume, one second adds more
        // than 0.9.
        Assert.Equal(fTime, scTimer.fTime);
        Assert.True(Active("PauseMenu"));
        Run("click ButtonResume");
        Wait(1);
        Assert.True(scTimer.fTime > fTime + 0.9f);
        Run("click ButtonPause", "click ButtonHome");
        Assert.Equal(3, Scene);
        // Time.timeScale is a static that outlives the scene, and it is 1 again after leaving from
        // the pause menu.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SoundPlaysEveryClipOnTheOneSoundManagersChannels()
    {
        Load(0);
        SoundManager scSound = SoundManager.instance;
        Wait(1.2f);
        Assert.Equal(1, Scene);
        Frame();
        // After the splash switches to scene 1, the same SoundManager is still in use, it is the
        // only one, and it still holds the splash clip.
        Assert.Same(scSound, SoundManager.instance);
        Assert.Single(Object.FindObjectsOfType<SoundManager>());
        Assert.Equal("SplashSound", scSound.asSound.clip.name);
        Restart();
        StartRound();
        Drop();
        Wait(1.5f);
        // SoundManager.instance is read again after Restart, because the earlier reference need
        // not be the one in use now. Each clip plays on its own channel, and the music channel
        // loops.
        scSound = SoundManager.instance;
        Assert.Equal("CoinDrop", scSound.asSound.clip.name);
        Assert.Equal("Score", scSound.asSound2.clip.name);
        Assert.Equal("CoinDropIn", scSound.asSound3.clip.name);
        Assert.Equal("TimerGo", scSound.asSound5.clip.name);
        Assert.Equal("StartGameMusic", scSound.asMusic.clip.name);
        Assert.True(scSound.asMusic.loop);
    }

    [Fact]
    public void AdMobsHandlerAcceptsOnlyTheTestSkuAndFinishesACompletedPurchase()
    {
        AdMobsHandler handler = new AdMobsHandler();
        Assert.True(handler.IsValidPurchase("android.test.purchased"));
        Assert.False(handler.IsValidPurchase("coins.100"));
        Purchase pResult = new Purchase();
        // Only the test SKU passes IsValidPurchase. A completed purchase is finished through the
        // result's FinishPurchase and leaves a message in a private static field on AdMobs, which
        // is read by reflection.
        handler.ProcessCompletedInAppPurchase(pResult);
        Assert.True(pResult.isFinished);
        Assert.Equal("Purchase Succeeded! Credit user here.", typeof(AdMobs).GetField("outputMessage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
    }

    /// <summary>
    /// Records whether the handler calls FinishPurchase on the result it is given.
    /// </summary>
    class Purchase : IInAppPurchaseResult
    {
        public bool isFinished;
        public void FinishPurchase() { isFinished = true; }
    }

    /// <summary>
    /// Runs one engine frame. The tests call it after a wait so that a scene switch or the scene's
    /// start-up has run before they assert.
    /// </summary>
    static void Frame()
    {
        Engine.Frame();
    }
}
