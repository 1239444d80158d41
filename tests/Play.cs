using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a player does, from an empty progress store and a seeded Random,
/// and types the commands of the start.
/// </summary>
public abstract class Play : IDisposable
{
    protected const string RivalHead = "tap 1103 321";
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Console.SetOut(output);
        Game.Boot();
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    /// <summary>Types the commands; returns what the game printed meanwhile, which holds no error.</summary>
    protected string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Game.Command(command);
        }
        string printed = output.ToString().Substring(from);
        Assert.DoesNotContain("error:", printed);
        return printed;
    }

    protected string Printed => output.ToString();

    protected static GameObject Find(string name) => Engine.World().FirstOrDefault(g => g.name == name);

    protected static bool Shown(string name) => Find(name) != null;

    /// <summary>From the shop to a live duel of the level: tutorial tapped through, countdown over.</summary>
    protected void Duel(int level)
    {
        Do("click PlayLevel", "click PlayDuelChange", "click ChangeLevel" + level, "click PlayDuel", "tap 1 1", "tap 1 1", "tap 1 1");
        Live();
    }

    protected void Live()
    {
        while (!GameControll.Instance.gamePlay)
        {
            Do("wait 0.02");
        }
    }

    /// <summary>The side's own bullet prefab, fired from x, y along the angle (0 is up, 90 left).</summary>
    protected static void Fire(bool rival, float x, float y, float angle)
    {
        GameObject prefab = rival ? GameControll.Instance.enemy.GetComponent<Enemy>().bulletPref : GameControll.Instance.player.GetComponent<Player>().bulletPref;
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y), Quaternion.AngleAxis(angle, Vector3.forward));
    }

    protected static int Count(string text, string part) => text.Split(part).Length - 1;
}
