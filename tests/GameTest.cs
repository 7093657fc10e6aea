// Shared set-up: one engine, so tests run one at a time; each test gets a fresh scene and save folder.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    readonly StringWriter m_Out = new StringWriter();
    readonly TextWriter m_OldOut = Console.Out;

    protected GameTest()
    {
        Player.Reset();
        Player.SetDataPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), SaveDir);
        GameDataManager.ServerBackInfo = GameDataManager.IsShowAd = false;
        GameDataManager.ServerTime = 0;
        // The ad-time request goes to a closed local port unless a test starts the server.
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:9");
        Console.SetOut(m_Out);
        NewProcessObjects();
    }

    /// <summary>GDTAdsMgr makes its object once per process (static constructor); a fresh scene needs it again.</summary>
    static void NewProcessObjects()
    {
        RuntimeHelpers.RunClassConstructor(typeof(GDTAdsMgr).TypeHandle);
        FieldInfo instance = typeof(GDTAdsMgr).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static);
        if ((GDTAdsMgr)instance.GetValue(null) == null)
            instance.SetValue(null, new GameObject("GDTAdsMgr").AddComponent<GDTAdsMgr>());
    }

    /// <summary>Quits and starts the game again on the same saves, as a player relaunching it.</summary>
    protected void Reboot(float seconds = 1)
    {
        Player.Reset();
        NewProcessObjects();
        Boot(seconds);
    }

    /// <summary>Starts the game as the Player does and lets it settle.</summary>
    protected void Boot(float seconds = 1)
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        Player.Wait(seconds);
    }

    /// <summary>
    /// Plays on the shipped assets with level layouts laid over them: prefab files from tests/layouts
    /// (a mission or pop holding the components under test) go into the prefabs bundle, as a level would.
    /// A layout's file name is the prefab it lays: "Shell/Mission2.json" lays prefabs/Mission2.
    /// </summary>
    protected void UseLayouts(params string[] files)
    {
        string data = Path.Combine(SaveDir, "Data");
        string shipped = Path.Combine(AppContext.BaseDirectory, "Assets");
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(data, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        foreach (string file in files)
            File.Copy(Path.Combine(AppContext.BaseDirectory, "layouts", file),
                Path.Combine(data, "StreamingAssets", "AssetBundles", "Android", "prefabs", Path.GetFileName(file)), true);
        Player.SetDataPaths(data, SaveDir);
    }

    protected string Show(string path = null) { return Player.Show(path); }

    protected void Click(string path, float wait = 0.1f)
    {
        Assert.True(Player.Click(path), "not clickable: " + path);
        Player.Wait(wait);
    }

    /// <summary>What the game printed to stdout (audio, links, analytics) since the test began.</summary>
    protected string Printed { get { return m_Out.ToString(); } }

    public void Dispose()
    {
        Player.Reset();
        Console.SetOut(m_OldOut);
        try { Directory.Delete(SaveDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
