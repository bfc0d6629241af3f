using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start, doing the Unity player's part: registers the scenes, loads "Launch", runs SECONDS of
/// simulated time frame by frame, quits as Unity does and prints the top bar.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
        // Nothing in a run may reach an outside host.
        InternetSyn.Hosts = new string[] { "127.0.0.1" };
        Scenes.Register();
        SceneManager.LoadScene("Launch");
        EngineLoop.RunSeconds(seconds);
        ViewManager bar = UnityEngine.Object.FindObjectOfType<ViewManager>();
        string line = bar == null ? "no mine scene" :
            "coins " + bar.gameCoinValue.text + ", diamonds " + bar.gameMoneyValue.text + ", idle " + bar.idleValue.text;
        EngineLoop.Quit();
        Console.WriteLine(line);
    }
}
