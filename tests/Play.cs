using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the player's own commands on a fresh start and gives back what it printed.
/// </summary>
static class Play
{
    public static string Run(params string[] commands)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        UnityEngine.Random.InitState(1);
        return Go(commands, Player.Start);
    }

    // Goes on in the scene as it stands.
    public static string More(params string[] commands)
    {
        return Go(commands, () => { });
    }

    static string Go(string[] commands, Action start)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            start();
            foreach (string command in commands)
            {
                Player.Command(command);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
