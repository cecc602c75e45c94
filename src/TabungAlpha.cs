using UnityEngine;

/// <summary>
/// Jar visuals: fades the jar once it reaches x = 0, then raises its alpha with coins held and
/// pulses a glow.
/// </summary>
public class TabungAlpha : MonoBehaviour {

	public Transform tTabungPos;
	public bool isTabungCentre;
	public bool isStopAll;
	public bool isDontAdd;

	float fTimeToFade;
	public float fFadeTime;
	public tk2dSprite tk2dTabung;
	public int iTimetoFadeTime;
	float fTabungFadeTime;
	public float iFadeAmount;
	public Timer sTimer;
	public GameObject[] goSfx;
	public tk2dSprite tk2dTabungSfx;
	public Color32 cA;
	public Color32 cB;
	public float fSpeedChange;
	public float fSpeedChangeAmount;

	public Transform tTabungSfxMasuk;
	public GameObject goTabungSfxMasuk;
	public Score sScore;

	public GameObject goMagnet;

	void Awake () {
	}

	// Use this for initialization
	void Start () {
		isTabungCentre = false;
		isStopAll = false;
		isDontAdd = false;
		fTimeToFade = 0;
		fTabungFadeTime = 0;
		sTimer = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<Timer>();
		fSpeedChange = 0;
		sScore = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<Score>();

		goMagnet.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (sTimer.isGameStart) {
			// Exact float comparison: the jar must land on exactly zero for the fade to begin.
			if (tTabungPos.position.x == 0)
				isTabungCentre = true;

			if (isTabungCentre && !isStopAll) {
				fTimeToFade += Time.deltaTime;
			
				if (fTimeToFade > fFadeTime) {
					fTabungFadeTime += Time.deltaTime;
					Color tabungCol = tk2dTabung.color;
					// Alpha goes from 1 to iFadeAmount over 1/iTimetoFadeTime seconds once
					// fFadeTime has passed.
					tabungCol.a = Mathf.Lerp (1, iFadeAmount, fTabungFadeTime * iTimetoFadeTime);
			
					if (fTabungFadeTime * iTimetoFadeTime >= 1) {
						isStopAll = true;
					}
			
					tk2dTabung.color = tabungCol;
			
				}
			}

			//makin lama makin full n high freq
			if (isStopAll) {
				if(!isDontAdd){
					Color32 tabungCol = tk2dTabung.color;
					// Byte alpha starts at 102 and gains 3 per coin, up to 255; from 51 coins
					// onward adding stops.
					tabungCol.a = (byte)Mathf.Min(255, 102 + (sScore.iAmountCoinInBox * 3));
					if(tabungCol.a > 254){
						isDontAdd = true;
					}
					tk2dTabung.color = tabungCol;
				}

				goSfx[0].SetActive (true);
				goSfx[1].SetActive (true);

				fSpeedChange += Time.deltaTime;
				tk2dTabungSfx.color = Color32.Lerp (cA, cB, Mathf.PingPong (fSpeedChange*fSpeedChangeAmount, 1));
			}
		}

		//tabunmg masuk coin
		if (CoinDrop.isCoinIn && this.gameObject.name == "TabungHolder1") {
			// Cleared here by the centre jar, which the coin entered, so one coin spawns one
			// entry effect there.
			CoinDrop.isCoinIn = false;
			Instantiate(goTabungSfxMasuk, tTabungSfxMasuk.position, tTabungSfxMasuk.transform.rotation); 
		}
		
		
		//magnet =====================================
		if(this.gameObject.name == "TabungHolder1")
			if(PowerPurchase.isPriceMagnet)
				goMagnet.SetActive (true);
			else
				goMagnet.SetActive (false);
		
	}
}
