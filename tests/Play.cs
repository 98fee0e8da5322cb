using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game from the start's main menu with its own commands and scenes.</summary>
public abstract class Play
{
    protected Play()
    {
        Random.InitState(7);
        Program.Open();
    }

    /// <summary>Runs the commands in turn and gives the last screen line.</summary>
    protected static string Run(params string[] commands) => commands.Select(Program.Run).ToArray().Last();

    /// <summary>Runs the commands and gives what the game logged meanwhile.</summary>
    protected static string Log(params string[] commands)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { Run(commands); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    protected static T Find<T>() where T : Component => Object.FindObjectsOfType<T>()[0];
    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static GameObject Chaser => Find<WaveManager>().waves[0].enemyPrefabs[0];
    protected static GameObject Boss => Find<WaveManager>().waves[2].bossPrefab;

    protected static GameObject Spawn(GameObject prefab, float x, float y) =>
        Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);

    protected static void KillAll()
    {
        foreach (EnemyHealth enemy in Object.FindObjectsOfType<EnemyHealth>())
            enemy.TakeDamage(1000f);
    }
}
