/*
 * Runs a shop screen where the player spends a saved coin balance on design slots indexed 0 to 15,
 * and can now and then claim a coin reward tied to an ad. Awake loads ownership flags and the
 * balance from PlayerPrefs and advances a saved load counter. Each frame, Update casts a ray from
 * the mouse, opens an info panel for a tapped slot that is not owned, and lets a later tap on that
 * slot's price collider buy it if the balance covers the price. The open slot is held in
 * iTabungInfoSwitch and isInfoOn, and together they decide which clicks are handled. RewardDuit
 * runs first in every frame to show the reward button and add reward coins while the AdMobs
 * component's isClosed flag is set. Ownership and balance are written back only while
 * cMainMenuManager.isStartGame is true.
 */
using UnityEngine;

public class BuyTabungManager : MonoBehaviour {
    /// <summary>
    /// ScreenPointToRay on this camera turns the mouse position into rRay, and every collider test
    /// in this class uses that ray.
    /// </summary>
    public Camera   cMainCamera;
	/// <summary>
	/// Shared out-parameter for every Raycast call. Its contents are never read; only the bool
	/// result decides anything.
	/// </summary>
	private RaycastHit rHit;
	private Ray rRay;
	/// <summary>
	/// goTabungDesign and cTabungDesign are per-slot arrays. The code reads cTabungDesign at
	/// indexes 0 to 15 and goTabungDesign at 1 to 15, so each needs 16 entries.
	/// </summary>
	public GameObject[]      goTabungDesign;
	public Collider[]       cTabungDesign;
	
	/// <summary>
	/// Holds the slot index plus one for the open info panel, or 0 when no panel is open. The
	/// switch in Update picks its case from this value, so 5 means slot 4.
	/// </summary>
	public int        		iTabungInfoSwitch;
	/// <summary>
	/// True while a panel is open. It stops new slot taps from being read and allows the
	/// close-button test.
	/// </summary>
	public bool       isInfoOn;
	
	/// <summary>
	/// Ownership flag per slot, where 1 means owned. Slots 1 to 15 load from keys iTabung1 to
	/// iTabung15, and a missing key reads as 0. Slot 0 is set to 1 in Start.
	/// </summary>
	public int[]	    	iTabung;
	/// <summary>
	/// Both saved amounts are read once in Awake and summed into iTabungPrice. Neither is changed
	/// afterwards.
	/// </summary>
	private int				iCoinAmount;
	private int				iCurrentCoin;
	public tk2dTextMesh     tk2dCoinAmount;
	/// <summary>
	/// Holds the live coin balance. It is shown every frame, lowered by purchases, raised by
	/// rewards, and saved as iCurrentCoin.
	/// </summary>
	public int              iTabungPrice;
	/// <summary>
	/// Price of each slot by index 0 to 15, read while that slot's panel is open.
	/// </summary>
	public int[]            iTabungPricePay;

	public GameObject       goCloseButton;
	public Collider         cCloseButton;
	/// <summary>
	/// Per-slot images inside the panel. The open case turns on its own entry, and closing turns
	/// off all of them.
	/// </summary>
	public  GameObject[]    goTabungImageInfo;
	public GameObject       goTabungInfo;
	/// <summary>
	/// Per-slot buy colliders. A case enables only its own entry while its panel is open, and the
	/// close handler disables every entry.
	/// </summary>
	public   Collider[]      cTabungPrice;
	public tk2dTextMesh     tk2dTextPrice;
	
	public MainMenuManager	cMainMenuManager;
	/// <summary>
	/// Shown when a buy tap finds the balance below the price, and hidden again when the panel is
	/// closed.
	/// </summary>
	public GameObject       goInfoCoin;
	
	public GameObject		goSpriteCoinReward;
	/// <summary>
	/// The press that opens a panel clears this, and the next release sets it. A buy therefore
	/// needs a fresh press, so the opening tap cannot also buy if the price collider lies under it.
	/// </summary>
	public bool				isMouseButtonUp;
	/// <summary>
	/// Keeps the reward button showing from the frame the load count reaches its target until that
	/// button is pressed.
	/// </summary>
	private bool 			isRewardDuit;
	/// <summary>
	/// Set when the reward button is pressed and never cleared in this class. It is public, so
	/// other components can read it.
	/// </summary>
	public bool				isGetRewardDuit;
	public GameObject		goRewardButtonDuit;
	public Collider			cRewardButtonDuit;
	/// <summary>
	/// Coins granted per reward. Nothing in this class assigns it, so it comes from the Inspector
	/// or from other code.
	/// </summary>
	public int				iAmountRewardGet;
	/// <summary>
	/// Saved count of shop loads since the last reward was claimed.
	/// </summary>
	public int				iAmountReward;
	/// <summary>
	/// Load count at which the reward button appears. A random value is picked and saved when the
	/// stored value is 0.
	/// </summary>
	public int 				iAmountRandomReward;
	/// <summary>
	/// Balance at which the reward count-up stops, computed in RewardDuit.
	/// </summary>
	public int				iAddAmountCoin;
	/// <summary>
	/// Looked up in Awake on the object tagged GameManager. Its isClosed flag starts the reward
	/// count-up, and RewardDuit clears it when the count-up ends.
	/// </summary>
	public AdMobs 			scAdMobs;
    void Awake () {
		// Keys iTabung1 to iTabung15 fill slots 1 to 15. Slot 0 has no key and is set in Start.
		iTabung[1]		=   PlayerPrefs.GetInt("iTabung1");
		iTabung[2]		=   PlayerPrefs.GetInt("iTabung2");
		iTabung[3]		=   PlayerPrefs.GetInt("iTabung3");
		iTabung[4]		=   PlayerPrefs.GetInt("iTabung4");
		iTabung[5]		=   PlayerPrefs.GetInt("iTabung5");
		iTabung[6]		=   PlayerPrefs.GetInt("iTabung6");
		iTabung[7]		=   PlayerPrefs.GetInt("iTabung7");
		iTabung[8]		=   PlayerPrefs.GetInt("iTabung8");
		iTabung[9]		=   PlayerPrefs.GetInt("iTabung9");
		iTabung[10]		=   PlayerPrefs.GetInt("iTabung10");
		iTabung[11]		=   PlayerPrefs.GetInt("iTabung11");
		iTabung[12]		=   PlayerPrefs.GetInt("iTabung12");
		iTabung[13]		=   PlayerPrefs.GetInt("iTabung13");
		iTabung[14]		=   PlayerPrefs.GetInt("iTabung14");
		iTabung[15]		=   PlayerPrefs.GetInt("iTabung15");
		
		iCoinAmount 	= 	PlayerPrefs.GetInt("iCoinAmount");
		iCurrentCoin	=   PlayerPrefs.GetInt("iCurrentCoin");
		// For example, an iCoinAmount of 120 and an iCurrentCoin of 30 give a starting balance of
		// 150.
		iTabungPrice 	= 	iCoinAmount + iCurrentCoin;
		
		iAmountReward	=   PlayerPrefs.GetInt("iAmountReward");
		// This counts how many times the shop has been loaded. The reward button appears once the
		// count reaches iAmountRandomReward.
		iAmountReward++;
		// The count is saved right away, so every load is counted whether or not the isStartGame
		// save block ever runs.
		PlayerPrefs.SetInt("iAmountReward",iAmountReward);		
		iAmountRandomReward	=   PlayerPrefs.GetInt("iAmountRandomReward");
		// A value of 0 means no target is stored yet, because PlayerPrefs returns 0 for a missing
		// key. The int overload of Random.Range excludes its upper bound, so the target is 5 to 9.
		if(iAmountRandomReward == 0){
			iAmountRandomReward	= Random.Range(5,10);
			PlayerPrefs.SetInt("iAmountRandomReward",iAmountRandomReward);
		}else{
			PlayerPrefs.GetInt("iAmountRandomReward");
		}
		// If no object has the GameManager tag, this chain throws. If that object has no AdMobs
		// component, scAdMobs stays null, and RewardDuit reads it every frame.
		scAdMobs        = GameObject.FindGameObjectWithTag("GameManager").GetComponent<AdMobs>();
	}
	
	// Use this for initialization
	void Start () {
		// Start runs after Awake, so these assignments come after the loaded values.
		iTabungInfoSwitch	= 	0;
		isInfoOn 			=   false;
		// With slot 0 marked owned, the tap check on cTabungDesign[0] cannot open a panel, because
		// it requires iTabung[0] != 1. Slot 0 is not saved either, so this value holds for the
		// whole session.
		iTabung[0]         =    1;
		isRewardDuit		=	false;
		isMouseButtonUp		=	false;
    }
    
    // Update is called once per frame
    void Update () {
    	// The ray is rebuilt before any test, so every check below, including those in RewardDuit,
    	// uses this frame's mouse position.
    	rRay = cMainCamera.ScreenPointToRay(Input.mousePosition);
    	// RewardDuit runs before the balance text is set, so a reward coin added this frame
    	// appears in the same frame.
    	RewardDuit();
    	tk2dCoinAmount.text = iTabungPrice.ToString();
    	
    	// Slot taps are read only while no panel is open. Every slot is tested, so if the ray
    	// crosses several colliders, the last match sets iTabungInfoSwitch. A slot that is already
    	// owned never opens its panel.
    	if(Input.GetMouseButtonDown(0) && !isInfoOn)
		{
			isMouseButtonUp = false;
			// Collider index k maps to switch value k+1; for example, cTabungDesign[0] gives 1.
			if(cTabungDesign[0].Raycast(rRay,out rHit, 100.0f) && iTabung[0] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 1;
				isInfoOn			= true;
			}
			if(cTabungDesign[1].Raycast(rRay,out rHit, 100.0f) && iTabung[1] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 2;
				isInfoOn			= true;
			}
			if(cTabungDesign[2].Raycast(rRay,out rHit, 100.0f) && iTabung[2] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 3;
				isInfoOn			= true;
			}
			if(cTabungDesign[3].Raycast(rRay,out rHit, 100.0f) && iTabung[3] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 4;
				isInfoOn			= true;
			}
			if(cTabungDesign[4].Raycast(rRay,out rHit, 100.0f) && iTabung[4] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 5;
				isInfoOn			= true;
			}
			
			if(cTabungDesign[5].Raycast(rRay,out rHit, 100.0f) && iTabung[5] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 6;
				isInfoOn			= true;
			}
			if(cTabungDesign[6].Raycast(rRay,out rHit, 100.0f) && iTabung[6] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 7;
				isInfoOn			= true;
			}
			if(cTabungDesign[7].Raycast(rRay,out rHit, 100.0f) && iTabung[7] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 8;
				isInfoOn			= true;
			}
			if(cTabungDesign[8].Raycast(rRay,out rHit, 100.0f) && iTabung[8] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 9;
				isInfoOn			= true;
			}
			if(cTabungDesign[9].Raycast(rRay,out rHit, 100.0f) && iTabung[9] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 10;
				isInfoOn			= true;
			}
			
			if(cTabungDesign[10].Raycast(rRay,out rHit, 100.0f) && iTabung[10] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 11;
				isInfoOn			= true;
			}
			if(cTabungDesign[11].Raycast(rRay,out rHit, 100.0f) && iTabung[11] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 12;
				isInfoOn			= true;
			}
			if(cTabungDesign[12].Raycast(rRay,out rHit, 100.0f) && iTabung[12] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 13;
				isInfoOn			= true;
			}
			if(cTabungDesign[13].Raycast(rRay,out rHit, 100.0f) && iTabung[13] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 14;
				isInfoOn			= true;
			}
			if(cTabungDesign[14].Raycast(rRay,out rHit, 100.0f) && iTabung[14] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 15;
				isInfoOn			= true;
			}
			// The last slot gives switch value 16, which reads index 15 of iTabung and
			// cTabungDesign.
			if(cTabungDesign[15].Raycast(rRay,out rHit, 100.0f) && iTabung[15] != 1)
			{
				goTabungInfo.SetActive(true);
				iTabungInfoSwitch 	= 16;
				isInfoOn			= true;
			}
		}

		// While a panel is open, a release arms the buy tap. This includes the release of the same
		// press that opened the panel.
		if(Input.GetMouseButtonUp(0) && isInfoOn)
		{
			isMouseButtonUp = true;	
		}
		
		// This runs after the open checks in the same frame, so it sees an isInfoOn that was just
		// set by them. Closing resets every panel element and disables every buy collider, not
		// only those of the open slot.
		if(Input.GetMouseButtonDown(0) && isInfoOn && cCloseButton.Raycast(rRay,out rHit, 100.0f))
		{
			goTabungInfo.SetActive(false);	
			goInfoCoin.SetActive(false);
			iTabungInfoSwitch	= 0;
			isInfoOn			= false;
			isMouseButtonUp		=false;
			for(int i = 0; i < cTabungPrice.Length; i ++)
			{
				cTabungPrice[i].enabled = false;
			}
			for(int i = 0; i < goTabungImageInfo.Length; i ++)
			{
				goTabungImageInfo[i].SetActive(false);
			}
		}
		
		// Case k shows slot k-1. It turns on that slot's image, then shows PURCHASED or enables
		// the buy collider and shows the price. The text and collider state are set again every
		// frame while the panel stays open.
		switch(iTabungInfoSwitch)
		{
			case 1:
				goTabungImageInfo[0].SetActive(true);
				if(iTabung[0] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[0].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[0].ToString();
					
							
					// A buy needs a new press, the armed flag from an earlier release, and the ray
					// on this slot's price collider.
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[0].Raycast(rRay,out rHit, 100.0f))
					{
						// A balance equal to the price is enough. For example, a balance of 150
						// and a price of 150 leave 0, while a price of 200 keeps the 150 and shows
						// goInfoCoin with the panel still open.
						if(iTabungPrice >= iTabungPricePay[0])
						{
							// Only the in-memory balance changes here. It reaches PlayerPrefs only
							// through the save block at the end of Update.
							iTabungPrice -= iTabungPricePay[0];
							goTabungInfo.SetActive(false);	
							cTabungPrice[0].enabled = false;
							goTabungImageInfo[0].SetActive(false);
							iTabung[0] = 1;
							isInfoOn	= false;
							// With the switch back at 0, no case runs on the next frame, and the
							// open checks work again because isInfoOn is false.
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			// Same flow as case 1, for slot 1, whose flag was loaded from key iTabung1.
			case 2:
				goTabungImageInfo[1].SetActive(true);
				if(iTabung[1] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[1].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[1].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[1].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[1])
						{
							iTabungPrice -= iTabungPricePay[1];
							goTabungInfo.SetActive(false);	
							cTabungPrice[1].enabled = false;
							goTabungImageInfo[1].SetActive(false);
							iTabung[1] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 3:
				goTabungImageInfo[2].SetActive(true);
				if(iTabung[2] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[2].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[2].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[2].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[2])
						{
							iTabungPrice -= iTabungPricePay[2];
							goTabungInfo.SetActive(false);	
							cTabungPrice[2].enabled = false;
							goTabungImageInfo[2].SetActive(false);
							iTabung[2] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 4:
				goTabungImageInfo[3].SetActive(true);
				if(iTabung[3] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[3].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[3].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[3].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[3])
						{
							iTabungPrice -= iTabungPricePay[3];
							goTabungInfo.SetActive(false);	
							cTabungPrice[3].enabled = false;
							goTabungImageInfo[3].SetActive(false);
							iTabung[3] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			// Slot 4 uses cTabungDesign[4], goTabungImageInfo[4], cTabungPrice[4] and
			// iTabungPricePay[4]. Every case pairs switch value k with index k-1.
			case 5:
				goTabungImageInfo[4].SetActive(true);
				if(iTabung[4] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[4].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[4].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[4].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[4])
						{
							iTabungPrice -= iTabungPricePay[4];
							goTabungInfo.SetActive(false);	
							cTabungPrice[4].enabled = false;
							goTabungImageInfo[4].SetActive(false);
							iTabung[4] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 6:
				goTabungImageInfo[5].SetActive(true);
				if(iTabung[5] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[5].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[5].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[5].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[5])
						{
							iTabungPrice -= iTabungPricePay[5];
							goTabungInfo.SetActive(false);	
							cTabungPrice[5].enabled = false;
							goTabungImageInfo[5].SetActive(false);
							iTabung[5] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 7:
				goTabungImageInfo[6].SetActive(true);
				if(iTabung[6] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[6].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[6].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[6].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[6])
						{
							iTabungPrice -= iTabungPricePay[6];
							goTabungInfo.SetActive(false);	
							cTabungPrice[6].enabled = false;
							goTabungImageInfo[6].SetActive(false);
							iTabung[6] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 8:
				goTabungImageInfo[7].SetActive(true);
				if(iTabung[7] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[7].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[7].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[7].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[7])
						{
							iTabungPrice -= iTabungPricePay[7];
							goTabungInfo.SetActive(false);	
							cTabungPrice[7].enabled = false;
							goTabungImageInfo[7].SetActive(false);
							iTabung[7] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 9:
				goTabungImageInfo[8].SetActive(true);
				if(iTabung[8] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[8].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[8].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[8].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[8])
						{
							iTabungPrice -= iTabungPricePay[8];
							goTabungInfo.SetActive(false);	
							cTabungPrice[8].enabled = false;
							goTabungImageInfo[8].SetActive(false);
							iTabung[8] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 10:
				goTabungImageInfo[9].SetActive(true);
				if(iTabung[9] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[9].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[9].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[9].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[9])
						{
							iTabungPrice -= iTabungPricePay[9];
							goTabungInfo.SetActive(false);	
							cTabungPrice[9].enabled = false;
							goTabungImageInfo[9].SetActive(false);
							iTabung[9] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 11:
				goTabungImageInfo[10].SetActive(true);
				if(iTabung[10] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[10].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[10].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[10].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[10])
						{
							iTabungPrice -= iTabungPricePay[10];
							goTabungInfo.SetActive(false);	
							cTabungPrice[10].enabled = false;
							goTabungImageInfo[10].SetActive(false);
							iTabung[10] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 12:
				goTabungImageInfo[11].SetActive(true);
				if(iTabung[11] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[11].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[11].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[11].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[11])
						{
							iTabungPrice -= iTabungPricePay[11];
							goTabungInfo.SetActive(false);	
							cTabungPrice[11].enabled = false;
							goTabungImageInfo[11].SetActive(false);
							iTabung[11] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 13:
				goTabungImageInfo[12].SetActive(true);
				if(iTabung[12] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[12].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[12].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[12].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[12])
						{
							iTabungPrice -= iTabungPricePay[12];
							goTabungInfo.SetActive(false);	
							cTabungPrice[12].enabled = false;
							goTabungImageInfo[12].SetActive(false);
							iTabung[12] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 14:
				goTabungImageInfo[13].SetActive(true);
				if(iTabung[13] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[13].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[13].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[13].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[13])
						{
							iTabungPrice -= iTabungPricePay[13];
							goTabungInfo.SetActive(false);	
							cTabungPrice[13].enabled = false;
							goTabungImageInfo[13].SetActive(false);
							iTabung[13] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			case 15:
				goTabungImageInfo[14].SetActive(true);
				if(iTabung[14] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[14].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[14].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[14].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[14])
						{
							iTabungPrice -= iTabungPricePay[14];
							goTabungInfo.SetActive(false);	
							cTabungPrice[14].enabled = false;
							goTabungImageInfo[14].SetActive(false);
							iTabung[14] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
			
			// This is the highest case. Switch value 16 reads index 15 of every per-slot array.
			case 16:
				goTabungImageInfo[15].SetActive(true);
				if(iTabung[15] == 1)
				{
					tk2dTextPrice.text      = "PURCHASED";	
				}
				else
				{
					cTabungPrice[15].enabled = true;
					tk2dTextPrice.text      = iTabungPricePay[15].ToString();
					
							
					if(Input.GetMouseButtonDown(0) && isMouseButtonUp && cTabungPrice[15].Raycast(rRay,out rHit, 100.0f))
					{
						if(iTabungPrice >= iTabungPricePay[15])
						{
							iTabungPrice -= iTabungPricePay[15];
							goTabungInfo.SetActive(false);	
							cTabungPrice[15].enabled = false;
							goTabungImageInfo[15].SetActive(false);
							iTabung[15] = 1;
							isInfoOn	= false;
							iTabungInfoSwitch	= 0;
						}
						else
						{
							goInfoCoin.SetActive(true);
						}
					}
				}
			break;
		}
		// Each frame, every owned slot from 1 to 15 gets its sprite's RGB set to white while its
		// alpha is kept. Slot 0's sprite is never recoloured here.
		if(iTabung[1] == 1)
		{
			Color tempColor;
			
			// Color is a struct, so the copy is edited and then assigned back. Changing tempColor
			// alone would leave the sprite as it was.
			tempColor               = goTabungDesign[1].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[1].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[2] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[2].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[2].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[3] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[3].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[3].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[4] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[4].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[4].GetComponent<tk2dSprite>().color = tempColor;		
		}
		
		
		if(iTabung[5] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[5].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[5].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[6] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[6].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[6].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[7] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[7].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[7].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[8] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[8].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[8].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[9] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[9].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[9].GetComponent<tk2dSprite>().color = tempColor;		
		}
		
		
		if(iTabung[10] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[10].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[10].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[11] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[11].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[11].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[12] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[12].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[12].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[13] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[13].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[13].GetComponent<tk2dSprite>().color = tempColor;		
		}
		if(iTabung[14] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[14].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[14].GetComponent<tk2dSprite>().color = tempColor;		
		}
		// Each block uses the same index for iTabung and goTabungDesign, so goTabungDesign needs
		// 16 entries even though index 0 is not read.
		if(iTabung[15] == 1)
		{
			Color tempColor;
			
			tempColor               = goTabungDesign[15].GetComponent<tk2dSprite>().color;
            tempColor.r             = 1;
			tempColor.g             = 1;
			tempColor.b             = 1;
			goTabungDesign[15].GetComponent<tk2dSprite>().color = tempColor;		
		}
		
		// This save runs on every frame while isStartGame is true, not just once. Slot 0's flag is
		// not saved.
		if(cMainMenuManager.isStartGame)
		{
			// The whole balance is stored under iCurrentCoin, and Awake adds it to iCoinAmount on
			// the next load. For example, a balance of 150 after a purchase of 100 saves 50.
			PlayerPrefs.SetInt("iCurrentCoin",  	iTabungPrice);
			PlayerPrefs.SetInt("iTabung1",          iTabung[1]);
			PlayerPrefs.SetInt("iTabung2",          iTabung[2]);
			PlayerPrefs.SetInt("iTabung3",          iTabung[3]);
			PlayerPrefs.SetInt("iTabung4",          iTabung[4]);
			PlayerPrefs.SetInt("iTabung5",          iTabung[5]);
			PlayerPrefs.SetInt("iTabung6",          iTabung[6]);
			PlayerPrefs.SetInt("iTabung7",          iTabung[7]);
			PlayerPrefs.SetInt("iTabung8",          iTabung[8]);
			PlayerPrefs.SetInt("iTabung9",          iTabung[9]);
			PlayerPrefs.SetInt("iTabung10",         iTabung[10]);
			PlayerPrefs.SetInt("iTabung11",         iTabung[11]);
			PlayerPrefs.SetInt("iTabung12",         iTabung[12]);
			PlayerPrefs.SetInt("iTabung13",         iTabung[13]);
			PlayerPrefs.SetInt("iTabung14",         iTabung[14]);
			PlayerPrefs.SetInt("iTabung15",         iTabung[15]);
		}
    }
    
    /// <summary>
    /// This method handles the occasional coin reward. When the load count reaches its target, the
    /// reward button is shown. Pressing it resets the count and raises isGetRewardDuit. When the ad
    /// object reports it has closed, coins are added one per frame until the balance reaches the
    /// stored target.
    /// </summary>
    void RewardDuit(){
    	// This is checked every frame. The count changes only in Awake and when the button is
    	// pressed, so after a press it stays below the target until enough loads have passed.
    	if(iAmountReward >= iAmountRandomReward){
    		// The target balance is fixed here, before any coins are added. For example, a 150
    		// balance with a 50 reward gives a target of 200. The value is recomputed on every
    		// frame while the count is still at or past its target.
    		iAddAmountCoin = iTabungPrice + iAmountRewardGet;
    		isRewardDuit	=   true;
    	}
    	
    	if(isRewardDuit){
			// While armed, the button is shown again every frame, which overrides the hide in the
			// isClosed block below.
			goRewardButtonDuit.SetActive(true);
			// A press resets the saved count to 0 and picks a new target of 5 to 9 loads. The new
			// target is kept only in the field.
			if(Input.GetMouseButtonDown(0) && cRewardButtonDuit.Raycast(rRay,out rHit, 100.0f))
			{
				iAmountReward = 0;
				PlayerPrefs.SetInt("iAmountReward",iAmountReward);
				iAmountRandomReward	= Random.Range(5,10);
				isGetRewardDuit	= true;
				isRewardDuit	= false;
			}	
		}
		// One coin is added per frame while isClosed holds. The target check comes after the
		// increment, so at least one coin is added even when the balance already meets
		// iAddAmountCoin.
		if(scAdMobs.isClosed){
			goRewardButtonDuit.SetActive(false);
			goSpriteCoinReward.SetActive(true);
			iTabungPrice++;
			// For example, counting from 150 to 200 takes 50 frames. Then the coin sprite hides
			// and isClosed is cleared, which ends the count-up.
			if(iTabungPrice >= iAddAmountCoin){
				goSpriteCoinReward.SetActive(false);
				scAdMobs.isClosed = false;
			}
		}
    }
}
