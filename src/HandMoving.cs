/*
 * Moves the hand back and forth between tPointA and tPointB and turns a press on the TouchInput
 * collider into a coin drop. DropCoin sets isDropCoin, which each CoinDrop reads to release
 * itself, and after the button is let go it spawns the next coin at tCoinDrop. Hand speed follows
 * the score multiplier, and a drop sound plays once per press.
 */
using UnityEngine;

public class HandMoving : MonoBehaviour
{
    public Transform tHand;
    public float fHandSpeed;
    public float fHandMove;

    public Transform tPointA;
    public Transform tPointB;

    public bool isGameStart;

    public bool isDropCoin;

    public GameObject goCoin;
    public Transform tCoinDrop;

    public Camera cMainCamera;
    RaycastHit rHit;
    Ray rRay;

    /// <summary>
    /// 0 means a coin is owed: the first frame without a drop spawns one and sets it to 1, so each
    /// press yields a single new coin.
    /// </summary>
    public float fCallOnce;

    //Hand Speed
    public Score sScore;
    public int[] iScoreAmount;
    public int[] iHandSpeed;

    // Full tabung
    public AddCoinList sAddCoinList;

    // AudioClip
    int iSFXCoinDrop;
    public AudioClip aSFXCoinDrop;

    // Use this for initialization
    void Start()
    {
        isGameStart = false;
        fHandSpeed = fHandMove;

        iSFXCoinDrop = 0;
    }

    // Update is called once per frame
    void Update()
    {
        MoveHand();
        DropCoin();
        HandSpeed();
        AudioManager();
    }

    void MoveHand()
    {
        if (isGameStart == true)
        {
            tHand.Translate(fHandSpeed * Time.deltaTime, 0.0f, 0.0f);
            // Direction flips only at either end point, so a speed change from HandSpeed takes
            // effect at the next turn.
            if (tHand.position.x >= tPointB.position.x)
            {
                fHandSpeed = -fHandMove;
            }

            if (tHand.position.x <= tPointA.position.x)
            {
                fHandSpeed = fHandMove;
            }
        }
    }

    void DropCoin()
    {
        rRay = cMainCamera.ScreenPointToRay(Input.mousePosition);

        // Time.timeScale must be exactly 1, so drops are blocked while the game is paused or
        // slowed.
        if (Input.GetMouseButton(0) && isGameStart && Time.timeScale == 1)
        {
            if (Physics.Raycast(rRay, out rHit, 100.0f))
            {                
                if (rHit.collider.gameObject.tag == "TouchInput" && isDropCoin == false && sAddCoinList.isSwapBox == false)
                {
                    isDropCoin = true;
                    iSFXCoinDrop++;
                    Resources.UnloadUnusedAssets();
                }
            }
        }
        else
        {
            // Letting go clears isDropCoin and the sound counter, which arms the next press.
            iSFXCoinDrop = 0;
            isDropCoin = false;
        }

        if (isDropCoin)
        {
            fCallOnce = 0.0f;
        }
        else
        {
            if (fCallOnce == 0)
            {
                Instantiate(goCoin, tCoinDrop.position, goCoin.transform.rotation);
                fCallOnce++;
            }
        }
    }

    void HandSpeed()
    {
        // Multipliers other than 0, 2, 3 and 4 leave fHandMove unchanged.
        if (sScore.iMultiplier == 0)
        {
            fHandMove = iHandSpeed[0];
        }

        if (sScore.iMultiplier == 2)
        {
            fHandMove = iHandSpeed[1];
        }

        if (sScore.iMultiplier == 3)
        {
            fHandMove = iHandSpeed[2];
        }

        if (sScore.iMultiplier == 4)
        {
            fHandMove = iHandSpeed[3];
        }
    }

    void AudioManager()
    {
        // The counter moves to 2 after playing, so holding the button plays the sound once.
        if (iSFXCoinDrop == 1)
        {
            SoundManager.instance.PlaySound(aSFXCoinDrop);
            iSFXCoinDrop++;
        }
    }
}
