/*
 * Keeps the running coin score and the combo multiplier, and drives their sprites, text and sounds
 * once per frame. On each frame that CoinDrop.isScore is set, it adds a coin value chosen by
 * iCombo and counts the coin. That coin either extends the active combo window or advances
 * iMultiplier. Reaching five steps of iMultiplierAmount raises iMultiplier, iMultiplier sets
 * iCombo and the multiplier sprites, and a countdown on fMultiplierTime drops the combo when it
 * runs out. ScoreFinal and other scripts read iSen, the coin counters and iTabungMultiplierScore,
 * and PowerPurchase.isPriceDouble doubles each coin.
 */
using UnityEngine;
using UnityEngine.UI;
public class Score : MonoBehaviour {

	public tk2dTextMesh tk2dScore;
	public int iSen;
	public int iCoinScore;
	public int iCombo;
	public int iMultiplier;
	public float fMultiplierTime;
	public float fMultiplierTimeAmount;
	public bool isMultiplier;
	public GameObject goMultiplier;
	public tk2dSprite tk2dNumber;
	public int iMultiplierAmount;
	public tk2dSprite tk2dMultiplierAmount;
	public float fMultiplierMinus;
	public float fMultiplierMinusAmount;
	public int iAmountCoinInBox;
	public int iAmountToChange;
	public int iAmountCoinInBoxScore;
	public Timer sTimer;

	public GameObject goTabungMultiplier;
	public tk2dTextMesh tk2dTabungMultiplier;
	public int iTabungMultiplier;
	public int iTabungMultiplierAmount;
	public int iTabungMultiplierScore;

	public Transform tCoinScore;
	public Vector3 vScale1;
	public Vector3 vScale2;
	public int iCoinSwitch;
	public bool isCoinScore;
	float fCoinScoreTime;
	public float fCoinScoreTimeAmount;

	public int iAmountCoinToCombine;
	public int iAmountCoinToCombineAmount;
	
	//SFX
	int iSFXScore;
	public AudioClip aSFXScore;
	int iSFXBonus;
	public AudioClip aSFXBonus;
	int iSFXBonus2;
	public AudioClip aSFXBonus2;
	int iSFXBonus3;
	public AudioClip aSFXBonus3;
	
	//GetPowerPurchase
	public PowerPurchase sPowerPurchase;

	// Use this for initialization
	void Start () {
		//Multiplier
		fMultiplierMinusAmount = fMultiplierTimeAmount/4;
		iAmountCoinInBox = 0;
		iTabungMultiplier = 0;
		iAmountCoinInBoxScore = 0;
		iAmountCoinToCombine = 0;

		//SFX
		iSFXScore = 0;
		iSFXBonus = 0;
		iSFXBonus2 = 0;
		iSFXBonus3 = 0;

		//GetPowerPurchase
		sPowerPurchase = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<PowerPurchase>();
	}
	
	// Update is called once per frame
	void Update () {
		tk2dTabungMultiplier.text = string.Format ("{0:00}", iTabungMultiplier);
		tk2dTabungMultiplier.Commit ();
		// This is the bonus added to the final score: for example 3 with an
		// iTabungMultiplierAmount of 10 gives 30, which ScoreFinal adds to iSen.
		iTabungMultiplierScore = iTabungMultiplier*iTabungMultiplierAmount;

		if (iTabungMultiplier > 0 && !sTimer.isGameEnd)
			goTabungMultiplier.SetActive (true);

		tk2dScore.text = string.Format ("{0:0000}", iSen);
		tk2dScore.Commit ();
		//score for coin
		if (CoinDrop.isScore) {
			// Any iCombo outside 0 to 3 leaves iCoinScore at its previous value.
			switch (iCombo) {
			case 1:
				iCoinScore = 10;
				break;
			case 2:
				iCoinScore = 20;
				break;
			case 3:
				iCoinScore = 50;
				break;
			case 0:
				iCoinScore = 5;
				break;
			}
			
			if (sPowerPurchase.isPriceDouble)
				iSen += iCoinScore*2;
			else
				iSen += iCoinScore;
			
			//coin amount when drop
			iAmountCoinInBox++;
			iAmountCoinInBoxScore++;

			//coinscore
			isCoinScore = true;
			//for coininbox amount
			iAmountCoinToCombine ++;
			
			//multiplier (combo system)
			if (isMultiplier && !sTimer.isGameEnd) {
				iMultiplierAmount ++;
				fMultiplierTime ++;
				// Reaching the cap also restarts the step-decay countdown, so each capped coin
				// delays the next step loss by a full quarter window.
				if (fMultiplierTime > fMultiplierTimeAmount){
					fMultiplierTime = fMultiplierTimeAmount;
					fMultiplierMinus = fMultiplierMinusAmount;
				}
			}
			else
				iMultiplier ++;
		}

		switch (iMultiplierAmount) {
		case 1:
			tk2dMultiplierAmount.SetSprite ("GUI_Multiplier2");
			break;
		case 2:
			tk2dMultiplierAmount.SetSprite ("GUI_Multiplier3");
			break;
		case 3:
			tk2dMultiplierAmount.SetSprite ("GUI_Multiplier4");
			break;
		case 4:
			tk2dMultiplierAmount.SetSprite ("GUI_Multiplier5");
			break;
		// A fifth step promotes iMultiplier and restarts the steps at 0; at the top level 4 the
		// count is held at 4 instead. Each bonus counter set to 1 here makes AudioManager play its
		// clip once.
		case 5:
			if (iMultiplier < 4){
				tk2dMultiplierAmount.SetSprite ("GUI_Multiplier1");
				iMultiplierAmount = 0;
				iMultiplier ++;
				//SFX bonus
				if (iMultiplier == 1)
					iSFXBonus ++;
				if (iMultiplier == 2)
					iSFXBonus2 ++;
				if (iMultiplier > 2)
					iSFXBonus3 ++;
			}
			else
				iMultiplierAmount = 4;
			break;
		// Clearing the bonus counters once the steps decay to 0 lets each bonus clip play again on
		// a later promotion.
		case 0:
			iSFXBonus = 0;
			iSFXBonus2 = 0;
			iSFXBonus3 = 0;
			tk2dMultiplierAmount.SetSprite ("GUI_Multiplier1");
			break;
		}

		// The first coin outside a combo raises iMultiplier from 0 to 1, and case 1 opens the
		// combo in that same frame; cases 2 to 4 raise iCombo only while fMultiplierTime is
		// nonzero.
		switch (iMultiplier) {
		case 1:
			isMultiplier = true;
			break;
		case 2:
			if(isMultiplier == true && fMultiplierTime != 0){
				goMultiplier.GetComponent<MeshRenderer>().enabled = true;
				tk2dNumber.GetComponent<MeshRenderer>().enabled = true;
				tk2dMultiplierAmount.GetComponent<MeshRenderer>().enabled = true;
				iCombo = 1;
			}
			break;
		case 3:
			if(isMultiplier == true && fMultiplierTime != 0){
				iCombo = 2;
				tk2dNumber.SetSprite ("Sprite_No2");
			}
			break;
		case 4:
			if(isMultiplier == true && fMultiplierTime != 0){
				iCombo = 3;
				tk2dNumber.SetSprite ("Sprite_No3");
			}
			break;
		case 0:
			if(!isMultiplier){
				goMultiplier.GetComponent<MeshRenderer>().enabled = false;
				tk2dNumber.GetComponent<MeshRenderer>().enabled = false;
				tk2dMultiplierAmount.GetComponent<MeshRenderer>().enabled = false;
				tk2dNumber.SetSprite ("Sprite_No1");
			}
			break;
		}

		// While no combo runs, the window is kept full, so a new combo starts with
		// fMultiplierTimeAmount seconds.
		if (isMultiplier && !sTimer.isGameEnd) {
			fMultiplierTime -= Time.deltaTime;
			if (fMultiplierTime <= 0){
				iCombo = 0;
				iMultiplier = 0;
				isMultiplier = false;
			}
			// Steps decay four times per full window, since fMultiplierMinusAmount is a quarter of
			// it; for example a 4 s window drops one step every 1 s, down to no step.
			fMultiplierMinus -= Time.deltaTime;
			if (fMultiplierMinus <= 0){
				if (iMultiplierAmount > 0)
					iMultiplierAmount --;
				fMultiplierMinus = fMultiplierMinusAmount;
			}
		}
		else
			fMultiplierTime = fMultiplierTimeAmount;

		if (iMultiplier >= 4) 
			iMultiplier = 4;

		// In the score pulse, the scale grows from vScale1 to vScale2 and then returns, each half
		// taking 1/fCoinScoreTimeAmount seconds (0.25 s for 4); coins scored mid-pulse do not
		// restart it.
		if (isCoinScore) {
			switch (iCoinSwitch) {
			case 0:
				fCoinScoreTime += Time.deltaTime;
				tCoinScore.localScale = Vector3.Lerp(vScale1, vScale2, fCoinScoreTime*fCoinScoreTimeAmount);
			
				// The phase ends when t reaches 1; Lerp's end value need not equal vScale2 exactly.
				if (fCoinScoreTime*fCoinScoreTimeAmount >= 1){
					// This bumps the count to 1, so AudioManager plays the score clip once as the
					// pulse peaks.
					iSFXScore++;
					fCoinScoreTime = 0;
					iCoinSwitch ++;
				}
				break;
			case 1:
				fCoinScoreTime += Time.deltaTime;
				tCoinScore.localScale = Vector3.Lerp(vScale2, vScale1, fCoinScoreTime*fCoinScoreTimeAmount);

				if (fCoinScoreTime*fCoinScoreTimeAmount >= 1){
					iSFXScore = 0;
					isCoinScore = false;
				}
				break;
			}
		}
		else{iCoinSwitch = 0; fCoinScoreTime = 0;}

		AudioManager ();
	}

	/// <summary>
	/// Each counter plays its clip when it equals 1 and is then moved to 2, so a clip sounds once
	/// until its counter is reset to 0.
	/// </summary>
	void AudioManager(){
		if (iSFXScore == 1) {
			SoundManager.instance.PlaySound2 (aSFXScore);
			iSFXScore ++;
		}
		if (iSFXBonus == 1) {
			SoundManager.instance.PlaySound4 (aSFXBonus);
			iSFXBonus ++;
		}
		if (iSFXBonus2 == 1) {
			SoundManager.instance.PlaySound4 (aSFXBonus2);
			iSFXBonus2 ++;
		}
		if (iSFXBonus3 == 1) {
			SoundManager.instance.PlaySound4 (aSFXBonus3);
			iSFXBonus3 ++;
		}
	}
}
