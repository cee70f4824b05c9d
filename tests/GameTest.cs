/*
 * Base class for tests that share one static engine, prefs store, lives listener and console, so
 * parallel runs are switched off. The constructor resets the first three. The helpers then boot or
 * restart the Host, step frames, send commands, and read objects, text and printed output back.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and empty prefs, and runs frames without pacing.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        GameData.OnLivesUpdate = null;
    }

    protected static void Boot() => Host.Boot(false);

    /// <summary>Starts the program again, keeping the prefs.</summary>
    protected static void Restart()
    {
        Engine.Reset();
        Boot();
    }
    protected static void Run(float seconds) => Host.Run(seconds, false);
    protected static void RunUntil(Func<bool> condition)
    {
        // Stops after 600 frames and then asserts, so a condition that never holds fails the test
        // instead of hanging it.
        for (int i = 0; i < 600 && !condition(); i++)
            Host.Frame(false);
        Assert.True(condition());
    }
    protected static void Do(string commands)
    {
        foreach (string line in commands.Split('\n'))
            Host.Command(line, false);
    }
    protected static GameObject Find(string name) => Host.Find(name);
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static Vector3 Carver() => GameControler.instance.tranCarverContent.GetChild(0).localPosition;

    /// <summary>What the game prints while action runs.</summary>
    protected static string Output(Action action)
    {
        // Console.Out is put back in finally, so an action that throws does not leave later output
        // captured.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
