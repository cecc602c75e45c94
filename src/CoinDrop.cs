/*
 * Controls one coin from the time it hangs on the moving hand until it settles, fades or is
 * destroyed. Start parents it to the object tagged HandMoving; when that HandMoving sets
 * isDropCoin, Update detaches the coin, turns on its rigid body, collider and trail, and spins it
 * until a CoinStraight trigger. Trigger tags then steer the outcome: CoinStay adds it to
 * AddCoinList and freezes it two seconds later, CoinScore queues a drop-in sound, and CoinDestroy
 * removes it. A coin that is slow for over a second in total fades out. While
 * PowerPurchase.isPriceMagnet is set, Magnet pulls the released coin toward the magnet object.
 */
using UnityEngine;

public class CoinDrop : MonoBehaviour
{
    public Transform tCoin;
    public float fRotateSpeed;
    public bool isRotate;

    public float fRotate90;
    public bool isRotateVoid;
    public float fGravity;
    float fTime90;
    public bool isStay;

    public float fCoinVelocity;
    /// <summary>
    /// Seconds added over every slow frame and never reset, so separate slow spells count together
    /// toward the 1-second limit.
    /// </summary>
    float fTimeToDie;

    public bool isDrop;
    public HandMoving sHandMoving;
    public Transform goHand;
    /// <summary>
    /// Drop stage: 0 while held, set to 1 on release and bumped to 2 in the same Update, so physics
    /// switches on only once; any value above 0 enables the in-flight logic here and in Magnet.
    /// </summary>
    public float fCallOnce;

    //Score
    public static int iScore;
    /// <summary>
    /// Static, so one flag is shared by every coin: any coin's CoinScore hit sets it, and the next
    /// coin to run Update clears it.
    /// </summary>
    public static bool isScore;
    public float fScoreOnce;

    // Monitor Coin Stay
    public AddCoinList sAddCoinList;
    public float fTimeToStay;
    public static bool isCoinIn;

    // Trail
    public TrailRenderer trTrailRenderer;

    // Audio Clip
    int iSFXCoinDropIn;
    public AudioClip aSFXCoinDropIn;

    int iSFXCoinHit;
    public AudioClip[] aSFXCoinHit;

    //Magnet
    public Transform tMagnet;
    public float fSpeed;
    public bool isStopMagnet;
    public bool isColorChange;
    void Awake()
    {
       
    }

    // Use this for initialization
    void Start()
    {
        goHand = GameObject.FindGameObjectWithTag("HandMoving").transform;
        sHandMoving = goHand.GetComponent<HandMoving>();
        sAddCoinList = GameObject.FindGameObjectWithTag("GameManager").GetComponent<AddCoinList>();
        tCoin.parent = goHand;
        // Physics.gravity is scene-wide, so every new coin rewrites the gravity used by all rigid
        // bodies.
        Physics.gravity = new Vector3(0.0f, -fGravity, 0.0f);
        isRotate = false;
        isDrop = false;
        isScore = false;
        iScore = 10;

        iSFXCoinDropIn = 0;
        iSFXCoinHit = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // isDropCoin stays true while the button is held, so the fCallOnce check keeps the detach
        // to one time.
        if (sHandMoving.isDropCoin)
        {
            if (fCallOnce == 0)
            {
                fCallOnce = 1;
                tCoin.parent = null;
            }
        }

        if (fCallOnce == 1)
        {
            tCoin.GetComponent<Rigidbody>().useGravity = true;
            tCoin.GetComponent<Rigidbody>().isKinematic = false;
            tCoin.GetComponent<MeshCollider>().enabled = true;
            trTrailRenderer.enabled = true;
            isRotate = true;
            fCallOnce++;
        }

        if (fCallOnce > 0)
        {
            if (isRotateVoid == false)
            {
                if (isRotate)
                {
                    tCoin.Rotate(0.0f, 0.0f, -fRotateSpeed * Time.deltaTime);
                }
                else
                {
                    // After a CoinStraight trigger stops the spin, the coin eases toward y = -90
                    // for a little over one second, each angle the short way round. After that,
                    // rotation handling stops for good.
                    Vector3 v = new Vector3(0.0f, -90.0f, 0.0f);
                    Vector3 e = tCoin.eulerAngles;
                    tCoin.eulerAngles = new Vector3(Mathf.LerpAngle(e.x, v.x, fRotate90 * Time.deltaTime), Mathf.LerpAngle(e.y, v.y, fRotate90 * Time.deltaTime), Mathf.LerpAngle(e.z, v.z, fRotate90 * Time.deltaTime));
                    fTime90 += Time.deltaTime;
                    if (fTime90 > 1)
                    {
                        isRotateVoid = true;
                    }
                }
            }

            if (isStay == false)
            {
                // Speed is sampled every frame, and OnCollisionEnter also reads it, so hit sounds
                // need the coin to have moved.
                fCoinVelocity = tCoin.GetComponent<Rigidbody>().velocity.magnitude;
                if (fCoinVelocity <= 2)
                {
                    fTimeToDie += Time.deltaTime;
                    // Once past the limit, the body is frozen and alpha drops by deltaTime each
                    // frame: from alpha 1 it reaches 0.2 after about 0.8 s, and then the coin is
                    // destroyed.
                    if (fTimeToDie > 1.0f)
                    {
                        tCoin.GetComponent<Rigidbody>().useGravity = false;
                        tCoin.GetComponent<Rigidbody>().isKinematic = true;

                        Color c = tCoin.GetComponent<Renderer>().material.color;
                        c.a -= Time.deltaTime;
                        tCoin.GetComponent<Renderer>().material.color = c;

                        if (tCoin.GetComponent<Renderer>().material.color.a <= 0.2f)
                        {
                            Destroy(tCoin.gameObject);
                            Resources.UnloadUnusedAssets();
                        }


                    }
                }
                else
                {
                    // A fast coin that has lost its spin but not settled turns grey, and
                    // isColorChange then keeps Magnet from pulling it.
                    if (isRotate == false && isStay == false)
                    {
                        tCoin.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
                        isColorChange = true;
                    }
                }
            }
            else
            {
                // After 2 s in the CoinStay zone the coin is locked in place and this component
                // disables itself, ending its Update calls.
                fTimeToStay += Time.deltaTime;
                if (fTimeToStay > 2)
                {
                    trTrailRenderer.enabled = false;
                    tCoin.GetComponent<Rigidbody>().useGravity = false;
                    tCoin.GetComponent<Rigidbody>().isKinematic = true;
                    tCoin.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    tCoin.GetComponent<CoinDrop>().enabled = false;
                    tCoin.gameObject.isStatic = true;
                }
            }

        }

        if (isRotate == false && isStay == true)
        {
            tCoin.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f);
        }

        if(isScore == true)
        {
            isScore = false;

            
        }

        AudioManager();
        Magnet();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CoinStraight")
        {
            isRotate = false;
        }

        if (other.tag == "CoinStay")
        {
            // Each entry into a CoinStay trigger adds this object to the list again.
            sAddCoinList.lCoin.Add(this.gameObject);
            isCoinIn = true;
            isStay = true;
        }

        if (other.tag == "CoinScore")
        {
            // Only a coin that has not settled scores and plays the drop-in sound.
            if(isStay == false)
            { 
                isScore = true;
                iSFXCoinDropIn++;
            }
        }

        if (other.tag == "CoinDestroy")
        {          
            Destroy(tCoin.gameObject);
            Resources.UnloadUnusedAssets();
        }

        if(other.tag == "Magnet")
        {
            isStopMagnet = true;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Hit sounds count only against the two named objects, and only for a coin that has moved
        // and not settled.
        if ((collision.gameObject.name == "Tabung 3d outline" && fCoinVelocity > 0 && isStay == false) || (collision.gameObject.name == "TriggerFloor" && fCoinVelocity > 0 && isStay == false))
        {
            iSFXCoinHit++;
        }
    }

    void AudioManager()
    {
        // A sound plays once when its counter is 1 or more, and the counter then returns to 0.
        if(iSFXCoinDropIn >= 1)
        {
            SoundManager.instance.PlaySound3(aSFXCoinDropIn);
            iSFXCoinDropIn = 0;
        } 

        if(iSFXCoinHit >= 1)
        {
            // The int overload of Random.Range excludes its upper bound, so any clip in the array
            // can be picked.
            SoundManager.instance.PlaySound3(aSFXCoinHit[Random.Range(0, aSFXCoinHit.Length)]);
            iSFXCoinHit = 0;
        }
    }

    void Magnet()
    {
        if(PowerPurchase.isPriceMagnet == true)
        {
            if (GameObject.Find("TabungHolder1/Magnet") != null)
            {
                tMagnet = GameObject.Find("TabungHolder1/Magnet").transform;
            }
            else
            {
                tMagnet = null;
            }


            if (isStopMagnet == false && isStay == false && isColorChange == false)
            {
                if (fCallOnce > 0)
                {
                    if (tMagnet != null)
                    {
                        // Moves by at most fSpeed × deltaTime per frame: with fSpeed 6 at 60 fps,
                        // that is 0.1 units.
                        this.transform.position = Vector3.MoveTowards(this.transform.position, tMagnet.position, fSpeed * Time.deltaTime);
                    }

                }
                // The collider is made solid whenever these conditions hold, even before the coin
                // is released.
                tCoin.gameObject.GetComponent<Collider>().isTrigger = false;
            }
        }
        else
        {

        }
    }
}
