/*
 * Shows the high-score table and, after a game, asks for a name to go with the final score. Start
 * reads the score from PlayerPrefs; if Timer.isFromScene is set it shows the name box and disables
 * the back button, otherwise it loads the list from HighScoreManager and prints it. A click on the
 * ButtonReset collider takes the typed name, saves it with the score when coming from the game,
 * prints the updated table and restores the back button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

/// <summary>
/// One table row, a player name with its score, as HighScoreManager returns them.
/// </summary>
public class Scores
{
    public int score;
    public string name;

    public Scores()
    {
    }
}

public class MenuController : MonoBehaviour
{
    
    List<Scores> highscore;
    private string playerName = string.Empty;
    public tk2dTextMesh name;
    public tk2dTextMesh score;
    public tk2dTextMesh rowScore;
    public GameObject goName;
    public GameObject goBoxName;
    public GameObject goGetText;
    public Collider goBackButton;
    int iFinalScore;

    //RayCast
    public Camera cMainCamera;
    RaycastHit rHit;
    Ray rRay;

    // Use this for initialization
    void Start()
    {
        highscore = new List<Scores>();
        // GetInt returns 0 when the key has never been saved.
        iFinalScore = PlayerPrefs.GetInt("iFinalScore");
        playerName = string.Empty;       

        if (Timer.isFromScene == true)
        {
            goName.SetActive(true);
            goBoxName.SetActive(true);
            goBackButton.enabled = false;
        }
        else
        {
            highscore = HighScoreManager._instance.GetHighScore();
            JustHighScore();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        rRay = cMainCamera.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(rRay, out rHit, Mathf.Infinity))
            {
                if (rHit.collider.tag == "ButtonReset")
                {
                    // With an empty field, focus moves to the name box and playerName keeps its
                    // earlier value, which is empty at first; the save below still runs.
                    if (goGetText.GetComponent<Text>().text.Equals(string.Empty))
                    {
                        EventSystem.current.SetSelectedGameObject(goBoxName);
                    }
                    else
                    {
                        playerName = goGetText.GetComponent<Text>().text;
                    }

                    if (Timer.isFromScene == true)
                    {
                        HighScoreManager._instance.SaveHighScore(playerName, iFinalScore);
                        highscore = HighScoreManager._instance.GetHighScore();
                        ShowHighScore();
                    }

                    goName.SetActive(false);
                    goBoxName.SetActive(false);
                    goBackButton.enabled = true;
                }
            }
        }
    }

    void JustHighScore()
    {
        int i = 1;
        foreach (Scores item in highscore)
        {
            // Rows are appended to any text already in the meshes and numbered from 1; each column
            // gets the same two line breaks per row, so the three columns stay aligned.
            rowScore.text += i + ".\n\n";
            name.text += item.name + "\n\n";            
            score.text += item.score + "\n\n";
            i++;
        }
    }

    void ShowHighScore()
    {
        int i = 1;
        foreach (Scores item in highscore)
        {
            rowScore.text += i + ".\n\n";
            name.text += item.name + "\n\n";
            score.text += item.score + "\n\n";
            i++;
        }
    }
}
