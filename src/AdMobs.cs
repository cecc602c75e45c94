/*
 * Shows Google Mobile Ads banners and interstitials based on the active scene's build index, and
 * AdMobsHandler checks in-app purchase SKUs against a fixed list. In scenes 1 and 2, Update reads
 * flags on the tagged GameManager found in Awake. It uses them to load and show a bottom banner,
 * destroy it later, and show a preloaded interstitial once. In scene 3, Awake preloads an
 * interstitial and Update keeps trying to show it, then returns to scene 1. The ad callbacks write
 * isOpen, isClosed and isFail, which Update polls on later frames, and the doOnce counter orders
 * the load and show steps.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class AdMobsHandler : IDefaultInAppPurchaseProcessor
{
    /// <summary>
    /// IsValidPurchase matches against this array with an exact, case-sensitive comparison, so any
    /// SKU not listed here is rejected.
    /// </summary>
    private readonly string[] validSkus = new string[]
    {
        "android.test.purchased"
    };

    /// <summary>
    /// Finishes the purchase before recording the message. The message goes through the write-only
    /// static OutputMessage, so AdMobs stores it but offers no getter.
    /// </summary>
    public void ProcessCompletedInAppPurchase(IInAppPurchaseResult result)
    {
        result.FinishPurchase();
        AdMobs.OutputMessage = "Purchase Succeeded! Credit user here.";
    }

    public bool IsValidPurchase(string sku)
    {
        // Linear scan over the list; a null sku equals no entry, so the method returns false for
        // it.
        foreach (string s in validSkus)
        {
            if (sku == s)
            {
                return true;
            }
        }
        return false;
    }

    public string AndroidPublicKey
    {
        get { return null; }
    }
}

/// <summary>
/// Every branch depends on the build index from SceneManager, so reordering scenes in the build
/// settings changes which ads run where.
/// </summary>
public class AdMobs : MonoBehaviour
{
    BannerView bannerView;

    InterstitialAd interstitial;

    /// <summary>
    /// Smoothed frame time, updated at the top of Update.
    /// </summary>
    float deltaTime = 0.0f;

    public bool isClosed;

    bool isFail;

    bool isOpen;

    /// <summary>
    /// Static, so the text written by AdMobsHandler is shared by all AdMobs instances and is kept
    /// across scene loads.
    /// </summary>
    static string outputMessage = string.Empty;

    /// <summary>
    /// Seconds spent in scene 3 waiting for the interstitial to open; it is held at 0 on every
    /// frame once the ad has opened.
    /// </summary>
    float fVideoTimer;

    public static string OutputMessage
    {
        set
        {
            outputMessage = value;
        }
    }

    private GameManager scGameManager;

    private AdSize adSize;

    public int iScreenWitdh;

    public int iScreenHeight;

    /// <summary>
    /// Stage counter for scenes 1 and 2: 0 means the interstitial is not requested yet, 1 means
    /// requested but not shown, 2 means the single show attempt is done.
    /// </summary>
    int doOnce;

    public Timer scTimer;

    public GameObject text;

    void Awake()
    {

        // The scene 1 and scene 2 branches of Update dereference scGameManager without a null
        // check, so those scenes need an object tagged GameManager that carries a GameManager
        // component.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            scGameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        }
        else
        {
            if (scGameManager == null)
            {
                scGameManager = null;
            }
        }

        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            scGameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
            // Timer is taken from the same tagged object as GameManager.
            scTimer = GameObject.FindWithTag("GameManager").GetComponent<Timer>();
        }
        else
        {
            if (scGameManager == null)
            {
                scGameManager = null;
            }

            if (scTimer == null)
            {
                scTimer = null;
            }
        }

        if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            // Requested in Awake so the ad has until the first Update frames to load before
            // ShowInterstitial starts polling it.
            RequestInterstitial();
        }

    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Exponential moving average with factor 0.1: if the average is 0.020 s and a frame takes
        // 0.030 s, it becomes 0.020 + 0.010 × 0.1 = 0.021 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            // isStartNow is cleared right after the request, so the banner is requested once per
            // GameManager start. isOpen is set when either a banner or an interstitial opens, and
            // it blocks the request.
            if (!isOpen && scGameManager.isStartNow) //buat banner
            {
                RequestBanner();
                bannerView.Show();
                scGameManager.isStartNow = false;
            }

            // GameManager sets isBanner when the main menu reports the game starting. The flag is
            // not cleared here, so Destroy is called on every later frame in this scene.
            if(scGameManager.isBanner) //destroy banner
            {
                bannerView.Destroy();
            }
            
            if(doOnce < 1)
            {
                RequestInterstitialReward();
                doOnce += 1;
            }

            // showRewardedAds stays true in GameManager, so the doOnce guard limits this to one
            // call. doOnce advances even if ShowInterstitial found the ad not yet loaded, so there
            // is no second attempt.
            if (scGameManager.showRewardedAds && doOnce < 2)
            {
                ShowInterstitial();
                doOnce += 1;
            }
        }

        if (SceneManager.GetActiveScene().buildIndex == 3) // in the end of the game scene, to give some pop up iklan
        {
            // isFail is set by the interstitial load-failure callback and sends the scene straight
            // to the score menu.
            if (!isFail)
            {
                if (!isOpen)
                {
                    // Until the ad opens, ShowInterstitial is retried every frame for up to 3
                    // seconds (about 180 calls at 60 frames per second); after that the scene
                    // stops waiting and leaves.
                    fVideoTimer += Time.deltaTime;
                    if (fVideoTimer > 3)
                    {
                        
                       
                            // Puts "ScoreMenu" in MainMenuManager's static changeMenu and destroys
                            // the interstitial before loading scene 1.
                            MainMenuManager.changeMenu = "ScoreMenu";
                            interstitial.Destroy();
                            Resources.UnloadUnusedAssets();
                            SceneManager.LoadScene(1);
                        
                    }
                    else
                        ShowInterstitial();
                }
                else
                {
                    // isOpen is not cleared in this class, so once the ad opens the timer stays at
                    // 0 and only isClosed can end the scene.
                    fVideoTimer = 0;
                }


                // HandleInterstitialClosed sets isClosed after the user dismisses the ad.
                if (isClosed)
                {

                   
                            MainMenuManager.changeMenu = "ScoreMenu";
                            interstitial.Destroy();
                            Resources.UnloadUnusedAssets();
                            SceneManager.LoadScene(1);
                  
                }

            }

            else
            {
                
                
                
                    // On a load failure the scene takes the same route to the score menu in scene
                    // 1 without waiting.
                    MainMenuManager.changeMenu = "ScoreMenu";
                    Resources.UnloadUnusedAssets();
                    SceneManager.LoadScene(1);
            }

        }

        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            // Scene 2 requests the banner and the interstitial together on its first frame.
            if(doOnce < 1)
            {
                RequestBanner();
                bannerView.Show(); // banner muncul di awal game

                RequestInterstitialReward();
                doOnce += 1;
            }

            if (scGameManager.showRewardedAds && doOnce < 2)
            {
                ShowInterstitial();
                doOnce += 1;
            }

            // GameManager sets this flag when the tutorial reaches step 5. It is not cleared here,
            // so Destroy repeats on every later frame.
            if (scGameManager.isGameBannerStart)
            {
                bannerView.Destroy(); // banner hancur di saat udah mulai
            }

        }

    }

    private void RequestBanner()
    {
        string adsBannerId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

        // SmartBanner sizes the banner to the screen width, and the banner is anchored at the
        // bottom.
        bannerView = new BannerView(adsBannerId, AdSize.SmartBanner, AdPosition.Bottom);
        // Register for ad events.
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        // HandleAdOpened sets the same isOpen flag the interstitial uses, so a banner opening also
        // blocks the banner request in scene 1 and the timeout in scene 3.
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
        // Load a banner ad.
        var adRequestBanner = createAdRequest();
        bannerView.LoadAd(adRequestBanner);
    }

    private void RequestInterstitial()
    {
        string adsInterstitialId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adsInterstitialId);
        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        var adRequestInterstitial = createAdRequest();
        // LoadAd returns before loading finishes and results arrive through the handlers above,
        // which is why Update polls IsLoaded and the flags instead of waiting here.
        interstitial.LoadAd(adRequestInterstitial);
    }

    private void RequestInterstitialReward()
    {
        // Uses a separate ad unit id but the same InterstitialAd type, field and handlers as
        // RequestInterstitial. The reward ad therefore reports through isOpen, isClosed and isFail
        // like the end-of-game ad, and calling this replaces the current interstitial reference.
        string adsInterstitialId = "YOUR_ADMOB_REWARD_VIDEO_AD_UNIT_ID";

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adsInterstitialId);
        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        var adRequestInterstitial = createAdRequest();
        interstitial.LoadAd(adRequestInterstitial);
    }

    private AdRequest createAdRequest()
    {
        // A new request is built for each load, listing test devices and targeting values
        // (keyword, gender, birthday, not child-directed) plus a background colour extra.
        return new AdRequest.Builder()
                   .AddTestDevice(AdRequest.TestDeviceSimulator)
                   .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
                   .AddKeyword("game")
                   .SetGender(Gender.Male)
                   .SetBirthday(new DateTime(1985, 1, 1))
                   .TagForChildDirectedTreatment(false)
                   .AddExtra("color_bg", "9B30FF")
                   .Build();
    }

    private void ShowInterstitial()
    {
        // Show is called only after IsLoaded is true; otherwise only a log line is printed, so
        // callers must call again on a later frame.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet.");
        }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        isOpen = true;
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Scene 3's Update reads this to skip the ad and return to the score menu.
        isFail = true;

        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        // Update reads this to stop the 3-second timeout in scene 3 and to block the banner
        // request in scene 1.
        isOpen = true;

        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Public, so other scripts can also see that the interstitial was dismissed; scene 3
        // leaves on the frame it reads true.
        isClosed = true;

        print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
    #endregion
}
