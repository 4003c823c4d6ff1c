using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example does, from a clean engine, clean PlayerPrefs and the
/// game's static state reset, and plays commands on it.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        valObj.CurrentLevel = valObj.CurrentWeapon = 1;
        valObj.CurrentScore = valObj.TotalArrowsUsed = 0;
        valObj.CanShoot = valObj.CanCancel = false;
        MenuScenePage.OpenUpgradeForcily = false;
        AudioListener.volume = 1;
        Console.SetOut(Log);
        Scenes.Start();
    }

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands) Scenes.Run(command);
    }

    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>Plays level l from the start of play, with its target page and any reward pop-up closed.</summary>
    protected static void StartLevel(int level)
    {
        PlayerPrefs.SetInt("unlockedLevels", level);
        Play("tap Play", "wait 1.5", "tap Continue", "wait 1", "tap Level" + level, "wait 1", "tap Start");
        if (level >= 3) Play("tap NoThanks");
    }

    protected static void Shoot(float dx = 0, float dy = 0) =>
        Play("press", "drag " + dx + " " + dy, "release", "wait 3.5");
}
