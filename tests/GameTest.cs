using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh engine whose saved data lives in a folder of its own, loads a scene
// as the host builds it, and runs time.
public abstract class GameTest : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        PlayerLoop.Reset();
        Application.persistentDataPath = folder;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Console.SetOut(output);
    }

    // No script may have thrown while the test ran.
    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        Assert.Empty(PlayerLoop.Errors);
    }

    protected static void Load(int scene, float seconds = 0.5f)
    {
        PlayerLoop.LoadScene(scene);
        PlayerLoop.Run(seconds);
    }

    protected static void Run(float seconds) => PlayerLoop.Run(seconds);

    protected static string Do(string command) => Program.Command(command);

    protected static T Find<T>() where T : Object => Object.FindObjectsOfType<T>()[0];

    protected static GameController gc => Find<GameController>();

    protected static StickHero hero => Find<StickHero>();

    protected static GameObject Named(string name) => GameObject.Find(name);

    protected static int Pref(string key) => ObscuredPrefs.GetInt(key);

    // A serialized or private field, as the inspector would show it.
    protected static T Get<T>(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    // A returning player, as the tutorial leaves one, with the coins and levels given.
    protected static void Returning(int coins = 0, int beast = -1, int slash = -1)
    {
        PlayerLoop.LoadScene(0);
        ObscuredPrefs.SetInt("LevelSkillBatTu", 0);
        ObscuredPrefs.SetInt("LevelSkillQuaiThu", beast);
        ObscuredPrefs.SetInt("LevelSkillChemGio", slash);
        ObscuredPrefs.SetInt("TotalCoin", coins);
    }
}
