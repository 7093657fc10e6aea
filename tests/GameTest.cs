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
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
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
    /// Plays on the shipped assets with a level layout laid over them, as a level would: a prefab file from
    /// tests/layouts (a mission or pop holding the components under test) laid as the named prefab.
    /// </summary>
    protected void UseLayout(string file, string prefab)
    {
        string data = Path.Combine(SaveDir, "Data");
        string shipped = Path.Combine(AppContext.BaseDirectory, "Assets");
        if (!Directory.Exists(data))
            foreach (string asset in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(data, Path.GetRelativePath(shipped, asset));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(asset, copy);
            }
        File.Copy(Path.Combine(AppContext.BaseDirectory, "layouts", file),
            Path.Combine(data, "StreamingAssets", "AssetBundles", "Android", "prefabs", prefab + ".json"), true);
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
