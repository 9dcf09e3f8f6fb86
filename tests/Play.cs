using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the example does, its scenes and its input, from an empty data folder, and
/// keeps what the game printed and the ring of each hit.
/// </summary>
public abstract class Play : IDisposable
{
    // Drags in pixels that land in each ring band at sensitivity 1, and one that misses.
    protected const string Ten = "shoot 0 0", Eight = "shoot 0 25", Six = "shoot 0 45", Four = "shoot 0 65",
        Two = "shoot 0 85", Miss = "shoot 0 200";
    protected readonly string data = Path.Combine(Path.GetTempPath(), "archery-tests", Guid.NewGuid().ToString("N"));
    protected readonly List<int> hits = new List<int>();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Environment.SetEnvironmentVariable("ARCHERY_DATA", data);
        Console.SetOut(output);
        Arrow.OnHit += Record;
        Start();
    }

    void Record(int targetScore, float distance) { hits.Add(targetScore); }

    static void Start()
    {
        ControllerArcade.OpenLevelPanel = 0;
        Commands.Start();
    }

    /// <summary>Quits, and starts again as the next run of the program, maybe on a given gameData.dat.</summary>
    protected void Restart(string gameData = null)
    {
        Application.Quit();
        if (gameData != null)
            File.WriteAllText(GameDataPath, gameData);
        Start();
    }

    protected string GameDataPath { get { return Path.Combine(data, "gameData.dat"); } }
    protected string Output { get { return output.ToString(); } }
    protected int Count(string printed) { return (Output.Length - Output.Replace(printed, "").Length) / printed.Length; }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Run(line);
    }

    /// <summary>Shoots each of the shots and waits until the next arrow can be shot.</summary>
    protected static void Shoot(params string[] shots)
    {
        foreach (string shot in shots)
            Run(shot, "wait 1.5");
    }

    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static string Text(string name) { return Find<Text>(name).text; }
    protected static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }

    /// <summary>Opens a story level from the menu and starts it once its Play button shows.</summary>
    protected static void PlayLevel(int level)
    {
        Run("click MenuController.Select_Level " + level, "wait 3.4", "click ControllerArcade.StartPlay");
    }

    protected static void PlayDistance()
    {
        Run("click MenuController.Distance_Mode_Btn", "wait 5.9", "click ControllerDistance.StartPlay");
    }

    protected static void PlayTime()
    {
        Run("click MenuController.Time_Mode_Btn", "wait 4.4", "click ControllerTimeAttack.StartPlay");
    }

    protected static void Play1V1()
    {
        Run("click MenuController.iVS1Mode", "wait 1.4", "click Controller1V1.StartPlay");
    }

    protected static string GameData(float sound = 1f, int arcade = 0, int time = 0, float distance = 0f)
    {
        return "{\"sensivity\":1,\"music_volume\":1,\"sound_volume\":" + sound + ",\"bs_arcade\":" + arcade
            + ",\"bs_time\":" + time + ",\"bs_distance\":" + distance + "}";
    }

    public void Dispose()
    {
        Application.Quit();
        Arrow.OnHit -= Record;
        Console.SetOut(console);
        Directory.Delete(data, true);
        Assert.True(Host.errors == 0, Output);
    }
}
