/*
 * Keeps the first instance in a static field, clears Timer.isFromScene in Awake, and after
 * SplashScreen is called loads scene 1 following a one-second coroutine delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SplashScreenManager : MonoBehaviour
{
    public static SplashScreenManager instance = null;

    public RaycastHit hit;

    public GameObject logoCALSARIX;

    public GameObject logoZENDETEC;

    void Awake()
    {

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            
        } 

        Timer.isFromScene = false;
    }

    public IEnumerator WaitBeforeShowingButton()
    {
        yield return new WaitForSeconds(1.0f);
        SceneManager.LoadScene(1);
    }

    public void SplashScreen()
    {
        // The coroutine runs on this component, so deactivating or destroying its GameObject
        // before the second passes stops the load.
        StartCoroutine(WaitBeforeShowingButton());
    }
}
