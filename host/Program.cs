/*
 * Drives the game from text commands. Main calls Start to register the scene builders and load
 * scene 0. It then passes each line of standard input to Run until the input ends or a line reads
 * quit, and finally calls Engine.Quit. Run splits a line into a verb and up to two arguments. It
 * turns them into engine frames, a simulated mouse click on an object found by name, text written
 * into a UI Text, an ad close, or a listing of the active scene. The type command only sets text,
 * so its effect shows once later commands run frames.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The program's start: does the engine's part. It loads scene 0, then plays frames on the
/// commands typed on standard input, one a line, until "quit" or the end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Start must run before the first command, because it registers the scene builders and
        // loads the scene every command acts on.
        Start();
        string sLine;
        // Trim lets a quit line with surrounding spaces end the loop, and a null line means
        // standard input has closed.
        while ((sLine = Console.ReadLine()) != null && sLine.Trim() != "quit")
            Run(sLine, Console.Out);
        Engine.Quit();
    }

    public static void Start()
    {
        Scenes.Register();
        Engine.LoadFirstScene(0);
    }

    /// <summary>
    /// Runs one command: frames N, wait SECONDS, click NAME, type NAME TEXT, closead, show.
    /// </summary>
    public static void Run(string sLine, TextWriter twOut)
    {
        // With a limit of 3, the last part keeps the rest of the line with its spaces, so "type
        // NameText hello world" gives type, NameText and "hello world". Empty parts left by
        // repeated spaces are dropped.
        string[] sWords = sLine.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (sWords.Length == 0)
            return;
        // Only these four verbs read sWords[1], so this check keeps the cases below from indexing
        // past a one-word line; closead and show take no argument.
        if (sWords.Length == 1 && new[] { "frames", "wait", "click", "type" }.Contains(sWords[0]))
        {
            twOut.WriteLine(sWords[0] + " needs an argument");
            return;
        }
        switch (sWords[0])
        {
            case "frames":
                if (int.TryParse(sWords[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int iFrames))
                    Frames(iFrames);
                else
                    twOut.WriteLine("not a number of frames: " + sWords[1]);
                break;
            case "wait":
                // Seconds become frames at 60 a second, rounded: wait 1.5 runs 90 frames and wait
                // 0.01 rounds 0.6 up to 1. A negative count runs no frames, as in frames.
                if (float.TryParse(sWords[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float fSeconds))
                    Frames((int)Math.Round(fSeconds * 60));
                else
                    twOut.WriteLine("not a number of seconds: " + sWords[1]);
                break;
            case "click":
                // Takes everything after "click " rather than sWords[1], so a name with a space,
                // such as "Main Camera", can be clicked.
                GameObject goClick = Named(sLine.Trim().Substring(6).Trim(), twOut);
                if (goClick != null)
                    Click(goClick);
                break;
            case "type":
                // The name is a single word and the text is the rest of the line, or empty when
                // none is given. Of the objects Scenes builds, only NameText carries a UI Text.
                GameObject goType = Named(sWords[1], twOut);
                if (goType != null && goType.GetComponent<Text>() != null)
                    goType.GetComponent<Text>().text = sWords.Length > 2 ? sWords[2] : string.Empty;
                else if (goType != null)
                    twOut.WriteLine("no text on " + sWords[1]);
                break;
            case "closead":
                if (!AdScreen.CloseAd())
                    twOut.WriteLine("no ad to close");
                // One frame runs whether or not an ad was closed, so any reaction to the close
                // plays before the next command.
                Engine.Frame();
                break;
            case "show":
                Show(twOut);
                break;
            default:
                twOut.WriteLine("unknown command: " + sWords[0]);
                break;
        }
    }

    static void Frames(int iCount)
    {
        for (int i = 0; i < iCount; i++)
            Engine.Frame();
    }

    static GameObject Named(string sName, TextWriter twOut)
    {
        // GameObject.Find returns only active objects, so anything inside a hidden panel is
        // reported missing until it is shown.
        GameObject go = GameObject.Find(sName);
        if (go == null)
            twOut.WriteLine("no active object named " + sName);
        return go;
    }

    /// <summary>
    /// Moves the mouse over the object through the scene's camera, presses and releases.
    /// </summary>
    static void Click(GameObject go)
    {
        // First throws when there is no camera; every scene Scenes builds has exactly one. The
        // object's world position is projected through that camera to a screen point.
        Camera cCamera = UnityEngine.Object.FindObjectsOfType<Camera>().First();
        Engine.MoveMouse(cCamera.WorldToScreenPoint(go.transform.position));
        // A frame between each step lets the move, the press and the release each be seen in a
        // separate frame.
        Engine.Frame();
        Engine.Press();
        Engine.Frame();
        Engine.Release();
        Engine.Frame();
    }

    static void Show(TextWriter twOut)
    {
        twOut.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        // Only objects active in the hierarchy are listed, so the children of a hidden panel are
        // skipped even when they are active themselves.
        foreach (GameObject go in Engine.SceneObjects.Where(g => g.activeInHierarchy))
        {
            tk2dTextMesh tk2dText = go.GetComponent<tk2dTextMesh>();
            if (tk2dText != null)
                twOut.WriteLine("text " + go.name + ": " + tk2dText.text.Replace("\n", "\\n"));
            Text tText = go.GetComponent<Text>();
            if (tText != null)
                twOut.WriteLine("text " + go.name + ": " + tText.text);
            tk2dSprite tk2dSprite = go.GetComponent<tk2dSprite>();
            MeshRenderer mrSprite = go.GetComponent<MeshRenderer>();
            // An object without a MeshRenderer counts as shown; a sprite whose renderer is
            // disabled is left out.
            if (tk2dSprite != null && (mrSprite == null || mrSprite.enabled))
                twOut.WriteLine("sprite " + go.name + ": " + tk2dSprite.spriteName);
        }
        foreach (AudioSource asSource in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            if (asSource.clip != null)
                twOut.WriteLine("audio " + asSource.gameObject.name + ": " + asSource.clip.name + (asSource.loop ? " (music)" : string.Empty));
        foreach (string sAd in AdScreen.OnScreen)
            twOut.WriteLine("ad " + sAd);
    }
}
