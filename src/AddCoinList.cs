/*
 * Keeps the coin containers ("TabungHolder1" is the current one, "TabungHolder2" the next) that
 * collected coins are parented to, and swaps them when Score reports the box full. Awake builds
 * the pool of container prefabs from goTabung[0] plus every entry whose PlayerPrefs flag iTabungN
 * is 1, and Start and SwapCoinBox instantiate random picks from that pool. Each frame Update runs
 * CoinBox, SwapButton, CombineCoin, CoinBoxHolder and AudioManager in that order. CoinBox shows
 * the swap button and slides the boxes out, SwapButton starts the slide on a click, and
 * CoinBoxHolder reparents the coins in lCoin under the current box.
 */
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class AddCoinList : MonoBehaviour
{

    public List<GameObject> lCoin;

    public Transform tCoinBoxHolder;

    public GameObject[] goCoinBox;

    public int iCoinBoxCount;

    public Transform tSwapCoinBox;

    public Camera cMainCamera;

    private RaycastHit rHit;

    private Ray rRay;

    public Transform tPosCenter;

    public Transform tPosOut;

    public float fMoveTime;

    public float fMoveSpeed;

    public Score sScore;

    public GameObject goSwitchButton;

    public bool isSwapBox;

    public Transform tSwapBox1;

    public Transform tSwapBox2;

    public List<GameObject> goTypeCoinBox;

    public int iCallOnce;

    public HandMoving sHandMoving;

    private int iSFXButtonAppear;

    public AudioClip aSFXButtonAppear;

    private int iSFXButtonPressed;

    public AudioClip aSFXButtonPressed;

    private void Awake()
    {
        // Keys iTabung1 to iTabung15 fill indexes 1 to 15, so iTabung and goTabung each need at
        // least 16 entries; a missing key reads as 0 and leaves that container out of the pool.
        iTabung[1] = PlayerPrefs.GetInt("iTabung1");
        iTabung[2] = PlayerPrefs.GetInt("iTabung2");
        iTabung[3] = PlayerPrefs.GetInt("iTabung3");
        iTabung[4] = PlayerPrefs.GetInt("iTabung4");
        iTabung[5] = PlayerPrefs.GetInt("iTabung5");
        iTabung[6] = PlayerPrefs.GetInt("iTabung6");
        iTabung[7] = PlayerPrefs.GetInt("iTabung7");
        iTabung[8] = PlayerPrefs.GetInt("iTabung8");
        iTabung[9] = PlayerPrefs.GetInt("iTabung9");
        iTabung[10] = PlayerPrefs.GetInt("iTabung10");
        iTabung[11] = PlayerPrefs.GetInt("iTabung11");
        iTabung[12] = PlayerPrefs.GetInt("iTabung12");
        iTabung[13] = PlayerPrefs.GetInt("iTabung13");
        iTabung[14] = PlayerPrefs.GetInt("iTabung14");
        iTabung[15] = PlayerPrefs.GetInt("iTabung15");


        // goTabung[0] is always added, so the pool is never empty and Random.Range(0, Count),
        // whose upper bound is exclusive, picks a valid index.
        goTypeCoinBox.Add(goTabung[0]);

        if (iTabung[1] == 1)
        {
            goTypeCoinBox.Add(goTabung[1]);
        }

        if (iTabung[2] == 1)
        {
            goTypeCoinBox.Add(goTabung[2]);
        }

        if (iTabung[3] == 1)
        {
            goTypeCoinBox.Add(goTabung[3]);
        }

        if (iTabung[4] == 1)
        {
            goTypeCoinBox.Add(goTabung[4]);
        }

        if (iTabung[5] == 1)
        {
            goTypeCoinBox.Add(goTabung[5]);
        }

        if (iTabung[6] == 1)
        {
            goTypeCoinBox.Add(goTabung[6]);
        }

        if (iTabung[7] == 1)
        {
            goTypeCoinBox.Add(goTabung[7]);
        }

        if (iTabung[8] == 1)
        {
            goTypeCoinBox.Add(goTabung[8]);
        }

        if (iTabung[9] == 1)
        {
            goTypeCoinBox.Add(goTabung[9]);
        }

        if (iTabung[10] == 1)
        {
            goTypeCoinBox.Add(goTabung[10]);
        }

        if (iTabung[11] == 1)
        {
            goTypeCoinBox.Add(goTabung[11]);
        }

        if (iTabung[12] == 1)
        {
            goTypeCoinBox.Add(goTabung[12]);
        }

        if (iTabung[13] == 1)
        {
            goTypeCoinBox.Add(goTabung[13]);
        }

        if (iTabung[14] == 1)
        {
            goTypeCoinBox.Add(goTabung[14]);
        }

        if (iTabung[15] == 1)
        {
            goTypeCoinBox.Add(goTabung[15]);
        }

    }

    void Start()
    {
        var c = Instantiate(goTypeCoinBox[UnityEngine.Random.Range(0, goTypeCoinBox.Count)], tSwapBox1.position, tSwapBox1.rotation);
        var d = Instantiate(goTypeCoinBox[UnityEngine.Random.Range(0, goTypeCoinBox.Count)], tSwapBox2.position, tSwapBox2.rotation);
        c.name = "TabungHolder1";
        d.name = "TabungHolder2";
        c.tag = "CoinBoxHolder";
        d.tag = "CoinBoxHolder";
        c.SetActive(true);
        d.SetActive(true);
        isSwapBox = false;
        // Needs an object tagged BoxSwapHolder; both containers are later parented to it so they
        // slide together.
        tSwapCoinBox = GameObject.FindWithTag("BoxSwapHolder").transform;

        iSFXButtonAppear = 0;
        iSFXButtonPressed = 0;


    }

    void Update()
    {
        CoinBox();
        SwapButton();
        CombineCoin();
        CoinBoxHolder();
        AudioManager();
    }

    void CoinBox()
    {
        if (goCoinBox != null)
        {
            // Sorting by name puts TabungHolder1 at index 0 and TabungHolder2 at index 1, and the
            // swap code relies on that order.
            goCoinBox = GameObject.FindGameObjectsWithTag("CoinBoxHolder").OrderBy(go => go.name).ToArray();

            iCoinBoxCount = goCoinBox.Length;

        }
        else
        {
            goCoinBox = null;
        }

        if (sScore.iAmountCoinInBox >= sScore.iAmountToChange)
        {

            // While the coin count stays at or above the threshold this runs every frame.
            // iSFXButtonAppear keeps rising, but AudioManager plays the sound only when it equals
            // 1.
            goSwitchButton.SetActive(true);

            iSFXButtonAppear += 1;


            foreach (GameObject go in goCoinBox)
            {
                go.transform.parent = tSwapCoinBox;
            }

        }

        if (isSwapBox)
        {

            // fMoveTime is the Lerp fraction: with fMoveSpeed 2 it reaches 1 after 0.5 seconds.
            // Vector3.Lerp clamps it at 1, so the holder ends exactly at tPosOut.
            fMoveTime += Time.deltaTime * fMoveSpeed;
            tSwapCoinBox.position = Vector3.Lerp(tPosCenter.position, tPosOut.position, fMoveTime);

            // This becomes true once the holder reaches tPosOut.x. If tPosOut lies to the right of
            // tPosCenter, the check passes on the first frame and no slide is seen.
            if (tSwapCoinBox.position.x <= tPosOut.position.x)
            {



                fMoveTime = 0;
                // Containers are unparented before the holder snaps back to the origin so they do
                // not jump with it. The coins are children of the old container and are destroyed
                // along with it, and clearing lCoin stops CoinBoxHolder from reparenting them.
                foreach (GameObject go in goCoinBox)
                {
                    go.transform.parent = null;
                }
                lCoin.Clear();
                Destroy(goCoinBox[0]);
                // The next container becomes the current one by name, so the Find calls in
                // CoinBoxHolder target it, and SwapCoinBox then spawns a new TabungHolder2.
                goCoinBox[1].name = "TabungHolder1";
                tSwapCoinBox.position = new Vector3(0, 0, 0);
                SwapCoinBox();
                isSwapBox = false;

            }

            // Resets both sound counters on every frame of the slide, so each sound can play once
            // more on the next swap.
            iSFXButtonAppear = 0;
            iSFXButtonPressed = 0;


        }

        else
        {
            // tTriggerPosition is filled by CoinBoxHolder, which runs later in Update, so here the
            // triggers follow the position found on the previous frame.
            if (tTriggerPosition != null)
            {
                tTriggerCoinStay.position = tTriggerPosition.position;
                tTriggerScore.position = tTriggerPosition.position;

            }

            goCoinBox[0].name = "TabungHolder1";

        }
    }

    void CoinBoxHolder()
    {
        // Finds children by path under an object named TabungHolder1; if there is none, Find
        // returns null and reading transform throws.
        tCoinBoxHolder = GameObject.Find("TabungHolder1/CoinHolder").transform;

        tTriggerPosition = GameObject.Find("TabungHolder1/TriggerPosition").transform;

        // Runs every frame, so any coin added to lCoin is moved under the current container's
        // CoinHolder.
        foreach (GameObject go in lCoin)
        {
            go.transform.parent = tCoinBoxHolder;
        }

    }



    void SwapButton()
    {
        rRay = cMainCamera.ScreenPointToRay(Input.mousePosition);
        // GetMouseButton is true on every frame the button is held, not only the first.
        if (Input.GetMouseButton(0) && sHandMoving.isGameStart)
        {
            if (Physics.Raycast(rRay, out rHit, Mathf.Infinity))
            {
                if (rHit.collider.gameObject.tag == "BoxSwap")
                {
                    // Moving both triggers to y = 200 takes them away from the coins until CoinBox
                    // moves them back after the slide.
                    tTriggerCoinStay.position = new Vector3(0, 200, 0);
                    tTriggerScore.position = new Vector3(0, 200, 0);
                    goSwitchButton.SetActive(false);
                    // Zeroing the coin count stops CoinBox from showing the button again, and the
                    // multiplier rises by one per swap.
                    sScore.iAmountCoinInBox = 0;
                    sScore.iTabungMultiplier += 1;
                    isSwapBox = true;
                    iSFXButtonPressed += 1;
                    Resources.UnloadUnusedAssets();
                }
            }
        }
    }

    void SwapCoinBox()
    {
        var b = Instantiate(goTypeCoinBox[UnityEngine.Random.Range(0, goTypeCoinBox.Count)], tSwapBox2.position, tSwapBox2.rotation);
        b.name = "TabungHolder2";
        b.tag = "CoinBoxHolder";
        b.SetActive(true);
    }

    void CombineCoin()
    {
        // Exact equality: a count that passes the target without ever equalling it is not reset
        // here.
        if (sScore.iAmountCoinToCombine == sScore.iAmountCoinToCombineAmount)
        {
            sScore.iAmountCoinToCombine = 0;
        }
    }

    void AudioManager()
    {
        // Each sound plays when its counter is exactly 1, and the counter then moves to 2. It
        // stays silent until CoinBox resets the counter to 0.
        if (iSFXButtonAppear == 1)
        {
            SoundManager.instance.PlaySound5(aSFXButtonAppear);

            iSFXButtonAppear += 1;
        }

        if (iSFXButtonPressed == 1)
        {
            SoundManager.instance.PlaySound5(aSFXButtonPressed);

            iSFXButtonPressed += 1;
        }
    }

    /// <summary>
    /// Indexes 1 to 15 hold PlayerPrefs flags, where 1 marks that container as available; index 0
    /// is not read.
    /// </summary>
    public int[] iTabung;

    public GameObject[] goTabung;

    public Transform tTriggerCoinStay;
    public Transform tTriggerScore;
    public Transform tTriggerPosition;
}
