/*
 * Shows the end-of-game results once Timer reports game over, and undoes that screen when a reward
 * restart finishes. After fFinalScoreAmount seconds of game over, it hides goHide entries 0 to 8
 * and shows the results panel. When the iRewardTime read from PlayerPrefs is 2, it also opens the
 * reward offer, and Timer watches isRewardTime to restart the round.
 */
using UnityEngine;

public class ScoreFinal : MonoBehaviour {
	
	public GameObject[] goHide;
	public GameObject goFinalScore;
	public float fFinalScoreTimer;
	public float fFinalScoreAmount;
	public Timer sTimer;
	public int iFinalScore;

	public int iCoinAmount;
	public int iCoinBox;

	public int iMoneySpend;
	
	public tk2dTextMesh tk2dFinalScore;
	public tk2dTextMesh tk2dCoins;
	public tk2dTextMesh tk2dCoinBox;
	public tk2dTextMesh tk2dMoneySpend;
	public Score sScore;
	public PowerPurchase sPowerPurchase;

	//RewardTime
	public GameObject goRewardTime;
	public int iRewardTime;
	public bool isRewardTime;
	public AdMobs scAdMobs;
	
	// Use this for initialization
	void Start () {
		fFinalScoreTimer = 0;
		sPowerPurchase = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<PowerPurchase>();
		iMoneySpend = sPowerPurchase.iMoneySpend;
		scAdMobs = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<AdMobs>();
		iRewardTime = PlayerPrefs.GetInt("iRewardTime");
	}
	
	// Update is called once per frame
	void Update () {
		if (sTimer.isGameEnd) {
			fFinalScoreTimer += Time.deltaTime;

			if (fFinalScoreTimer >= fFinalScoreAmount){
				// goHide needs at least nine entries, since indices 0 to 8 are used directly.
				goHide[0].SetActive (false);
				goHide[1].SetActive (false);
				goHide[2].SetActive (false);
				goHide[3].SetActive (false);
				goHide[4].SetActive (false);
				goHide[5].SetActive (false);
				goHide[6].SetActive (false);
				goHide[7].SetActive (false);
				goHide[8].SetActive (false);
				goFinalScore.SetActive (true);
				//RewardTime
				if(iRewardTime == 2){
					isRewardTime = true;
					goRewardTime.SetActive (true);
					iRewardTime = PlayerPrefs.GetInt("iRewardTime");
				}
			}

			// This is recomputed on every game-over frame from Score: for example iSen 120 plus an
			// iTabungMultiplierScore of 30 gives 150, which is also saved to PlayerPrefs.
			iFinalScore = sScore.iSen + sScore.iTabungMultiplierScore;

			iCoinAmount = sScore.iAmountCoinInBoxScore;
			iCoinBox = sScore.iTabungMultiplier;
			iMoneySpend = sPowerPurchase.iMoneySpend;

			tk2dFinalScore.text = string.Format ("{0:00}", iFinalScore);
			tk2dFinalScore.Commit();
			tk2dCoins.text = string.Format ("{0:00}", iCoinAmount);
			tk2dCoins.Commit();
			tk2dCoinBox.text = string.Format ("{0:00}", iCoinBox);
			tk2dCoinBox.Commit();
			tk2dMoneySpend.text = string.Format ("{0:00}", iMoneySpend);
			tk2dMoneySpend.Commit();
			PlayerPrefs.SetInt("iFinalScore", iFinalScore);
			PlayerPrefs.SetInt("iCoinAmount", iCoinAmount);
		}
		// Once the reward flag is set and the ad reports closed, this restores the nine objects
		// and hides both panels. It also zeroes fFinalScoreTimer, so the next game over waits the
		// full delay again.
		if (isRewardTime && scAdMobs.isClosed) {
			fFinalScoreTimer = 0;
			goHide[0].SetActive (true);
			goHide[1].SetActive (true);
			goHide[2].SetActive (true);
			goHide[3].SetActive (true);
			goHide[4].SetActive (true);
			goHide[5].SetActive (true);
			goHide[6].SetActive (true);
			goHide[7].SetActive (true);
			goHide[8].SetActive (true);
			goRewardTime.SetActive (false);
			goFinalScore.SetActive (false);
			isRewardTime = false;
		}
	}
}
