using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu buttons: Play starts the game, Shop and Scores open their panels, Back returns to the
/// main panel. After a game (changeMenu "ScoreMenu") the menu opens on the score panel.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    public bool isStartGame;
    public static string changeMenu = string.Empty;

    public GameObject goMainMenu;
    public GameObject goShopMenu;
    public GameObject goScoreMenu;

    //RayCast
    public Camera cMainCamera;
    RaycastHit rHit;
    Ray rRay;

    void Start()
    {
        if (changeMenu == "ScoreMenu")
        {
            goMainMenu.SetActive(false);
            goScoreMenu.SetActive(true);
            changeMenu = string.Empty;
        }
    }

    void Update()
    {
        rRay = cMainCamera.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(rRay, out rHit, Mathf.Infinity))
            {
                if (rHit.collider.tag == "ButtonPlay")
                {
                    // BuyTabungManager saves the shop and AdMobs drops the banner while this is set,
                    // so the game scene loads a moment later.
                    isStartGame = true;
                    StartCoroutine(WaitBeforeStartGame());
                }

                if (rHit.collider.tag == "ButtonShop")
                {
                    goMainMenu.SetActive(false);
                    goShopMenu.SetActive(true);
                }

                if (rHit.collider.tag == "ButtonScore")
                {
                    goMainMenu.SetActive(false);
                    goScoreMenu.SetActive(true);
                }

                if (rHit.collider.tag == "ButtonBack")
                {
                    goShopMenu.SetActive(false);
                    goScoreMenu.SetActive(false);
                    goMainMenu.SetActive(true);
                }
            }
        }
    }

    public IEnumerator WaitBeforeStartGame()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(2);
    }
}
