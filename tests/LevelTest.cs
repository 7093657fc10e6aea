/*
 * Builds the level scenes that the tests play in. Level lays a test layout as the mission prefab,
 * boots the game, starts that mission and clicks through its opening chat. Reopen reboots on the
 * same saves to check what persists. The static helpers find objects by path and read their
 * images, texts and saved data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>A level layout laid as the mission prefab.</summary>
public abstract class LevelTest : GameTest
{
    int m_Mission;

    protected void Level(string layout, int mission)
    {
        // The mission index counts from zero and the prefab name counts from one: mission 1 is
        // laid as "Mission2".
        UseLayout(layout, "Mission" + (mission + 1));
        m_Mission = mission;
        Open();
    }

    protected void Open()
    {
        Boot();
        // This needs Boot to have created the GameManager first; m_Mission must be set before Open
        // runs.
        GameManager.Instance.StartMission(m_Mission);
        EndChat();
    }

    /// <summary>A fresh start on the same saves, back in the level.</summary>
    protected void Reopen()
    {
        Reboot();
        GameManager.Instance.StartMission(m_Mission);
        EndChat();
    }

    protected void EndChat()
    {
        Player.Wait(0.2f);
        // Clicks the chat mask until it is gone, giving up after 80 clicks so that an endless chat
        // cannot hang the test.
        for (int i = 0; i < 80 && Player.Find("Window_Chat/Mask") != null; i++) Click("Window_Chat/Mask");
    }

    protected static void Give(string item) { WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo(item)); }
    protected static T Get<T>(string path) where T : Component { return Player.Find(path).GetComponent<T>(); }
    protected static float Alpha(string path) { return Get<Image>(path).color.a; }
    protected static bool Active(string path) { return Player.Find(path) != null; }
    protected static bool Saved(string key) { return GameDataManager.GetOpreationData(key); }
    protected static string Text(string id) { return LanguageManager.Instance.GetText(id); }
}
