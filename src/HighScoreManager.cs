/*
 * Keeps a best-first list of at most ten names and scores in PlayerPrefs. SaveHighScore reads the
 * list through GetHighScore, inserts the new entry in order, cuts the list to ten and writes every
 * entry and the count back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the ten best scores in PlayerPrefs ("iHighScoreCount", "sHighScoreName0".., "iHighScore0"..),
/// best first.
/// </summary>
public class HighScoreManager : MonoBehaviour
{
    public static HighScoreManager _instance;

    const int iHighScoreMax = 10;

    void Awake()
    {
        // If two instances wake, the last one keeps the shared reference.
        _instance = this;
    }

    public List<Scores> GetHighScore()
    {
        List<Scores> lScores = new List<Scores>();
        // A missing count key reads as 0, so the list starts empty.
        int iCount = PlayerPrefs.GetInt("iHighScoreCount");
        for (int i = 0; i < iCount; i++)
        {
            Scores sScores = new Scores();
            sScores.name = PlayerPrefs.GetString("sHighScoreName" + i);
            sScores.score = PlayerPrefs.GetInt("iHighScore" + i);
            lScores.Add(sScores);
        }
        return lScores;
    }

    public void SaveHighScore(string name, int score)
    {
        List<Scores> lScores = GetHighScore();
        Scores sScores = new Scores();
        sScores.name = name;
        sScores.score = score;

        // A new entry goes after the stored ones with the same score.
        int iPlace = 0;
        // With stored scores 90, 70 and 70, a new 80 stops at 1, and a new 70 stops at 3 and goes
        // last.
        while (iPlace < lScores.Count && lScores[iPlace].score >= score)
        {
            iPlace++;
        }
        lScores.Insert(iPlace, sScores);
        // At most eleven entries exist here, so at most one is removed; a score below all ten
        // lands at index 10 and is dropped.
        if (lScores.Count > iHighScoreMax)
        {
            lScores.RemoveRange(iHighScoreMax, lScores.Count - iHighScoreMax);
        }

        for (int i = 0; i < lScores.Count; i++)
        {
            PlayerPrefs.SetString("sHighScoreName" + i, lScores[i].name);
            PlayerPrefs.SetInt("iHighScore" + i, lScores[i].score);
        }
        PlayerPrefs.SetInt("iHighScoreCount", lScores.Count);
        PlayerPrefs.Save();
    }
}
