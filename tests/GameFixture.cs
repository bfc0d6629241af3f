using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

/// <summary>
/// One game launched through the player's scenes, shared by the tests that need it: the static
/// tables load once per process. Each test sets up the state it needs.
/// </summary>
public class GameFixture
{
    static readonly StringBuilder output = new StringBuilder();

    /// <summary>
    /// Saves go to a fresh folder, and the console is also kept for the tests to read. The game
    /// runs as on a device whose culture writes decimals with a comma.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        InternetSyn.Hosts = new string[] { "127.0.0.1" };
        Console.SetOut(new Tee(Console.Out));
    }

    public GameFixture()
    {
        Scenes.Register();
        SceneManager.LoadScene("Launch");
        Step(3);
        // The launch's time check finds no server at 127.0.0.1; it ends before any test reads the
        // output.
        AwaitTimeCheck(0);
    }

    /// <summary>
    /// Waits until the time check started after the output's position from has ended: on .NET its
    /// thread's last act, Thread.Abort, logs an exception.
    /// </summary>
    public void AwaitTimeCheck(int from)
    {
        for (int i = 0; i < 100 && Output.IndexOf("PlatformNotSupportedException", from) < 0; i++)
        {
            System.Threading.Thread.Sleep(50);
        }
    }

    /// <summary>
    /// Everything the game printed so far.
    /// </summary>
    public string Output
    {
        get { lock (output) return output.ToString(); }
    }

    public void Step(int frames = 1)
    {
        EngineLoop.Step(frames);
    }

    public void Run(float seconds)
    {
        EngineLoop.RunSeconds(seconds);
    }

    public T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    class Tee : TextWriter
    {
        readonly TextWriter inner;

        public Tee(TextWriter inner)
        {
            this.inner = inner;
        }

        public override Encoding Encoding
        {
            get { return inner.Encoding; }
        }

        public override void Write(char value)
        {
            lock (output) output.Append(value);
            inner.Write(value);
        }

        public override void Write(string value)
        {
            lock (output) output.Append(value);
            inner.Write(value);
        }
    }
}
