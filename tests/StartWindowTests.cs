/*
 * Drives the start window and its panels with simulated clicks on a booted game, then checks the
 * drawn UI text, the objects found in the scene, and the save files that GameDataManager writes
 * under SaveDir. Each test calls Boot first. Flags are set with Set before the click that reads
 * them, because the start button loads the preface, a mission or the mission panel depending on
 * what is saved when it is clicked. Saved reads a save file straight from disk, so tests check
 * what was written rather than what is held in memory. BootInMission2 calls UseLayout before Boot
 * so two tests begin in the second mission.
 */
using System.IO;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class StartWindowTests : GameTest
{
    /// <summary>
    /// Returns null when the file is absent, so Assert.Null on it shows that a save was deleted,
    /// not just emptied.
    /// </summary>
    string Saved(string file) { string path = Path.Combine(SaveDir, file); return File.Exists(path) ? File.ReadAllText(path) : null; }

    /// <summary>
    /// Each key is saved with the value "1", the form the flag checks below expect; nothing here
    /// clears a key.
    /// </summary>
    void Set(params string[] keys) { foreach (string key in keys) GameDataManager.SaveSetting(key, "1"); }

    [Fact]
    public void FirstStartTypesPrefaceThenCentredChat5001ThenMissionZero()
    {
        Boot();
        Click("Btn_OpenMissionPanel", 0.5f);
        // After one second the preface is still typing, so its text must differ from the full text
        // for key "3094".
        Click("Preface", 1);
        Assert.NotEqual(LanguageManager.Instance.GetText("3094"), Player.Find("Preface/Text").GetComponent<UnityEngine.UI.Text>().text);
        // A click while the text is typing completes it at once instead of moving on, which is why
        // the chat is still absent afterwards.
        Click("Preface");
        Assert.Contains("Text \"On a stormy night", Show("Preface"));
        Assert.Null(Player.Find("Window_Chat(Clone)"));
        Click("Preface");
        // The second click opens the chat with its content centred (x equals 0) and has already
        // saved PrefaceOver.
        Assert.Equal(0, Player.Find("Window_Chat(Clone)/ContentBg").transform.localPosition.x);
        Assert.True(GameDataManager.GetSetttingData("PrefaceOver", false));
        // Clicks the chat mask at most ten times and stops once Mission1 appears, so the loop ends
        // even if the chat never finishes.
        for (int i = 0; i < 10 && Player.Find("Mission1(Clone)") == null; i++)
            Click("Window_Chat(Clone)/Mask", 0.2f);
        Assert.Null(Player.Find("Window_Start(Clone)"));
        Assert.Contains("MissionName \"Prologue: The Cottage\"", Show("Window_Common"));
        Player.Wait(0.5f);
        Assert.Contains("Name \"Crow\"", Show("Window_Chat"));
    }

    [Fact]
    public void StartButtonContinuesFromTheSave()
    {
        Boot();
        Set("PrefaceOver");
        Click("Btn_OpenMissionPanel");
        Assert.NotNull(Player.Find("Mission1(Clone)"));
        // BackToStart between steps returns to the start window, so the next open click reads the
        // newly saved flags.
        GameManager.Instance.BackToStart();
        Set("Mission1Finish");
        Click("Btn_OpenMissionPanel");
        Assert.NotNull(Player.Find("Mission2(Clone)"));
        GameManager.Instance.BackToStart();
        Set("Mission2Finish");
        Click("Btn_OpenMissionPanel");
        // With both Finish flags saved, the open button shows the mission panel instead of loading
        // the next mission.
        Assert.NotNull(Player.Find("MissionSelect"));
        Assert.Null(Player.Find("Mission3(Clone)"));
    }

    [Fact]
    public void MissionSelectArrowsShowLocksAndStartOnlyUnlockedOrFirst()
    {
        Boot();
        Set("Mission2Finish", "Mission2");
        Click("Btn_OpenMissionPanel");
        Click("Btn_MissionNext");
        // The arrows step through the entries; the second entry shows its picture with no lock
        // because Mission2 is saved.
        Assert.Contains("Btn_MissionClick [sprite=MissionPic2", Show("MissionSelect"));
        Assert.DoesNotContain("Lock", Show("MissionSelect"));
        Click("Btn_MissionNext");
        Assert.Contains("Level [sprite=LevelName3", Show("MissionSelect"));
        // Clicking a locked entry only shows its lock sprite, and the start window stays open.
        Click("Btn_MissionClick", 0.5f);
        Assert.Contains("Lock [sprite=MissionLock3", Show("MissionSelect"));
        Assert.NotNull(Player.Find("Window_Start(Clone)"));
        // Next from the third entry wraps back to the first.
        Click("Btn_MissionNext");
        Assert.Contains("MissionPic1", Show("MissionSelect"));
        Assert.DoesNotContain("Lock", Show("MissionSelect"));
        Click("Btn_MissionPrev");
        Click("Btn_CloseMissionPanel");
        Assert.Null(Player.Find("MissionSelect"));
        Click("Btn_OpenMissionPanel");
        // The same Prev-and-click steps load Mission3 here but Mission2 after BackToStart, so the
        // selected entry is not fixed between openings.
        Click("Btn_MissionPrev");
        Click("Btn_MissionClick");
        Assert.NotNull(Player.Find("Mission3(Clone)"));
        GameManager.Instance.BackToStart();
        Click("Btn_OpenMissionPanel");
        Click("Btn_MissionPrev");
        Click("Btn_MissionClick");
        Assert.NotNull(Player.Find("Mission2(Clone)"));
    }

    [Fact]
    public void DeleteMissionSaveAsksFirstAndOnlyYesClears()
    {
        Boot();
        Set("Mission2Finish", "Mission1");
        // LastMission is reset so the delete below can be seen setting it to -1.
        GameDataManager.LastMission = 0;
        GameManager.Instance.StartMission(1);
        // Writes "door" into the running mission's operation data, which creates the Mission1 save
        // file checked below.
        GameDataManager.SaveOperationData("door");
        GameManager.Instance.BackToStart();
        Click("Btn_OpenMissionPanel");
        Click("Btn_DeleteMissionInfo");
        Assert.Contains("Delete the save of this chapter?", Show("Window_CW"));
        // Cancel leaves the file in place; only Yes deletes it, resets LastMission and starts the
        // mission again without the door state.
        Click("Btn_CWCancel");
        Assert.NotNull(Saved("Mission1"));
        Click("Btn_DeleteMissionInfo");
        Click("Btn_CWYes");
        Assert.Null(Saved("Mission1"));
        Assert.Equal(-1, GameDataManager.LastMission);
        Click("Btn_MissionClick");
        Assert.False(GameDataManager.GetOpreationData("door"));
    }

    [Fact]
    public void DeleteAllDataKeepsOnlyTheSoundSetting()
    {
        Boot();
        GameDataManager.Gold = 5;
        // Sound off is the single setting expected to survive the delete.
        GameDataManager.IsOpenSound = false;
        Set("Mission2Finish");
        GameManager.Instance.StartMission(2);
        GameDataManager.SaveOperationData("door");
        GameDataManager.InitTipData();
        GameDataManager.SaveTipData(GameDataManager.tipData);
        GameManager.Instance.BackToStart();
        Click("Btn_DeleteInfos");
        Assert.Null(Saved("Mission2"));
        Assert.Null(Saved("TipConsume"));
        // After deletion the Setting file holds only IsOpenSound 0 and LastMission -1,
        // tab-separated; carriage returns are stripped so the check works with either line ending.
        Assert.Equal("IsOpenSound\t0\nLastMission\t-1", Saved("Setting").Trim().Replace("\r", ""));
        // PrefaceOver is gone, so opening plays the preface again.
        Click("Btn_OpenMissionPanel", 0.5f);
        Assert.NotNull(Player.Find("Preface"));
    }

    [Fact]
    public void OpenAllLevelsGivesGoldAndUnlocksEveryMission()
    {
        Boot();
        Click("Btn_OpenAllLevel");
        Assert.Equal(1000, GameDataManager.Gold);
        Click("Btn_OpenMissionPanel");
        Click("Btn_MissionPrev");
        Assert.DoesNotContain("Lock", Show("MissionSelect"));
        Click("Btn_MissionClick");
        Assert.NotNull(Player.Find("Mission4(Clone)"));
    }

    [Fact]
    public void DebugConsoleDrawsRecentLogs()
    {
        Boot();
        Debug.Log("console line");
        // Logs are not drawn until the console button is clicked.
        Assert.DoesNotContain("GUI:", Show());
        Click("Btn_OpenConsolo");
        Assert.Contains("GUI: Log: console line", Show());
    }

    [Fact]
    public void SettingsRelabelOpenWindowsSaveSoundAndGoHomeFromAMission()
    {
        Boot();
        Click("Btn_SettingClick");
        // Opened from the start window, the settings window hides Btn_Home.
        Assert.DoesNotContain("Btn_Home", Show("Window_Setting"));
        Click("Btn_SoundClick", 0.3f);
        Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);
        Assert.Contains("IsOpenSound\t0", Saved("Setting"));
        Click("Btn_SoundClick");
        Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
        Click("Window_Setting(Clone)/Bg/Btn_Like");
        Click("Window_Setting(Clone)/Bg/Btn_MoreGame");
        // Opened links are recorded in Printed as lines starting with "[url] ".
        Assert.Contains("[url] " + AppConst.LikeUrl, Printed);
        Assert.Contains("[url] " + AppConst.MoreGameUrl, Printed);
        Click("Btn_CloseWindow");
        // The settings window is reopened from inside a mission so the language change can relabel
        // the mission window too.
        GameManager.Instance.StartMission(0);
        Click("Window_Common(Clone)/Btn_BackToStart");
        Click("Btn_LanguageClick");
        Assert.Contains("Title \"Einstellungen\"", Show("Window_Setting"));
        Assert.Contains("MissionName \"Prolog: Die Hütte\"", Show("Window_Common"));
        int[] seen = new int[6];
        // Records Language after each of six more clicks: the values rise to 7 and then wrap to 1.
        for (int i = 0; i < 6; i++) { Click("Btn_LanguageClick"); seen[i] = GameDataManager.Language; }
        Assert.Equal(new[] { 4, 5, 6, 7, 1, 2 }, seen);
        Click("Window_Setting(Clone)/Bg/Horizontal/Btn_Store");
        Assert.NotNull(Player.Find("Window_Store(Clone)"));
        Click("Window_Store(Clone)/Bg/Btn_CloseWindow");
        // Home removes the mission, its common window and the guide, and brings back the start
        // window.
        Click("Btn_Home");
        Assert.NotNull(Player.Find("Window_Start(Clone)"));
        Assert.Null(Player.Find("Mission1(Clone)"));
        Assert.Null(Player.Find("Window_Common(Clone)"));
        Assert.Null(Player.Find("Guide"));
    }

    void BootInMission2()
    {
        // UseLayout is called before Boot so the game is built from that layout.
        UseLayout("StartMission2.json", "Mission2");
        Boot();
        Set("PrefaceOver", "Mission1Finish");
        Click("Btn_OpenMissionPanel");
    }

    [Fact]
    public void GoToMissionSavesTheFinishAndGameCompleteTypesAndGoesHome()
    {
        BootInMission2();
        // One second after the click, the finish flags and LastMission 1 are saved and the next
        // mission is loaded.
        Click("Btn_GoToMission", 1);
        Assert.True(GameDataManager.GetSetttingData("Mission2Finish", false) && GameDataManager.GetSetttingData("Mission2", false));
        Assert.Equal(1, GameDataManager.LastMission);
        Assert.NotNull(Player.Find("Mission3(Clone)"));
        Assert.Contains("MissionName \"Chapter 2", Show("Window_Common"));
        GameManager.Instance.StartMission(1);
        // Btn_End starts the ending text, which is still typing after three seconds and complete
        // after five more.
        Click("Btn_End", 3);
        Assert.Contains("Text \"To be ", Show("GameComplete"));
        Assert.DoesNotContain("continue", Show("GameComplete"));
        Player.Wait(5);
        Assert.Contains("Text \"To be continue\"", Show("GameComplete"));
        Click("GameComplete/Btn_Link");
        Click("GameComplete/Btn_More");
        Assert.Contains("[url] " + AppConst.LikeUrl, Printed);
        Assert.Contains("[url] " + AppConst.MoreGameUrl, Printed);
        Click("GameComplete/Btn_GoHome");
        Assert.NotNull(Player.Find("Window_Start(Clone)"));
        Assert.Null(Player.Find("GameComplete"));
    }

    [Fact]
    public void CongratulationAndAppraiseWindowsEndTheGameAtTheStart()
    {
        BootInMission2();
        // Cancel on the congratulations window goes home without opening a link; Yes opens the
        // like link first.
        Click("Btn_Witch");
        Assert.Contains("Congratulations, you escaped!", Show("Window_CW"));
        Click("Btn_CWCancel");
        Assert.NotNull(Player.Find("Window_Start(Clone)"));
        Assert.DoesNotContain("[url]", Printed);
        GameManager.Instance.StartMission(1);
        Click("Btn_Witch");
        Click("Btn_CWYes");
        Assert.Contains("[url] " + AppConst.LikeUrl, Printed);
        Assert.NotNull(Player.Find("Window_Start(Clone)"));
        GameManager.Instance.StartMission(1);
        // A skip button shown by hand leads to a window whose Cancel keeps the player in the
        // mission.
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(2, () => { });
        Click("Btn_Skip");
        Click("Btn_CWCancel");
        Assert.Null(Player.Find("Window_Start(Clone)"));
        // Closing the rating window returns to the start window and removes the chat.
        WindowManager.Instance.OpenWindow<Window_Aprise>(WindowName.Window_Aprise);
        Assert.Contains("Enjoyed the game?", Show("Window_Aprise"));
        Assert.Contains("Text \"Rate us\"", Show("Window_Aprise"));
        Click("Window_Aprise(Clone)/Bg/Btn_CloseWindow");
        Assert.NotNull(Player.Find("Window_Start(Clone)"));
        Assert.Null(Player.Find("Window_Chat(Clone)"));
    }
}
