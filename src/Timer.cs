/*
 * Runs the round: a four-step countdown after the tutorial, the game clock, the game-over state,
 * and a restart when ScoreFinal grants reward time. It exposes isGameStart, isGameEnd and the
 * static isFromScene, and sets HandMoving's own isGameStart at start and clears it at game over.
 * Sounds are driven by counters that Update bumps and AudioManager plays at set values, so each
 * clip sounds once per step.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    public Transform tNo3;
    public Transform tNo2;
    public Transform tNo1;
    public Transform tStart;
    public float fStartSpeed;
    float fStartTime;
    int    iStartNum;

    public Transform tTimer;
    public Transform tTimerStart;
    public Transform tTimerEnd;

    public bool isGameStart;
    public bool isGameEnd;
    public float fTime;
    public float fTimerMax;
    float fTimerPercent;

    public HandMoving sHandMoving;
    public GameObject goGameOver;
    public Tutorial sTutorial;

    public static bool isFromScene;

    //SFX
    int iSFXTimerDown;
    public AudioClip aSFXTimerDown;
    int iSFXTimerGo;
    public AudioClip aSFXTimer3;
    public AudioClip aSFXTimer2;
    public AudioClip aSFXTimer1;
    public AudioClip aSFXTimerGo;
    
    int iEndGame;
    public AudioClip aEndGame;
    int iStartGame;
    public AudioClip aStartGame;

    public bool isPowerTimerStop;

    public ScoreFinal scScoreFinal;
    public Transform tClock;
    public Vector3 vClockGrow;
    public Vector3 vClockSmall;
    public float fPingPongSpeed;

    public AdMobs scAdMobs;

    void Awake ()
    {
        sHandMoving = GameObject.FindGameObjectWithTag ("HandMoving").GetComponent<HandMoving>();
        sTutorial = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<Tutorial>();
        scScoreFinal = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<ScoreFinal>();
        scAdMobs = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<AdMobs>();
    }

    void Start ()
    {
        Resources.UnloadUnusedAssets();

        //SFX
        iSFXTimerDown = 0;
        iSFXTimerGo = 0;
        isFromScene = false;

        isGameStart = false;
        //timer
        tNo3.GetComponent<Rigidbody> ().useGravity = false;
        tNo3.GetComponent<Rigidbody> ().isKinematic = true;
        tNo2.GetComponent<Rigidbody> ().useGravity = false;
        tNo2.GetComponent<Rigidbody> ().isKinematic = true;
        tNo1.GetComponent<Rigidbody> ().useGravity = false;
        tNo1.GetComponent<Rigidbody> ().isKinematic = true;
        tStart.GetComponent<Rigidbody> ().useGravity = false;
        tStart.GetComponent<Rigidbody> ().isKinematic = true;
        goGameOver.GetComponent<MeshRenderer> ().enabled = false;
        //SFX============
        SoundManager.instance.PlayMusic (aStartGame);
    }

    void Update ()
    {
        if (!isGameEnd) {
            //start game timer to 0
            //============================================
            if(!isGameStart && sTutorial.isTutorialDone){
                // iStartNum starts at 0, which the default branch turns into 1 on the first frame.
                // Each of cases 1 to 4 grows one sign from scale 0 to 1 at fStartSpeed per second
                // (just over 0.5 s at 2), then hands it to physics and steps on; case 5 starts the
                // game.
                switch (iStartNum) {
                case 1:
                    fStartTime += fStartSpeed * Time.deltaTime;
                    tNo3.localScale = new Vector3 (Mathf.Lerp (0, 1, fStartTime), Mathf.Lerp (0, 1, fStartTime), Mathf.Lerp (0, 1, fStartTime));
                    if (fStartTime > 1) {
                        tNo3.GetComponent<Rigidbody> ().useGravity = true;
                        tNo3.GetComponent<Rigidbody> ().isKinematic = false;
                        iStartNum ++;
                        // Each release adds one to iSFXTimerGo, giving 1, 3, 5 and 7, since
                        // AudioManager adds one after playing; those are the values on which it
                        // plays the 3, 2, 1 and go clips.
                        iSFXTimerGo ++;
                        fStartTime = 0;
                    }
                    break;
                case 2:
                    fStartTime += fStartSpeed * Time.deltaTime;
                    tNo2.localScale = new Vector3 (Mathf.Lerp (0, 1, fStartTime), Mathf.Lerp (0, 1, fStartTime), Mathf.Lerp (0, 1, fStartTime));
                    if (fStartTime > 1) {
                        tNo2.GetComponent<Rigidbody> ().useGravity = true;
                        tNo2.GetComponent<Rigidbody> ().isKinematic = false;
                        iStartNum ++;
                        iSFXTimerGo ++;
                        fStartTime = 0;
                    }
                    break;
                case 3:
                    fStartTime += fStartSpeed * Time.deltaTime;
                    tNo1.localScale = new Vector3 (Mathf.Lerp (0, 1, fStartTime), Mathf.Lerp (0, 1, fStartTime), Mathf.Lerp (0, 1, fStartTime));
                    if (fStartTime > 1) {
                        tNo1.GetComponent<Rigidbody> ().useGravity = true;
                        tNo1.GetComponent<Rigidbody> ().isKinematic = false;
                        iStartNum ++;
                        iSFXTimerGo ++;
                        fStartTime = 0;
                    }
                    break;
                case 4:
                    fStartTime += fStartSpeed * Time.deltaTime;
                    tStart.localScale = new Vector3 (Mathf.Lerp (0, 1, fStartTime), Mathf.Lerp (0, 1, fStartTime), Mathf.Lerp (0, 1, fStartTime));
                    if (fStartTime > 1) {
                        tStart.GetComponent<Rigidbody> ().useGravity = true;
                        tStart.GetComponent<Rigidbody> ().isKinematic = false;
                        iStartNum ++;
                        iSFXTimerGo ++;
                        fStartTime = 0;
                    }
                    break;
                case 5:
                    isGameStart = true;
                    sHandMoving.isGameStart = true;
                    iStartNum ++;
                    iSFXTimerGo = 0;
                    fStartTime = 0;
                    break;
                default:
                    iStartNum ++;
                    break;
                }
            }

            if (isGameStart && sTutorial.isTutorialDone) {
                //timer
                if(!isPowerTimerStop){
                    fTime += Time.deltaTime;
                }
                // fTime over fTimerMax slides tTimer from start to end; while isPowerTimerStop is
                // set, fTime and therefore the position stay frozen.
                fTimerPercent = fTime / fTimerMax;
                tTimer.position = Vector3.Lerp (tTimerStart.position, tTimerEnd.position, fTimerPercent);

                if (fTime >= fTimerMax) {
                    iEndGame ++;
                    isGameEnd = true;
                }
                // This counts up every frame in the last ten seconds, but AudioManager plays the
                // warning only on the frame it equals 1.
                if (fTime >= fTimerMax - 10) {
                    iSFXTimerDown ++;
                }  

                //pingpong======
                ClockPingPong ();
            }
        }

        //PLAYERnya MATI========================
        if (isGameEnd) {
            // iEndGame reaches 1 only on the frame the clock runs out, so the end music plays
            // once; iStartGame is zeroed so a later reward restart can play the start music again.
            if (iEndGame == 1) {
                iStartGame = 0;
                SoundManager.instance.PlayMusic (aEndGame);
                iEndGame ++;
            }
            isFromScene = true;
            sHandMoving.isGameStart = false;
            goGameOver.GetComponent<MeshRenderer> ().enabled = true;
            Resources.UnloadUnusedAssets ();
        }

        //Reward time
        if(scScoreFinal.isRewardTime){
            // Reward restart: setting iStartNum back to 0 replays the whole countdown intro
            // through the default branch.
            fTime = 0;
            // Because this block runs after the countdown on every frame while isRewardTime holds,
            // the countdown keeps returning to step 0 until ScoreFinal clears the flag.
            isGameEnd = false;
            isGameStart = false;
            isFromScene = false;
            iStartNum = 0;
            iSFXTimerDown = 0;
            iEndGame = 0;
            tTimer.position = tTimerStart.position;
            goGameOver.GetComponent<MeshRenderer> ().enabled = false;

            // This restores the normal clock pulse speed, which ClockPingPong raises to 7 in the
            // last ten seconds.
            fPingPongSpeed = 2;
            // iStartGame limits the start music to one play per reward restart, and only after the
            // ad has closed.
            if(scAdMobs.isClosed && iStartGame == 0){
                SoundManager.instance.PlayMusic (aStartGame);
                iStartGame ++;
            }
        }

        //SFX
        //============================================
        AudioManager ();
    }

    /// <summary>
    /// Each branch moves its counter past the value it tests, so a clip plays once each time that
    /// value is reached.
    /// </summary>
    void AudioManager ()
    {
        if (iSFXTimerDown == 1) {
            SoundManager.instance.PlaySound3 (aSFXTimerDown);
            iSFXTimerDown ++;
        }
        if (iSFXTimerGo == 1) {
            SoundManager.instance.PlaySound5 (aSFXTimer3);
            iSFXTimerGo ++;
        }
        if (iSFXTimerGo == 3) {
            SoundManager.instance.PlaySound5 (aSFXTimer2);
            iSFXTimerGo ++;
        }
        if (iSFXTimerGo == 5) {
            SoundManager.instance.PlaySound5 (aSFXTimer1);
            iSFXTimerGo ++;
        }
        if (iSFXTimerGo == 7) {
            SoundManager.instance.PlaySound5 (aSFXTimerGo);
            iSFXTimerGo ++;
        }
    }

    void ClockPingPong(){
        if(!isPowerTimerStop){
            if (fTime >= fTimerMax - 10){
                fPingPongSpeed = 7;
            }
            
            // Scale swings between vClockSmall and vClockGrow at fPingPongSpeed; with fTimerMax
            // 60, the speed becomes 7 from 50 s on and stays there until a reward restart sets it
            // back to 2.
            float fScalePingpong = Mathf.PingPong(Time.time*fPingPongSpeed, 1);
            tClock.localScale = Vector3.Lerp(vClockSmall, vClockGrow, fScalePingpong);
        }
    }
}
