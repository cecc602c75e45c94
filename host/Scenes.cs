/*
 * Builds the objects of each scene in code and registers one builder per scene index with Engine,
 * so that scene N is made by calling its method. Each builder creates objects with the small
 * helpers at the end (Obj, Sprite, Text, Box, Button) and adds the game's scripts. It then fills
 * their public fields with objects, clips and numbers, often giving one script a reference to
 * another. Panels such as the shop, score list, info panel and pause menu are built whole and then
 * made inactive, so their parts exist from the start but cannot be found by name until something
 * activates them. The coin, the sixteen jars, the shared entry effect and the +1 text are passed
 * to Engine.MarkPrefab once they are built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of each scene as the engine would load them from the scene files, which
/// are not part of the scripts: 0 splash, 1 main menu, 2 game, 3 end-of-game ad. Art is a blank
/// placeholder: a sprite is its name, a clip is its name. The camera sees x from -6 to 6 and y
/// from -10 to 10; buttons stand at z -2 and in front, physics at z 0, the touch area at z 5.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before any scene is loaded, as Program.Start does; index 0 is the scene loaded
    /// first.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, Splash);
        Engine.RegisterScene(1, Menu);
        Engine.RegisterScene(2, Game);
        Engine.RegisterScene(3, EndAd);
    }

    // ---- scene 0: splash -------------------------------------------------------------------

    static void Splash()
    {
        Camera();
        Sound();
        Add<SplashScreenManager>(Obj("SplashScreenManager", Vector3.zero));
        GameObject goAnimation = Sprite("SplashLogo", new Vector3(0, 0, 0), null).gameObject;
        // SplashAnimationEvents and SplashAnimator share the logo object, because the messages
        // SplashAnimator sends reach only components on that same object.
        Add<SplashAnimationEvents>(goAnimation).eventSound = Clip("SplashSound");
        Add<SplashAnimator>(goAnimation);
    }

    // ---- scene 1: main menu, shop and high scores ------------------------------------------

    static void Menu()
    {
        Camera cCamera = Camera();
        Sound();
        // Only the menu gets an EventSystem; it is also the one scene with a UI Text, on NameText.
        Add<EventSystem>(Obj("EventSystem", Vector3.zero));

        // GameManager and AdMobs share one object tagged GameManager, and the game scene builds
        // the same pair again.
        GameObject goGameManager = Tagged("GameManager", "GameManager");
        Add<GameManager>(goGameManager);
        Add<AdMobs>(goGameManager);

        Add<HighScoreManager>(Obj("HighScoreManager", Vector3.zero));

        // The menu buttons sit 3 apart at y 2, -1 and -4, at z -2 in front of the title at z 0.
        GameObject goMain = Obj("MainMenu", Vector3.zero);
        Sprite("Title", new Vector3(0, 6, 0), goMain.transform);
        Button("ButtonPlay", "ButtonPlay", new Vector3(0, 2, -2), goMain.transform);
        Button("ButtonShop", "ButtonShop", new Vector3(0, -1, -2), goMain.transform);
        Button("ButtonScore", "ButtonScore", new Vector3(0, -4, -2), goMain.transform);

        // Shop
        GameObject goShop = Obj("ShopMenu", Vector3.zero);
        // Every shop array has 16 slots to match the loop below, which fills each slot except
        // iTabung; iTabung stays all zeros here.
        BuyTabungManager scShop = Add<BuyTabungManager>(Tagged("TabungManager", "TabungManager"));
        scShop.cMainCamera = cCamera;
        scShop.iTabung = new int[16];
        scShop.goTabungDesign = new GameObject[16];
        scShop.cTabungDesign = new Collider[16];
        scShop.goTabungImageInfo = new GameObject[16];
        scShop.cTabungPrice = new Collider[16];
        scShop.iTabungPricePay = new int[16];
        scShop.tk2dCoinAmount = Text("CoinAmount", new Vector3(0, 8.5f, -2), goShop.transform);
        Button("ButtonBack", "ButtonBack", new Vector3(-4, -8.5f, -2), goShop.transform);
        // The reward button and the coin reward sprite start inactive, and the button's collider
        // is also stored directly. The reward amount is set to 50 below.
        scShop.goRewardButtonDuit = Button("ButtonReward", "Untagged", new Vector3(4, -8.5f, -2), goShop.transform).gameObject;
        scShop.cRewardButtonDuit = scShop.goRewardButtonDuit.GetComponent<Collider>();
        scShop.goRewardButtonDuit.SetActive(false);
        scShop.goSpriteCoinReward = Sprite("CoinReward", new Vector3(0, 7, -2), goShop.transform).gameObject;
        scShop.goSpriteCoinReward.SetActive(false);
        scShop.iAmountRewardGet = 50;

        // The info panel sits at z -3, in front of the grid at z -1. It holds the price text, the
        // close button, the coin icon and one image per design.
        GameObject goInfo = Obj("TabungInfo", new Vector3(0, 0, -3), goShop.transform);
        scShop.goTabungInfo = goInfo;
        scShop.tk2dTextPrice = Text("TextPrice", new Vector3(0, -4.5f, -3), goInfo.transform);
        scShop.cCloseButton = Button("ButtonClose", "Untagged", new Vector3(2.5f, 6.5f, -3), goInfo.transform);
        scShop.goCloseButton = scShop.cCloseButton.gameObject;
        scShop.goInfoCoin = Sprite("InfoCoin", new Vector3(0, -8.5f, -3), goInfo.transform).gameObject;
        scShop.goInfoCoin.SetActive(false);

        for (int i = 0; i < 16; i++)
        {
            // Four columns and four rows, 3 apart. Column i % 4 gives x -4.5, -1.5, 1.5 or 4.5,
            // and row i / 4 gives y 5, 2, -1 or -4; design 6 lands at (1.5, 2).
            Vector3 vPos = new Vector3(-4.5f + 3 * (i % 4), 5 - 3 * (i / 4), -1);
            tk2dSprite tk2dDesign = Sprite("Tabung" + i, vPos, goShop.transform);
            // Designs not owned are drawn dark until bought.
            if (i > 0)
                tk2dDesign.color = new Color(0.3f, 0.3f, 0.3f, 1);
            scShop.goTabungDesign[i] = tk2dDesign.gameObject;
            // Each grid cell gets a solid 2 by 2 box, stored in cTabungDesign at the same index as
            // its object.
            scShop.cTabungDesign[i] = Box(tk2dDesign.gameObject, new Vector3(2, 2, 0.2f), "Untagged", false);
            // The price rises by 20 a step: design 0 costs 0, design 1 costs 20 and design 15
            // costs 300.
            scShop.iTabungPricePay[i] = 20 * i;

            // Sprite names the art after the object, so SetSprite replaces it with the design's
            // own art. All sixteen images share the spot (0, 2, -3).
            GameObject goImage = Sprite("TabungImageInfo" + i, new Vector3(0, 2, -3), goInfo.transform).gameObject;
            goImage.GetComponent<tk2dSprite>().SetSprite("Tabung" + i);
            scShop.goTabungImageInfo[i] = goImage;
            // Each image has its own price button at (0, -7, -3) with its collider off, and the
            // image itself is hidden, so none starts visible.
            Collider cPrice = Button("ButtonPrice", "Untagged", new Vector3(0, -7, -3), goImage.transform);
            cPrice.enabled = false;
            scShop.cTabungPrice[i] = cPrice;
            goImage.SetActive(false);
        }
        // The info panel is hidden after all its children exist, and the shop is hidden last, so
        // the whole shop stays inactive until something activates it.
        goInfo.SetActive(false);
        goShop.SetActive(false);

        // High scores
        GameObject goScore = Obj("ScoreMenu", Vector3.zero);
        MenuController scMenu = Add<MenuController>(goScore);
        scMenu.cMainCamera = cCamera;
        // The score list is three text columns, Rows, Names and Scores, at x -4, 0 and 4.
        scMenu.rowScore = Text("Rows", new Vector3(-4, 4, -2), goScore.transform);
        scMenu.name = Text("Names", new Vector3(0, 4, -2), goScore.transform);
        scMenu.score = Text("Scores", new Vector3(4, 4, -2), goScore.transform);
        scMenu.goBackButton = Button("ButtonBack", "ButtonBack", new Vector3(-4, -8.5f, -2), goScore.transform);
        scMenu.goName = Obj("NameEntry", new Vector3(0, 0, -3), goScore.transform);
        Sprite("EnterYourName", new Vector3(0, 2, -3), scMenu.goName.transform);
        Button("ButtonSave", "ButtonReset", new Vector3(0, -3, -3), scMenu.goName.transform);
        scMenu.goName.SetActive(false);
        // NameBox belongs to the score panel, not to NameEntry, and holds NameText, the object
        // with the UI Text that Program's type command writes to. NameBox starts inactive.
        scMenu.goBoxName = Sprite("NameBox", new Vector3(0, 0, -3), goScore.transform).gameObject;
        scMenu.goGetText = Obj("NameText", new Vector3(0, 0, -3), scMenu.goBoxName.transform);
        Add<Text>(scMenu.goGetText);
        scMenu.goBoxName.SetActive(false);
        goScore.SetActive(false);

        // Built last, after all three panels exist, so that its fields and the shop's back
        // reference can point at them.
        MainMenuManager scMainMenu = Add<MainMenuManager>(Tagged("MainMenuManager", "MainMenuManager"));
        scMainMenu.cMainCamera = cCamera;
        scMainMenu.goMainMenu = goMain;
        scMainMenu.goShopMenu = goShop;
        scMainMenu.goScoreMenu = goScore;
        scShop.cMainMenuManager = scMainMenu;
    }

    // ---- scene 2: the game -----------------------------------------------------------------

    static void Game()
    {
        Camera cCamera = Camera();
        Sound();

        // Eight components share the GameManager object, and those kept in locals have their
        // fields filled further down.
        GameObject goGameManager = Tagged("GameManager", "GameManager");
        Add<GameManager>(goGameManager);
        Add<AdMobs>(goGameManager);
        Tutorial scTutorial = Add<Tutorial>(goGameManager);
        Timer scTimer = Add<Timer>(goGameManager);
        Score scScore = Add<Score>(goGameManager);
        ScoreFinal scScoreFinal = Add<ScoreFinal>(goGameManager);
        PowerPurchase scPower = Add<PowerPurchase>(goGameManager);
        AddCoinList scCoinList = Add<AddCoinList>(goGameManager);

        // Physics: the touch area behind everything, the zones and floors the coins meet
        // A click on it lands beside the coins' and the countdown's paths.
        Box(Obj("TouchInput", new Vector3(-4.5f, 2, 5)), new Vector3(24, 40, 1), "TouchInput", true);
        Box(Obj("CoinStraight", new Vector3(0, -3, 0)), new Vector3(3, 1, 1), "CoinStraight", true);
        // CoinScore is taller than CoinStay, so a falling coin scores before it settles.
        scCoinList.tTriggerScore = Box(Obj("CoinScore", new Vector3(0, 200, 0)), new Vector3(2.8f, 3, 1), "CoinScore", true).transform;
        scCoinList.tTriggerCoinStay = Box(Obj("CoinStay", new Vector3(0, 200, 0)), new Vector3(2.8f, 1, 1), "CoinStay", true).transform;
        // A solid floor 12 wide at y -9 spans the view's width just above its bottom edge.
        Box(Obj("TriggerFloor", new Vector3(0, -9, 0)), new Vector3(12, 0.5f, 1), "Untagged", false);
        // A trigger 40 by 2 at y -14 lies across and below the whole view, under the floor.
        Box(Obj("CoinDestroy", new Vector3(0, -14, 0)), new Vector3(40, 2, 10), "CoinDestroy", true);

        // Hand and coin
        GameObject goCoin = Obj("Coin", Vector3.zero);
        // The coin is built once at the origin, and HandMoving keeps it in goCoin.
        CoinDrop scCoin = Add<CoinDrop>(goCoin);
        scCoin.tCoin = goCoin.transform;
        scCoin.fRotateSpeed = 360;
        scCoin.fRotate90 = 5;
        scCoin.fGravity = 20;
        scCoin.fSpeed = 8;
        scCoin.aSFXCoinDropIn = Clip("CoinDropIn");
        scCoin.aSFXCoinHit = new AudioClip[] { Clip("CoinHit1"), Clip("CoinHit2") };
        // The Rigidbody is kinematic with gravity off, and the coin's collider and trail start
        // disabled.
        Rigidbody rCoin = Add<Rigidbody>(goCoin);
        rCoin.useGravity = false;
        rCoin.isKinematic = true;
        MeshCollider mcCoin = Add<MeshCollider>(goCoin);
        mcCoin.size = new Vector3(0.8f, 0.8f, 0.2f);
        mcCoin.enabled = false;
        Add<MeshRenderer>(goCoin);
        scCoin.trTrailRenderer = Add<TrailRenderer>(goCoin);
        scCoin.trTrailRenderer.enabled = false;
        Engine.MarkPrefab(goCoin);

        // The hand starts at (0, 7), midway between PointA at x -3 and PointB at x 3 at the same
        // height.
        GameObject goHand = Sprite("Hand", new Vector3(0, 7, 0), null).gameObject;
        goHand.tag = "HandMoving";
        HandMoving scHand = Add<HandMoving>(goHand);
        scHand.tHand = goHand.transform;
        scHand.fHandMove = 3;
        scHand.iHandSpeed = new int[] { 3, 4, 5, 6 };
        scHand.tPointA = Obj("PointA", new Vector3(-3, 7, 0)).transform;
        scHand.tPointB = Obj("PointB", new Vector3(3, 7, 0)).transform;
        scHand.goCoin = goCoin;
        // The drop point is a child at y 6.2, 0.8 below the hand, so it moves with the hand.
        scHand.tCoinDrop = Obj("CoinDrop", new Vector3(0, 6.2f, 0), goHand.transform).transform;
        scHand.cMainCamera = cCamera;
        scHand.sScore = scScore;
        scHand.sAddCoinList = scCoinList;
        scHand.aSFXCoinDrop = Clip("CoinDrop");

        // Jars: the swap holder slides the full jar out and the next one in
        Tagged("BoxSwapHolder", "BoxSwapHolder");
        scCoinList.cMainCamera = cCamera;
        // PosOut lies one view width (12) left of PosCenter, and SwapBox2 lies one view width
        // right of SwapBox1, both at y -5.
        scCoinList.tPosCenter = Obj("PosCenter", Vector3.zero).transform;
        scCoinList.tPosOut = Obj("PosOut", new Vector3(-12, 0, 0)).transform;
        scCoinList.tSwapBox1 = Obj("SwapBox1", new Vector3(0, -5, 0)).transform;
        scCoinList.tSwapBox2 = Obj("SwapBox2", new Vector3(12, -5, 0)).transform;
        scCoinList.fMoveSpeed = 1;
        scCoinList.sScore = scScore;
        scCoinList.sHandMoving = scHand;
        scCoinList.aSFXButtonAppear = Clip("ButtonAppear");
        scCoinList.aSFXButtonPressed = Clip("ButtonPressed");
        scCoinList.iTabung = new int[16];
        scCoinList.goTabung = new GameObject[16];
        // One entry effect is built and given to all 16 jars, which share it through
        // goTabungSfxMasuk.
        GameObject goEntry = Entry();
        for (int i = 0; i < 16; i++)
            scCoinList.goTabung[i] = Jar(i, goEntry);

        // The swap button starts hidden and is kept as AddCoinList's goSwitchButton. Its box is
        // tagged BoxSwap, and its script is given scales 1 and 1.2.
        tk2dSprite tk2dSwap = Sprite("ButtonSwap", new Vector3(4, -3, -2), null);
        Box(tk2dSwap.gameObject, new Vector3(2, 2, 0.2f), "BoxSwap", false);
        ButtonSwap scSwap = Add<ButtonSwap>(tk2dSwap.gameObject);
        scSwap.tButton = tk2dSwap.transform;
        scSwap.fRotateSpeed = 30;
        scSwap.vButton1 = new Vector3(1, 1, 1);
        scSwap.vButton2 = new Vector3(1.2f, 1.2f, 1);
        scSwap.fPingPongSpeedAmount = 2;
        scCoinList.goSwitchButton = tk2dSwap.gameObject;
        tk2dSwap.gameObject.SetActive(false);

        // HUD, hidden by the final score
        GameObject[] goHud = new GameObject[9];
        // All nine HUD pieces go into one array, which ScoreFinal later receives as goHide.
        goHud[0] = Obj("ScoreHud", new Vector3(-3, 9, -2));
        scScore.tk2dScore = Text("Score", new Vector3(-3, 9, -2), goHud[0].transform);
        goHud[1] = Sprite("Clock", new Vector3(3.5f, 9, -2), null).gameObject;
        goHud[2] = Obj("TimerBar", new Vector3(0, 8, -2));
        goHud[3] = Obj("MultiplierHud", new Vector3(-4, 6, -2));
        goHud[4] = Sprite("CoinScoreIcon", new Vector3(4, 6, -2), null).gameObject;
        // The four power buttons sit 3 apart at x -4.5, -1.5, 1.5 and 4.5 along y -9, each with
        // its price text one unit above. The out parameters store each sprite and price text in
        // PowerPurchase.
        goHud[5] = PowerButton("ButtonTimer", -4.5f, "PowerTimeAdd", "PriceTime", out scPower.tk2dGoTime, out scPower.tk2dPriceTime);
        goHud[6] = PowerButton("ButtonStopTimer", -1.5f, "PowerTimeStop", "PriceStop", out scPower.tk2dGoStop, out scPower.tk2dPriceStop);
        goHud[7] = PowerButton("ButtonDouble", 1.5f, "PowerCoinMultiply", "PriceDouble", out scPower.tk2dGoDouble, out scPower.tk2dPriceDouble);
        goHud[8] = PowerButton("ButtonCoin", 4.5f, "PowerMagnet", "PriceMagnet", out scPower.tk2dGoMagnet, out scPower.tk2dPriceMagnet);

        // Round clock
        scTimer.tClock = goHud[1].transform;
        scTimer.vClockGrow = new Vector3(1.2f, 1.2f, 1);
        scTimer.vClockSmall = new Vector3(1, 1, 1);
        scTimer.fPingPongSpeed = 2;
        // The timer bar runs from x -4 to 4 at y 8, and its marker starts at the start end.
        scTimer.tTimerStart = Obj("TimerStart", new Vector3(-4, 8, -2), goHud[2].transform).transform;
        scTimer.tTimerEnd = Obj("TimerEnd", new Vector3(4, 8, -2), goHud[2].transform).transform;
        scTimer.tTimer = Sprite("TimerMarker", new Vector3(-4, 8, -2), goHud[2].transform).transform;
        scTimer.fTimerMax = 60;
        scTimer.fStartSpeed = 2;
        GameObject goCountdown = Obj("Countdown", new Vector3(0, 3, -1));
        // All four countdown digits start at the same point, (0, 3, -1).
        scTimer.tNo3 = Digit("Sprite_No3", goCountdown.transform);
        scTimer.tNo2 = Digit("Sprite_No2", goCountdown.transform);
        scTimer.tNo1 = Digit("Sprite_No1", goCountdown.transform);
        scTimer.tStart = Digit("Sprite_Start", goCountdown.transform);
        scTimer.goGameOver = Sprite("GameOver", new Vector3(0, 2, -2), null).gameObject;
        Add<MeshRenderer>(scTimer.goGameOver);
        scTimer.aSFXTimerDown = Clip("TimerDown");
        scTimer.aSFXTimer3 = Clip("Timer3");
        scTimer.aSFXTimer2 = Clip("Timer2");
        scTimer.aSFXTimer1 = Clip("Timer1");
        scTimer.aSFXTimerGo = Clip("TimerGo");
        scTimer.aEndGame = Clip("EndGameMusic");
        scTimer.aStartGame = Clip("StartGameMusic");

        // Score and combo
        scScore.fMultiplierTimeAmount = 4;
        scScore.iAmountToChange = 10;
        scScore.iAmountCoinToCombineAmount = 5;
        scScore.sTimer = scTimer;
        scScore.goMultiplier = Sprite("Multiplier", new Vector3(-4, 6, -2), goHud[3].transform).gameObject;
        scScore.tk2dNumber = Sprite("MultiplierNumber", new Vector3(-3, 6, -2), goHud[3].transform);
        scScore.tk2dMultiplierAmount = Sprite("MultiplierAmount", new Vector3(-4, 5, -2), goHud[3].transform);
        // The three multiplier pieces get disabled MeshRenderers, so Program's show command leaves
        // them out until the renderers are enabled.
        foreach (GameObject go in new GameObject[] { scScore.goMultiplier, scScore.tk2dNumber.gameObject, scScore.tk2dMultiplierAmount.gameObject })
            Add<MeshRenderer>(go).enabled = false;
        scScore.goTabungMultiplier = Sprite("TabungMultiplier", new Vector3(4, 4.5f, -2), null).gameObject;
        scScore.tk2dTabungMultiplier = Text("TabungMultiplierText", new Vector3(4.5f, 4.5f, -2), scScore.goTabungMultiplier.transform);
        scScore.goTabungMultiplier.SetActive(false);
        scScore.iTabungMultiplierAmount = 100;
        scScore.tCoinScore = goHud[4].transform;
        scScore.vScale1 = new Vector3(1, 1, 1);
        scScore.vScale2 = new Vector3(1.3f, 1.3f, 1);
        scScore.fCoinScoreTimeAmount = 5;
        scScore.aSFXScore = Clip("Score");
        scScore.aSFXBonus = Clip("Bonus1");
        scScore.aSFXBonus2 = Clip("Bonus2");
        scScore.aSFXBonus3 = Clip("Bonus3");

        // Power-ups
        scPower.cMainCamera = cCamera;
        // Each mask shares its button's x and y but sits at z -2.5, just in front of the button at
        // z -2. The time-add button has no mask.
        scPower.tGoStopMask = Sprite("StopMask", new Vector3(-1.5f, -9, -2.5f), goHud[6].transform).transform;
        scPower.tGoDoubleMask = Sprite("DoubleMask", new Vector3(1.5f, -9, -2.5f), goHud[7].transform).transform;
        scPower.tGoMagnetMask = Sprite("MagnetMask", new Vector3(4.5f, -9, -2.5f), goHud[8].transform).transform;
        scPower.goDoubleCoin = Sprite("DoubleCoin", new Vector3(1.5f, -7, -2), null).gameObject;
        GameObject goOneSecond = Obj("OneSecond", Vector3.zero);
        // A "+1" text with its own OneSecond script, passed to Engine.MarkPrefab like the coin.
        // PowerPurchase receives it as go1Second, along with a position near the clock.
        Add<tk2dTextMesh>(goOneSecond).text = "+1";
        OneSecond scOneSecond = Add<OneSecond>(goOneSecond);
        scOneSecond.fSpeedUp = 2;
        scOneSecond.t1Second = goOneSecond.transform;
        Engine.MarkPrefab(goOneSecond);
        scPower.go1Second = goOneSecond;
        scPower.t1SecondPos = Obj("OneSecondPos", new Vector3(3.5f, 8, -2)).transform;
        scPower.goIceStopTime = Sprite("IceStopTime", new Vector3(0, 0, -2), null).gameObject;
        Add<tk2dSpriteAnimator>(scPower.goIceStopTime);
        scPower.goScreenFreeze = Sprite("ScreenFreeze", new Vector3(0, 0, -2), null).gameObject;
        // White at alpha 0, so the freeze overlay starts invisible.
        scPower.goScreenFreeze.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
        scPower.iTimetoFadeTime = 2;
        scPower.iFadeAmount = 0.5f;
        scPower.aSFXPowerAddTime = Clip("PowerAddTime");
        scPower.aSFXPowerFreeze = Clip("PowerFreeze");
        scPower.aSFXPowerBonus = Clip("PowerBonus");
        scPower.aSFXPowerMagnet = Clip("PowerMagnet");
        scPower.aSFXPowerFreezeEnd = Clip("PowerFreezeEnd");

        // Final score
        scScoreFinal.goHide = goHud;
        scScoreFinal.fFinalScoreAmount = 2;
        scScoreFinal.sTimer = scTimer;
        scScoreFinal.sScore = scScore;
        // The final score panel at z -4 lies in front of the HUD at z -2 and starts inactive.
        GameObject goFinal = Obj("FinalScore", new Vector3(0, 0, -4));
        scScoreFinal.goFinalScore = goFinal;
        scScoreFinal.tk2dFinalScore = Text("FinalScoreText", new Vector3(0, 4, -4), goFinal.transform);
        scScoreFinal.tk2dCoins = Text("FinalCoins", new Vector3(0, 2, -4), goFinal.transform);
        scScoreFinal.tk2dCoinBox = Text("FinalCoinBox", new Vector3(0, 0, -4), goFinal.transform);
        scScoreFinal.tk2dMoneySpend = Text("FinalMoneySpend", new Vector3(0, -2, -4), goFinal.transform);
        Button("ButtonHome", "ButtonHome", new Vector3(-3, -6, -4), goFinal.transform);
        goFinal.SetActive(false);
        // The reward time button is built outside the final panel and hidden on its own.
        scScoreFinal.goRewardTime = Button("ButtonRewardTime", "ButtonRewardTime", new Vector3(3, -6, -4), null).gameObject;
        scScoreFinal.goRewardTime.SetActive(false);

        // Tutorial, in front of the game until its last page
        GameObject goTutorial = Obj("Tutorial", new Vector3(0, 0, -5));
        // The tutorial at z -5 lies in front of the final score panel.
        scTutorial.cMainCamera = cCamera;
        scTutorial.goTutorial = goTutorial;
        scTutorial.tk2dTutorial = Sprite("TutorialScreen", new Vector3(0, 1, -5), goTutorial.transform);
        scTutorial.tk2dButtonStart = Button("ButtonStart", "ButtonStart", new Vector3(0, -8, -5), goTutorial.transform).GetComponent<tk2dSprite>();
        scTutorial.tk2dButtonRight = Button("ButtonRight", "ButtonRight", new Vector3(4, -8, -5), goTutorial.transform).GetComponent<tk2dSprite>();
        scTutorial.tk2dButtonLeft = Button("ButtonLeft", "ButtonLeft", new Vector3(-4, -8, -5), goTutorial.transform).GetComponent<tk2dSprite>();
        scTutorial.goBlink = Sprite("Blink", new Vector3(2, 3, -5), goTutorial.transform).gameObject;
        scTutorial.goBlink2 = Sprite("Blink2", new Vector3(-2, 3, -5), goTutorial.transform).gameObject;
        // Two empty sprite collections, each on its own object, given to the tutorial as an array
        // of two.
        scTutorial.tk2dCollection = new tk2dSpriteCollectionData[] { Add<tk2dSpriteCollectionData>(Obj("TutorialCollection1", Vector3.zero)), Add<tk2dSpriteCollectionData>(Obj("TutorialCollection2", Vector3.zero)) };

        // Pause
        scTutorial.goPauseButton = Button("ButtonPause", "ButtonPause", new Vector3(5, 9, -2), null).gameObject;
        scTutorial.goPauseButton.SetActive(false);
        // The pause menu at z -6 is the frontmost panel; its manager reuses the MainMenuManager
        // tag on a new object in this scene.
        GameObject goPauseMenu = Obj("PauseMenu", new Vector3(0, 0, -6));
        Button("ButtonResume", "ButtonResume", new Vector3(0, 1, -6), goPauseMenu.transform);
        Button("ButtonHome", "ButtonHome", new Vector3(0, -2, -6), goPauseMenu.transform);
        goPauseMenu.SetActive(false);
        PauseMenuManager scPause = Add<PauseMenuManager>(Tagged("MainMenuManager", "MainMenuManager"));
        scPause.cMainCamera = cCamera;
        scPause.goPauseMenu = goPauseMenu;
    }

    // A jar design: the jar with its floor, coin holder, trigger position, magnet and glow.
    static GameObject Jar(int i, GameObject goEntry)
    {
        // The jar is built at the origin, so the world positions below also serve as offsets: the
        // floor sits at y -2, and the coin holder, trigger position and magnet at y -1.
        GameObject goJar = Obj("Tabung" + i, Vector3.zero);
        TabungAlpha scAlpha = Add<TabungAlpha>(goJar);
        scAlpha.tTabungPos = goJar.transform;
        scAlpha.tk2dTabung = Sprite("TabungSprite", Vector3.zero, goJar.transform);
        scAlpha.tk2dTabung.SetSprite("Tabung" + i);
        scAlpha.fFadeTime = 1;
        scAlpha.iTimetoFadeTime = 2;
        scAlpha.iFadeAmount = 0.4f;
        // The floor is a solid 3 by 0.5 box, and the magnet below is a 1 by 1 trigger tagged
        // Magnet.
        Box(Obj("Tabung 3d outline", new Vector3(0, -2, 0), goJar.transform), new Vector3(3, 0.5f, 1), "Untagged", false);
        Obj("CoinHolder", new Vector3(0, -1, 0), goJar.transform);
        Obj("TriggerPosition", new Vector3(0, -1, 0), goJar.transform);
        scAlpha.goMagnet = Box(Obj("Magnet", new Vector3(0, -1, 0), goJar.transform), new Vector3(1, 1, 1), "Magnet", true).gameObject;
        scAlpha.goSfx = new GameObject[] { Sprite("TabungGlow", Vector3.zero, goJar.transform).gameObject, Sprite("TabungGlow2", Vector3.zero, goJar.transform).gameObject };
        // Both glow sprites start hidden, and the first one's sprite is kept as tk2dTabungSfx.
        scAlpha.goSfx[0].SetActive(false);
        scAlpha.goSfx[1].SetActive(false);
        scAlpha.tk2dTabungSfx = scAlpha.goSfx[0].GetComponent<tk2dSprite>();
        // cA is white at alpha 0 and cB is white at full alpha.
        scAlpha.cA = new Color32(255, 255, 255, 0);
        scAlpha.cB = new Color32(255, 255, 255, 255);
        scAlpha.fSpeedChangeAmount = 1;
        scAlpha.tTabungSfxMasuk = Obj("TabungSfxPos", new Vector3(0, 2, -1), goJar.transform).transform;
        scAlpha.goTabungSfxMasuk = goEntry;
        Engine.MarkPrefab(goJar);
        return goJar;
    }

    // The jar entry effect: a flash, a growing ring and particles.
    static GameObject Entry()
    {
        // The flash starts at alpha 0; its ring, a child, is given the scales 0.5 and 2.
        tk2dSprite tk2dFlash = Sprite("TabungSfxMasuk", Vector3.zero, null);
        TabungSfx scSfx = Add<TabungSfx>(tk2dFlash.gameObject);
        scSfx.tk2dTabungSfxMasuk = tk2dFlash;
        tk2dFlash.color = new Color(1, 1, 1, 0);
        scSfx.iTimetoFadeTime = 4;
        scSfx.iFadeAmount = 1;
        scSfx.psParticleSystem = Add<ParticleSystem>(tk2dFlash.gameObject);
        scSfx.tk2dRingSfxMasuk = Sprite("Ring", Vector3.zero, tk2dFlash.transform);
        scSfx.fTimeRingScaleAmount = 1;
        scSfx.vScale1 = new Vector3(0.5f, 0.5f, 1);
        scSfx.vScale2 = new Vector3(2, 2, 1);
        scSfx.fRingFadeTimeAmount = 1;
        scSfx.fRingFadeAmount = 1;
        Engine.MarkPrefab(tk2dFlash.gameObject);
        return tk2dFlash.gameObject;
    }

    static Transform Digit(string sSprite, Transform tParent)
    {
        GameObject goDigit = Sprite(sSprite, new Vector3(0, 3, -1), tParent).gameObject;
        // Scale zero keeps the digit invisible. Each digit also gets a Rigidbody, a solid 1.5 box
        // and a CountDownDrop script.
        goDigit.transform.localScale = Vector3.zero;
        Add<Rigidbody>(goDigit);
        Box(goDigit, new Vector3(1.5f, 1.5f, 0.2f), "Untagged", false);
        Add<CountDownDrop>(goDigit);
        return goDigit.transform;
    }

    static GameObject PowerButton(string sName, float fX, string sSprite, string sPrice, out tk2dSprite tk2dButton, out tk2dTextMesh tk2dPrice)
    {
        // The button object and its tag both take sName, and SetSprite then changes the art from
        // sName to sSprite.
        tk2dButton = Button(sName, sName, new Vector3(fX, -9, -2), null).GetComponent<tk2dSprite>();
        tk2dButton.SetSprite(sSprite);
        tk2dPrice = Text(sPrice, new Vector3(fX, -8, -2), tk2dButton.transform);
        return tk2dButton.gameObject;
    }

    // ---- scene 3: the end-of-game ad -------------------------------------------------------

    static void EndAd()
    {
        // The ad scene has only a camera and an AdMobs object, with no SoundManager.
        Camera();
        Add<AdMobs>(Obj("AdMobs", Vector3.zero));
    }

    // ---- the pieces each scene is made of ---------------------------------------------------

    static Camera Camera()
    {
        // At z -10 the camera stands in front of every object, which all lie between z -6 and 5.
        // orthographicSize is half the view's height, so 10 shows y from -10 to 10.
        Camera cCamera = Add<Camera>(Obj("Main Camera", new Vector3(0, 0, -10)));
        cCamera.orthographicSize = 10;
        return cCamera;
    }

    static void Sound()
    {
        // Six AudioSources share one object: asSound to asSound5 and asMusic.
        GameObject goSound = Obj("SoundManager", Vector3.zero);
        SoundManager scSound = Add<SoundManager>(goSound);
        scSound.asSound = Add<AudioSource>(goSound);
        scSound.asSound2 = Add<AudioSource>(goSound);
        scSound.asSound3 = Add<AudioSource>(goSound);
        scSound.asSound4 = Add<AudioSource>(goSound);
        scSound.asSound5 = Add<AudioSource>(goSound);
        scSound.asMusic = Add<AudioSource>(goSound);
    }

    /// <summary>
    /// The position is set before the parent, and Unity's parent setter keeps the world position,
    /// so vPos is always in world coordinates, not an offset from tParent.
    /// </summary>
    static GameObject Obj(string sName, Vector3 vPos, Transform tParent = null)
    {
        GameObject go = new GameObject(sName);
        go.transform.position = vPos;
        if (tParent != null)
            go.transform.parent = tParent;
        return go;
    }

    static GameObject Tagged(string sName, string sTag)
    {
        GameObject go = Obj(sName, Vector3.zero);
        go.tag = sTag;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The sprite is named after the object; callers that want other art call SetSprite afterwards,
    /// as Jar and PowerButton do.
    /// </summary>
    static tk2dSprite Sprite(string sName, Vector3 vPos, Transform tParent)
    {
        tk2dSprite tk2dSprite = Add<tk2dSprite>(Obj(sName, vPos, tParent));
        tk2dSprite.SetSprite(sName);
        return tk2dSprite;
    }

    static tk2dTextMesh Text(string sName, Vector3 vPos, Transform tParent)
    {
        return Add<tk2dTextMesh>(Obj(sName, vPos, tParent));
    }

    /// <summary>
    /// The tag goes on the object itself and replaces any tag it had; isTrigger false gives a solid
    /// collider.
    /// </summary>
    static Collider Box(GameObject go, Vector3 vSize, string sTag, bool isTrigger)
    {
        BoxCollider bc = Add<BoxCollider>(go);
        bc.size = vSize;
        bc.isTrigger = isTrigger;
        go.tag = sTag;
        return bc;
    }

    static Collider Button(string sName, string sTag, Vector3 vPos, Transform tParent)
    {
        // Every button is a sprite with a solid 2 by 1 box. The Untagged ones here are those whose
        // collider or object a script stores directly.
        return Box(Sprite(sName, vPos, tParent).gameObject, new Vector3(2, 1, 0.2f), sTag, false);
    }

    static AudioClip Clip(string sName)
    {
        return new AudioClip(sName);
    }
}

/// <summary>
/// The splash animation's part, which the engine plays: on its first frame it fires the
/// animation events, PlaySound and then ShowButtons.
/// </summary>
public class SplashAnimator : MonoBehaviour
{
    /// <summary>
    /// Set on the first update, so the two messages are sent only once.
    /// </summary>
    bool isPlayed;

    void Update()
    {
        if (!isPlayed)
        {
            isPlayed = true;
            // PlaySound is sent before ShowButtons, both within the same first frame.
            gameObject.SendMessage("PlaySound");
            gameObject.SendMessage("ShowButtons");
        }
    }
}
