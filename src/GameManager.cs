/*
 * Turns menu, shop, pause and tutorial state into the flags AdMobs polls: isStartNow, isBanner,
 * showRewardedAds and isGameBannerStart. Start resets the flags and looks up the managers for
 * scene 1 or 2, and Update sets the flags from those managers each frame. AdMobs first reads the
 * flags in its Update, which runs after the Start calls, so it sees isStartNow as true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    //AdMobs ads
    public bool isStartNow;
    public bool isBanner;
    public bool showRewardedAds;
    public bool isGameBannerStart;

    MainMenuManager scMainMenuManager;

    PauseMenuManager scPauseMenuManager;

    Tutorial scTutorial;

    BuyTabungManager scBuyTabungManager;


    void Start () {

        //AdMobs ads
        isStartNow = true;
        isBanner = false;
        showRewardedAds = false;
        isGameBannerStart=false;



        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            scMainMenuManager = GameObject.FindWithTag("MainMenuManager").GetComponent<MainMenuManager>();
            scBuyTabungManager = GameObject.FindWithTag("TabungManager").GetComponent<BuyTabungManager>();
        }
        else
        {
            if(scMainMenuManager == null)
            {
                scMainMenuManager = null;
            }

            if (scBuyTabungManager == null)
            {
                scBuyTabungManager = null;
            }
        }

        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            scPauseMenuManager = GameObject.FindWithTag("MainMenuManager").GetComponent<PauseMenuManager>();
            scTutorial = GameObject.FindWithTag("GameManager").GetComponent<Tutorial>();
        }
        else
        {
            if(scPauseMenuManager == null)
            {
                scPauseMenuManager = null;
            }
        }
	}
	
	void Update () {
		// Every scene other than 2 takes this branch, which reads the two managers that are looked
		// up only in scene 1.
		if(SceneManager.GetActiveScene().buildIndex != 2)
		{
			if (scMainMenuManager.isStartGame) // Munculin banner di main menu kalau udah pencet start game
			{
				isBanner = true;
			}

			if (scBuyTabungManager.isGetRewardDuit) // Munculin adsVIdeo di game scene (main menu) udah ditonton
			{
				showRewardedAds = true;
                // Clearing the source flag makes the shop's reward a one-time hand-off;
                // showRewardedAds itself stays true.
                scBuyTabungManager.isGetRewardDuit = false;
			}				
		}
	
        if(SceneManager.GetActiveScene().buildIndex == 2)
        {

            
            if (scPauseMenuManager.isRewardTime) // Munculin adsVIdeo di game scene (main menu) udah ditonton
            {
                showRewardedAds = true;
                scPauseMenuManager.isRewardTime = false;
            }
            

            // Reaching tutorial step 5 tells AdMobs to remove the scene 2 banner.
            if(scTutorial.iTutorialSwitch == 5)// Matiin banner di game scene kalau udah masuk tutorial terakhir
            {
                isGameBannerStart = true;
            }

        }
		
        
	}
}
