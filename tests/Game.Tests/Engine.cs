using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

// The stand-in engine is one static player, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start program does, in a fresh persistent folder, and captures what it prints.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Player.Reset();
        Console.SetOut(log);
    }

    protected string Output { get { return log.ToString(); } }

    private bool started;

    /// <summary>Launches the game as the start program does.</summary>
    protected void Launch()
    {
        Program.Start(persistentDataPath);
        started = true;
    }

    /// <summary>Launches the game unless it runs, and feeds it the typed lines; returns what it printed.</summary>
    protected string Play(params string[] lines)
    {
        if (!started) Launch();
        Program.Run(new StringReader(string.Join("\n", lines)));
        return Output;
    }

    /// <summary>Quits the running game and starts it again on the same saved data.</summary>
    protected void Restart()
    {
        Player.Quit();
        Player.Reset();
        started = false;
        Launch();
    }

    /// <summary>Loads a scene that the build makes, as the start loads scene 0, and runs its first frame.</summary>
    protected static void Load(Action build)
    {
        Player.AddScene("Test", build);
        Player.Start();
        Player.Frame();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Player.Reset();
        if (Directory.Exists(persistentDataPath)) Directory.Delete(persistentDataPath, true);
    }
}
