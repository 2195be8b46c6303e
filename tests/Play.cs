// Drives the game as the player does, through the scene code of example/: a fresh start with clean
// saves, frames stepped, touches and clicks.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    readonly string saves = Path.Combine(Path.GetTempPath(), "skateflip-tests", Guid.NewGuid() + ".txt");

    protected Play()
    {
        Start();
        Sessions(Constants.GameSessionCountConst);
    }

    /// <summary>A new start of the game on the same saves file.</summary>
    protected void Start()
    {
        typeof(TelbetorPromo).GetField("showCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        UnityEngine.Random.InitState(7);
        Game.Start(saves);
        Game.Step(Game.FrameStep);
    }

    /// <summary>Sessions already played, so the tutorial is over unless a test wants it.</summary>
    protected static void Sessions(int count) => SavesManager.Instance.TotalGameSessionsCount = count;

    protected static Game Scene => Game.Current;

    protected static T Field<T>(object target, string name) => (T)Game.FieldOf(target, name).GetValue(target);

    /// <summary>Touches to start and waits until the board takes off from the first ramp.</summary>
    protected static void StartRun()
    {
        Game.Hold(0.05f);
        WaitFor(SkateMoveState.Ascending);
    }

    protected static void WaitFor(SkateMoveState state)
    {
        for (int frame = 0; frame < 1200 && Scene.Skate.skateMoveState != state && !Over; frame++) Game.Step(Game.FrameStep);
    }

    protected static bool Over => Scene.GameOver.gameObject.activeSelf;

    /// <summary>In the air, holds until the board has turned `loops` full turns and then `angle` degrees more, and releases.</summary>
    protected static void Flip(float angle, int loops = 0)
    {
        WaitFor(SkateMoveState.Ascending);
        Game.Touch(true);
        float last = 0;
        for (int frame = 0; frame < 1200; frame++)
        {
            Game.Step(Game.FrameStep);
            float turned = Field<float>(Scene.Skate, "rotateAngleCounter");
            if (turned < last) loops--;
            last = turned;
            if (loops <= 0 && turned >= angle) break;
        }
        Game.Touch(false);
        Game.Step(Game.FrameStep);
    }

    /// <summary>Waits for the next landing: true when the run goes on.</summary>
    protected static bool Land()
    {
        WaitFor(SkateMoveState.Descending);
        WaitFor(SkateMoveState.Ramping);
        Game.Step(0.1f);
        return !Over;
    }

    /// <summary>Starts a run and lets it end at the first landing after a flip with no release.</summary>
    protected static void Crash()
    {
        StartRun();
        Land();
        Game.Step(0.1f);
    }

    /// <summary>What the game printed while doing that.</summary>
    protected static string Said(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter said = new StringWriter();
        Console.SetOut(said);
        try { action(); }
        finally { Console.SetOut(console); }
        return said.ToString();
    }

    /// <summary>Restarts from the game-over screen, as the player does.</summary>
    protected static void Restart()
    {
        Assert.True(Game.Click("OnClickRestart"));
        Game.Step(Game.FrameStep);
    }

    public void Dispose() => File.Delete(saves);
}
