/*
 * Runs a paged tutorial overlay from Update. Each left click is raycast from the main camera, and
 * colliders tagged ButtonRight or ButtonLeft step iTutorialSwitch between pages 0 and 4, resetting
 * the blink timers. The switch then sets that page's sprites, and pages 1 and 2 flash a highlight
 * object on a timer. Showing page 3 sets isTutorialFinish, which unlocks the start button;
 * clicking it moves to state 5, which ends the tutorial, shows the pause button and hides the
 * overlay from then on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Tutorial : MonoBehaviour {

    public Camera cMainCamera;
    RaycastHit rHit;
    Ray rRay;
    public GameObject goTutorial;
    public bool isTutorialDone = false;
    public tk2dSprite tk2dTutorial;
    public tk2dSprite tk2dButtonStart;
    public tk2dSprite tk2dButtonRight;
    public tk2dSprite tk2dButtonLeft;
    public GameObject goBlink,goBlink2;

    /// <summary>
    /// Page index: 0 to 4 are the tutorial screens and 5 is the finished state, reachable only
    /// through the start button.
    /// </summary>
    public int iTutorialSwitch = 0;
    bool isTutorialFinish = false;

    public tk2dSpriteCollectionData[] tk2dCollection;

    /// <summary>
    /// Blink timers in seconds. fBlink times the visible phase and fBlink2 times the hidden phase.
    /// </summary>
    float fBlink = 0, fBlink2 = 0;

    public GameObject goPauseButton;

    // Use this for initialization
	void Start () {
        // The start button begins at half alpha with its collider off, so raycasts cannot hit it
        // until it is unlocked.
        Color m_Color = tk2dButtonStart.color;
        m_Color.a = 0.5f;
        tk2dButtonStart.color = m_Color;
        tk2dButtonStart.GetComponent<Collider>().enabled = false;
        goTutorial.SetActive(true);
        isTutorialDone = false;
        fBlink = 0;
        isTutorialFinish = false;
    }
	
	// Update is called once per frame
	void Update () {

        if(!isTutorialDone)
        {
            rRay = cMainCamera.ScreenPointToRay(Input.mousePosition);

            if (Input.GetMouseButtonDown(0))
            {
                // A click does nothing unless the ray hits some collider.
                if (Physics.Raycast(rRay, out rHit))
                {
                   if (rHit.collider.tag == "ButtonRight")
                    {
                        // Right stops at 4, so state 5 is never reached by paging.
                        if (iTutorialSwitch < 4)
                        {
                            iTutorialSwitch++;
                        }
                        // Zeroing both timers makes the next page's blink start in its visible
                        // phase.
                        fBlink = 0;
                        fBlink2 = 0;
                    }
                   if (rHit.collider.tag == "ButtonLeft")
                    {
                        if (iTutorialSwitch > 0)
                        {
                            iTutorialSwitch--;
                        }
                        fBlink = 0;
                        fBlink2 = 0;
                    }

                   // isTutorialFinish is only set inside the switch below, after click handling,
                   // so the start button is unlocked on a later click that hits any collider. The
                   // flag is never cleared, so paging back keeps the button active.
                   if(isTutorialFinish)
                    {
                        Color m_Color = tk2dButtonStart.color;
                        m_Color.a = 1f;
                        tk2dButtonStart.color = m_Color;
                        tk2dButtonStart.GetComponent<Collider>().enabled = true;

                        if(rHit.collider.tag == "ButtonStart")
                        {
                            iTutorialSwitch = 5;
                        }
                    }
                }
            }

            switch (iTutorialSwitch)
            {
                case 0:
                    {
                        goBlink.SetActive(false);
                        goBlink2.SetActive(false);
                        tk2dTutorial.SetSprite("TutorScreenOne");
                        tk2dButtonRight.SetSprite(tk2dCollection[0], "RightButtonSelect");
                        tk2dButtonLeft.SetSprite(tk2dCollection[1], "LeftButtonSelectGrey");
                    } break;
                case 1:
                    {
                        goBlink.SetActive(false);


                        tk2dTutorial.SetSprite("TutorScreenTwo");
                        tk2dButtonRight.SetSprite(tk2dCollection[0], "RightButtonSelect");
                        tk2dButtonLeft.SetSprite(tk2dCollection[0], "LeftButtonSelect");

                        // Blink cycle: while fBlink is at most 1s, fBlink2 stays 0 and the object
                        // is shown. After that, fBlink2 counts while the object is hidden, and
                        // once it passes 1s fBlink resets to 0. For example, at 1.2s the object is
                        // hidden, and at about 2s it shows again.
                        fBlink += Time.deltaTime;
                        if (fBlink > 1f)
                        {
                            fBlink2 += Time.deltaTime;
                            if(fBlink2 > 1f)
                            {
                                fBlink = 0;
                            }
                            else
                            {
                                goBlink2.SetActive(false);
                            }
                        }
                        else
                        {
                            fBlink2 = 0;
                            goBlink2.SetActive(true);
                        }
                    }
                    break;
                case 2:
                    {
                        goBlink2.SetActive(false);
                        tk2dTutorial.SetSprite("TutorScreenThree");
                        tk2dButtonRight.SetSprite(tk2dCollection[1], "RightButtonSelect");
                        tk2dButtonLeft.SetSprite(tk2dCollection[0], "LeftButtonSelect");

                        // Same timed cycle as page 1, applied to goBlink instead of goBlink2.
                        fBlink += Time.deltaTime;
                        if(fBlink > 1f)
                        {
                            fBlink2 += Time.deltaTime;
                            if(fBlink2 > 1f)
                            {
                                fBlink = 0;
                            }
                            else
                            {
                                goBlink.SetActive(false);
                            }
                        }
                        else
                        {
                            fBlink2 = 0;
                            goBlink.SetActive(true);
                        }
                    } break;
                case 3:
                    {
                        // Reaching this page is what later unlocks the start button.
                        isTutorialFinish = true;
                        goBlink.SetActive(false);
                        goBlink2.SetActive(false);
                        tk2dTutorial.SetSprite("TutorScreenFour");
                        tk2dButtonRight.SetSprite(tk2dCollection[1], "RightButtonSelect");
                        tk2dButtonLeft.SetSprite(tk2dCollection[0], "LeftButtonSelect");
                    } break;
                case 4:
                    {
                        tk2dTutorial.SetSprite("TutorScreenFive");
                        // On the last page the right button sprite switches to its grey variant,
                        // matching the left button on page 0.
                        tk2dButtonRight.SetSprite(tk2dCollection[1], "RightButtonSelectGrey");
                        tk2dButtonLeft.SetSprite(tk2dCollection[0], "LeftButtonSelect");
                    }break;
                case 5:
                    {
                        // From the next frame on, Update takes the else branch below.
                        isTutorialDone = true;
                        goPauseButton.SetActive(true);
                    }
                    break;
                       
            }
        }
        else
        {            
            // This runs on every frame after the tutorial is done.
            goTutorial.SetActive(false);
        }
	}
}
