using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh: cleared PlayerPrefs in a temporary file, the engine
/// stand-in emptied, and a scene loaded by host/'s builders; it then plays frames and clicks
/// through host/'s commands.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string sPrefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", sPrefs);
        Restart();
        Timer.isFromScene = false;
        MainMenuManager.changeMenu = string.Empty;
    }

    public void Dispose()
    {
        Restart();
        File.Delete(sPrefs);
    }

    /// <summary>Ends the program (PlayerPrefs are written) and starts it again with nothing loaded.</summary>
    protected static void Restart()
    {
        Engine.Quit();
        Engine.Reset();
        AdScreen.Reset();
        Scenes.Register();
    }

    protected static void Load(int iScene)
    {
        Engine.LoadFirstScene(iScene);
    }

    protected static string Run(params string[] sLines)
    {
        StringWriter sw = new StringWriter();
        foreach (string sLine in sLines)
            Program.Run(sLine, sw);
        return sw.ToString();
    }

    protected static void Wait(float fSeconds)
    {
        Run("wait " + fSeconds);
    }

    /// <summary>Touches the active object named sName: the pointer lands and presses in one frame, as on a touch screen.</summary>
    protected static void Tap(string sName)
    {
        Engine.MoveMouse(UnityEngine.Object.FindObjectsOfType<Camera>().First().WorldToScreenPoint(GameObject.Find(sName).transform.position));
        Engine.Press();
        Engine.Frame();
        Engine.Release();
        Engine.Frame();
    }

    protected static T Get<T>(string sName) where T : Component
    {
        return GameObject.Find(sName).GetComponent<T>();
    }

    protected static T Manager<T>() where T : Component
    {
        return GameObject.FindWithTag("GameManager").GetComponent<T>();
    }

    protected static int Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; }
    }

    protected static bool Active(string sName)
    {
        return GameObject.Find(sName) != null;
    }

    /// <summary>Opens the menu as the end-of-game ad leaves it, after a round that scored iFinalScore.</summary>
    protected static void ArriveFromAGame(int iFinalScore)
    {
        PlayerPrefs.SetInt("iFinalScore", iFinalScore);
        Timer.isFromScene = true;
        MainMenuManager.changeMenu = "ScoreMenu";
        Load(1);
        Run("frames 2");
    }

    // ---- the game scene ----

    /// <summary>Loads the game, pages through the tutorial, starts and plays the countdown.</summary>
    protected static void StartRound()
    {
        Load(2);
        Run("click ButtonRight", "click ButtonRight", "click ButtonRight", "click ButtonRight", "click ButtonStart");
        for (int i = 0; i < 600 && !Manager<Timer>().isGameStart; i++)
            Engine.Frame();
        Assert.True(Manager<Timer>().isGameStart);
    }

    /// <summary>Drops the hand's coin when the hand is over the jar (or beside it) and lets it fall.</summary>
    protected static void Drop(bool isIntoJar = true)
    {
        Transform tHand = GameObject.FindWithTag("HandMoving").transform;
        for (int i = 0; i < 600 && (isIntoJar ? Math.Abs(tHand.position.x) > 0.3f : tHand.position.x < 2.5f); i++)
            Engine.Frame();
        Run("click TouchInput");
    }
}
