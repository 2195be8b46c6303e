// Drives the game as the player does, through the scene code of example/: a fresh start with clean
// saves, frames stepped, touches and clicks.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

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
        Game.Start(saves);
        Game.Step(Game.FrameStep);
    }

    /// <summary>Sessions already played, so the tutorial is over unless a test wants it.</summary>
    protected static void Sessions(int count) => SavesManager.Instance.TotalGameSessionsCount = count;

    protected static Game Scene => Game.Current;

    protected static T Field<T>(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null) return (T)field.GetValue(target);
        }
        throw new MissingFieldException(name);
    }

    /// <summary>Touches to start and waits until the board takes off from the first ramp.</summary>
    protected static void StartRun()
    {
        Game.Hold(0.05f);
        WaitFor(SkateMoveState.Ascending);
    }

    protected static void WaitFor(SkateMoveState state)
    {
        for (int frame = 0; frame < 1200 && Scene.Skate.skateMoveState != state; frame++) Game.Step(Game.FrameStep);
    }

    public void Dispose() => File.Delete(saves);
}
