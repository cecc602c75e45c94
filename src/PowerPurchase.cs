/*
 * Runs a shop of four timed powers paid from Score.iSen, all handled each frame until
 * Timer.isGameEnd. Each Price method redraws its price, buys on a click of its tagged collider
 * when iSen covers the price, and swaps the button sprite by affordability. It then runs the
 * effect: Time subtracts one from Timer.fTime and spawns a marker, Stop sets
 * Timer.isPowerTimerStop for 5 s under a fading freeze overlay, Double shows goDoubleCoin for 10
 * s, and Magnet holds the static flag CoinDrop reads for 5 s. Each use raises the next price, and
 * purchase sounds go through counters that AudioManager plays.
 */
using UnityEngine;

public class PowerPurchase : MonoBehaviour
{
    //RayCast
    public Camera cMainCamera;
    RaycastHit rHit;
    Ray rRay;

    //Deduct Money
    public int iPriceTime;
    public int iPriceStop;
    public int iPriceDouble;
    public int iPriceMagnet;

    //Purchased
    public bool isPriceTime;
    public bool isPriceStop;
    public bool isPriceDouble;
    /// <summary>
    /// Static so CoinDrop can read it without a reference; Start resets it to false.
    /// </summary>
    public static bool isPriceMagnet;

    //Timer
    float fPriceTimeTimer;
    float fPriceStopTimer;
    float fPriceDoubleTimer;
    float fPriceMagnetTimer;

    public float fPriceTimeUsed;
    public float fPriceStopUsed;
    public float fPriceDoubleUsed;
    public float fPriceMagnetUsed;
    
    //textMesh
    public tk2dTextMesh tk2dPriceTime;
    public tk2dTextMesh tk2dPriceStop;
    public tk2dTextMesh tk2dPriceDouble;
    public tk2dTextMesh tk2dPriceMagnet;

    //Timer Script
    public Timer sTimer;
    public Score sScore;

    //Power "Double"
    public GameObject goDoubleCoin;

    //goButton color
    public tk2dSprite tk2dGoTime;
    public tk2dSprite tk2dGoStop;
    public tk2dSprite tk2dGoDouble;
    public tk2dSprite tk2dGoMagnet;

    /// <summary>
    /// Countdown bars: each mask's y scale shrinks from 1 to 0 over its power's duration.
    /// </summary>
    public Transform tGoStopMask;
    public Transform tGoDoubleMask;
    public Transform tGoMagnetMask;

    //total Money spend
    public int iMoneySpend;

    // 1 Second
    public GameObject go1Second;
    public Transform t1SecondPos;

    //Ice Stop
    public GameObject goIceStopTime;
    public bool isIceStopPlay;
    float fIceStopTime;

    //Screen Freeze
    public GameObject goScreenFreeze;
    public bool isScreenFreeze;
    /// <summary>
    /// Fade speed: alpha lerps over 1/iTimetoFadeTime seconds, so 4 gives a 0.25 s fade;
    /// iFadeAmount is the peak alpha.
    /// </summary>
    public int iTimetoFadeTime;
    float fScreenFreezeFadeTime;
    public float iFadeAmount;

    // AudioClip
    int iSFXPowerAddTime;
    public AudioClip aSFXPowerAddTime;

    int iSFXPowerFreeze;
    public AudioClip aSFXPowerFreeze;

    int iSFXPowerBonus;
    public AudioClip aSFXPowerBonus;

    int iSFXPowerMagnet;
    public AudioClip aSFXPowerMagnet;

    int iSFXPowerFreezeEnd;
    public AudioClip aSFXPowerFreezeEnd;

    // Use this for initialization
    void Start()
    {
        sTimer = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Timer>();
        sScore = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Score>();

        isPriceTime = false;
        isPriceStop = false;
        isPriceDouble = false;
        isPriceMagnet = false;

        // All prices start at 100 in every Start, whatever the inspector holds.
        iPriceTime = 100;
        iPriceStop = 100;
        iPriceDouble = 100;
        iPriceMagnet = 100;

        goDoubleCoin.SetActive(false);
        goIceStopTime.SetActive(false);
        goScreenFreeze.SetActive(false);
        isIceStopPlay = false;

        iSFXPowerAddTime = 0;
        iSFXPowerFreeze = 0;
        iSFXPowerBonus = 0;
        iSFXPowerMagnet = 0;
        iSFXPowerFreezeEnd = 0;
    }

    // Update is called once per frame
    void Update()
    {
        rRay = cMainCamera.ScreenPointToRay(Input.mousePosition);
        // After the game ends none of this runs, so active power timers and masks stop where they
        // are.
        if(sTimer.isGameEnd == false)
        {
            PriceTime();
            PriceStop();
            PriceDouble();
            PriceMagnet();
            AudioManager();
        }
    }

    void PriceTime()
    {
        // The 00 format pads to at least two digits; 100 prints in full.
        tk2dPriceTime.text = string.Format("{0:00}", iPriceTime);
        tk2dPriceTime.Commit();

        if (Input.GetMouseButtonDown(0))
        {            
            if (Physics.Raycast(rRay, out rHit, Mathf.Infinity))
            {
                // No active flag is checked, so Time can be bought back to back, but only while
                // fTime is above 1, which keeps it above 0 after the decrement below.
                if (rHit.collider.tag == "ButtonTimer" && sTimer.fTime > 1 && sScore.iSen >= iPriceTime)
                {
                    iSFXPowerAddTime++;
                    isPriceTime = true;
                    sScore.iSen = sScore.iSen - iPriceTime;
                    iMoneySpend += iPriceTime;
                    tk2dGoTime.SetSprite("PowerTimeAdd3");
                }
            }
        }

        // The sprites ending in 3 mark a power that can't be bought now; while the power is idle,
        // these checks pick the variant from the balance each frame.
        if (sScore.iSen < iPriceTime && isPriceTime == false)
        {
            tk2dGoTime.SetSprite("PowerTimeAdd3");
        }
        else if(sScore.iSen >= iPriceTime && isPriceTime == false)
        {
            tk2dGoTime.SetSprite("PowerTimeAdd");
        }

        // The effect applies in the purchase frame, and the price climbs by 10 per use: 100, 110,
        // 120.
        if (isPriceTime)
        {
            Instantiate(go1Second, t1SecondPos.position, t1SecondPos.rotation);
            iPriceTime += 10;
            sTimer.fTime--;
            isPriceTime = false;
        }
    }

    void PriceStop()
    {
        tk2dPriceStop.text = string.Format("{0:00}", iPriceStop);
        tk2dPriceStop.Commit();

        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(rRay, out rHit, Mathf.Infinity))
            {
                if (rHit.collider.tag == "ButtonStopTimer" && isPriceStop == false && sScore.iSen >= iPriceStop)
                {
                    iSFXPowerFreeze++;
                    isPriceStop = true;
                    sScore.iSen = sScore.iSen - iPriceStop;
                    iMoneySpend += iPriceStop;
                    tk2dGoStop.SetSprite("PowerTimeStop3");
                    // Zeroing the fade timer makes the overlay fade in from alpha 0.
                    fScreenFreezeFadeTime = 0;
                }
            }
        }

        if (sScore.iSen < iPriceStop && isPriceStop == false)
        {
            tk2dGoStop.SetSprite("PowerTimeStop3");
        }
        else if(sScore.iSen >= iPriceStop && isPriceStop == false)
        {
            tk2dGoStop.SetSprite("PowerTimeStop");
        }

        if (isPriceStop == true)
        {
            sTimer.isPowerTimerStop = true;
            goIceStopTime.SetActive(true);
            goScreenFreeze.SetActive(true);
            isScreenFreeze = true;
            fPriceStopTimer += Time.deltaTime;
            // Bar example: 2.5 s into the 5 s freeze, the mask's y scale is 0.5.
            tGoStopMask.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(1, 0, 1), fPriceStopTimer / 5.0f);
            
            // Ending adds 50 to the price, releases the timer, and sets isIceStopPlay so the idle
            // branch plays the ice animation; the zeroed fade timer starts the fade-out.
            if (fPriceStopTimer > 5.0f)
            {
                iPriceStop += 50;
                sTimer.isPowerTimerStop = false;
                isPriceStop = false;  
                isScreenFreeze = false;
                fScreenFreezeFadeTime = 0;
                isIceStopPlay = true;
            }                      

            // On the final frame the end check above has already cleared isScreenFreeze, so no
            // fade-in step runs.
            if(isScreenFreeze == true)
            {
                fScreenFreezeFadeTime += Time.deltaTime;
                Color c = goScreenFreeze.GetComponent<tk2dSprite>().color;
                // Example: iTimetoFadeTime 2 and iFadeAmount 0.8 give alpha 0.4 after 0.25 s and
                // 0.8 from 0.5 s on, as Lerp clamps.
                c.a = Mathf.Lerp(0, iFadeAmount, fScreenFreezeFadeTime * iTimetoFadeTime);
                goScreenFreeze.GetComponent<tk2dSprite>().color = c;
            }
        }
        else
        {
            // Idle: the bar and timer reset so the next purchase starts from a full bar.
            tGoStopMask.localScale = new Vector3(1, 1, 1);
            fPriceStopTimer = 0.0f;

            if (isIceStopPlay == true)
            {               
                fIceStopTime += Time.deltaTime;
                // Play is called every frame while the animation runs; after 0.2666667 s it is
                // reset and hidden, and the end sound is queued.
                goIceStopTime.GetComponent<tk2dSpriteAnimator>().Play();
                 if( fIceStopTime >= 0.2666667f)
                 {
                    iSFXPowerFreezeEnd++;
                    goIceStopTime.GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
                    goIceStopTime.SetActive(false);
                    isIceStopPlay = false;
                 }
            }
            else
            {
                fIceStopTime = 0;
            }

            // This runs every idle frame. fScreenFreezeFadeTime was zeroed when the freeze ended, so
            // the overlay fades out over the same time it took to fade in. Lerp clamps, so alpha
            // then stays at 0.
            if (isScreenFreeze == false)
            {
                fScreenFreezeFadeTime += Time.deltaTime;
                Color c = goScreenFreeze.GetComponent<tk2dSprite>().color;
                c.a = Mathf.Lerp(iFadeAmount, 0, fScreenFreezeFadeTime * iTimetoFadeTime);
                goScreenFreeze.GetComponent<tk2dSprite>().color = c;
            }

        }

    }

    void PriceDouble()
    {
        tk2dPriceDouble.text = string.Format("{0:00}", iPriceDouble);
        tk2dPriceDouble.Commit();
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(rRay, out rHit, Mathf.Infinity))
            {
                // Unlike Time, Double needs the previous use to have ended.
                if (rHit.collider.tag == "ButtonDouble" && isPriceDouble == false && sScore.iSen >= iPriceDouble)
                {
                    iSFXPowerBonus++;
                    isPriceDouble = true;
                    sScore.iSen = sScore.iSen - iPriceDouble;
                    iMoneySpend += iPriceDouble;
                    tk2dGoDouble.SetSprite("PowerCoinMultiply3");
                }
            }
        }

        if (sScore.iSen < iPriceDouble && isPriceDouble == false)
        {
            tk2dGoDouble.SetSprite("PowerCoinMultiply3");
        }
        else if(sScore.iSen >= iPriceDouble && isPriceDouble == false)
        {
            tk2dGoDouble.SetSprite("PowerCoinMultiply");
        }

        if (isPriceDouble == true)
        {
            goDoubleCoin.SetActive(true);
            fPriceDoubleTimer += Time.deltaTime;
            // The Double bar spans 10 s: after 4 s its y scale is 0.6.
            tGoDoubleMask.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(1, 0, 1), fPriceDoubleTimer / 10.0f);
            if (fPriceDoubleTimer > 10f)
            {
                // Each use adds 100: 100, 200, 300.
                iPriceDouble += 100;
                goDoubleCoin.SetActive(false);
                isPriceDouble = false;
            }
        }
        else
        {
            tGoDoubleMask.localScale = new Vector3(1, 1, 1);
            fPriceDoubleTimer = 0.0f;
        }

    }

    void PriceMagnet()
    {
        tk2dPriceMagnet.text = string.Format("{0:00}", iPriceMagnet);
        tk2dPriceMagnet.Commit();
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(rRay, out rHit, Mathf.Infinity))
            {
                // Magnet also needs the previous use to have ended.
                if (rHit.collider.tag == "ButtonCoin" && isPriceMagnet == false && sScore.iSen >= iPriceMagnet)
                {
                    iSFXPowerMagnet++;
                    isPriceMagnet = true;
                    sScore.iSen = sScore.iSen - iPriceMagnet;
                    iMoneySpend += iPriceMagnet;
                    tk2dGoMagnet.SetSprite("PowerMagnet3");
                }
            }
        }

        if (sScore.iSen < iPriceMagnet && isPriceMagnet == false)
        {
            tk2dGoMagnet.SetSprite("PowerMagnet3");
        }
        else if(sScore.iSen >= iPriceMagnet && isPriceMagnet == false)
        {
            tk2dGoMagnet.SetSprite("PowerMagnet");
        }

        if (isPriceMagnet == true)
        {
            // While the flag is set, CoinDrop.Magnet pulls coins toward the magnet object.
            fPriceMagnetTimer += Time.deltaTime;
            tGoMagnetMask.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(1, 0, 1), fPriceMagnetTimer / 5.0f);
            if (fPriceMagnetTimer > 5.0f)
            {
                // Each use adds 200: 100, 300, 500. The normal sprite set here can be swapped for
                // the 3 variant by the next frame's check.
                iPriceMagnet += 200;
                tk2dGoMagnet.SetSprite("PowerMagnet");
                isPriceMagnet = false;
            }
        }
        else
        {
            tGoMagnetMask.localScale = new Vector3(1, 1, 1);
            fPriceMagnetTimer = 0.0f;
        }
    }

    void AudioManager()
    {
        // Each counter plays its clip when it equals 1 and is then reset; the freeze-end clip goes
        // through PlaySound2, the rest through PlaySound3.
        if(iSFXPowerAddTime == 1)
        {
            SoundManager.instance.PlaySound3(aSFXPowerAddTime);
            iSFXPowerAddTime = 0;
        }

        if( iSFXPowerBonus == 1)
        {
            SoundManager.instance.PlaySound3(aSFXPowerBonus);
            iSFXPowerBonus = 0;
        }

        if(iSFXPowerFreeze == 1)
        {
            SoundManager.instance.PlaySound3(aSFXPowerFreeze);
            iSFXPowerFreeze = 0;
        }

        if (iSFXPowerMagnet == 1)
        {
            SoundManager.instance.PlaySound3(aSFXPowerMagnet);
            iSFXPowerMagnet = 0;
        }

        if (iSFXPowerFreezeEnd == 1)
        {
            SoundManager.instance.PlaySound2(aSFXPowerFreezeEnd);
            iSFXPowerFreezeEnd = 0;
        }
    }
}
