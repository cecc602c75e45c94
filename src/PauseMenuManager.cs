using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pause, resume and home buttons of the game scene, and the button that takes the rewarded ad
/// for another round. "iRewardTime" counts the rounds that went home: 0, 1, 2, then 0 again.
/// </summary>
public class PauseMenuManager : MonoBehaviour
{
    public bool isRewardTime;

    public GameObject goPauseMenu;

    //RayCast
    public Camera cMainCamera;
    RaycastHit rHit;
    Ray rRay;

    void Update()
    {
        rRay = cMainCamera.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(rRay, out rHit, Mathf.Infinity))
            {
                if (rHit.collider.tag == "ButtonPause")
                {
                    Time.timeScale = 0;
                    goPauseMenu.SetActive(true);
                }

                if (rHit.collider.tag == "ButtonResume")
                {
                    Time.timeScale = 1;
                    goPauseMenu.SetActive(false);
                }

                if (rHit.collider.tag == "ButtonHome")
                {
                    Time.timeScale = 1;
                    PlayerPrefs.SetInt("iRewardTime", (PlayerPrefs.GetInt("iRewardTime") + 1) % 3);
                    SceneManager.LoadScene(3);
                }

                if (rHit.collider.tag == "ButtonRewardTime")
                {
                    isRewardTime = true;
                    PlayerPrefs.SetInt("iRewardTime", 0);
                }
            }
        }
    }
}
