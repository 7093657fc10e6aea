/*
 * Solves puzzle pops and panels loaded from test layouts by clicking, dragging and stepping frames
 * or seconds. It then checks saved flags, mission data, gold and visuals, and uses Reopen to show
 * that solved states persist. Some tests listen to Application.logMessageReceived to read values
 * that the puzzles only log. Fire times a shot from the aim positions, while MissAndDie and
 * MeetTheWitch bring a level to the shooting loss or the witch fight. Answer replays a rune key,
 * by default the one stored in m_RuneKey.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class PuzzleTests : LevelTest
{
    [Fact]
    public void PasswordDialAndRockerOpenTheTramcarsAndStayOpen()
    {
        Level("PuzPops.json", 1);
        Click("TramBtn");
        PopM3TramcarLeftScript tram = Get<PopM3TramcarLeftScript>("Tram");
        // Two dial clicks half a second apart open the left tramcar. The flag is saved only after
        // the second click, the pop closes, M3Gun joins the bag and the centre image is
        // transparent.
        Click("Tram/Dial", 0.5f);
        Assert.False(Saved("Pop3M3TramcarLeft"));
        Click("Tram/Dial", 0.5f);
        Assert.True(Saved("Pop3M3TramcarLeft"));
        Assert.False(Active("Tram"));
        Assert.Contains("M3Gun", GameDataManager.m_BagData);
        Assert.Equal(0, tram.mCenterImage.color.a);

        // With UseM3SilverDagger saved, a stick drag of (60, -10) alone saves nothing. Left then
        // lights B0/R and still saves nothing. After another drag, Up saves the right tramcar,
        // closes the rocker, hides the back and shows the centre image.
        GameDataManager.SaveOperationData("UseM3SilverDagger");
        Click("RockerBtn");
        Assert.True(Player.Drag("Rocker/Stick", 60, -10));
        Player.Wait(0.7f);
        Assert.False(Saved("Pop3M3TramcarRight"));
        Click("Rocker/Left", 1.1f);
        Assert.Equal(1, Alpha("Rocker/B0/R"));
        Assert.False(Saved("Pop3M3TramcarRight"));
        Assert.True(Player.Drag("Rocker/Stick", 60, -10));
        Player.Wait(0.7f);
        Click("Rocker/Up", 1.2f);
        Assert.True(Saved("Pop3M3TramcarRight"));
        Assert.False(Active("Rocker"));
        Assert.False(tram.m_BackHidde.gameObject.activeSelf);
        Assert.Equal(1, tram.mCenterImage.color.a, 2);

        // After Reopen the dial rests at 90 degrees, the rocker shows B1/G and Up takes no clicks.
        // The listener then checks that dragging the stick again logs no exception.
        Reopen();
        Click("TramBtn");
        Assert.False(Active("Tram/Shut"));
        Assert.Equal(90, Get<RectTransform>("Tram/Dial").localEulerAngles.z, 1);
        Click("RockerBtn", 1.1f);
        Assert.Equal(1, Alpha("Rocker/B1/G"));
        Assert.False(Player.Click("Rocker/Up"));
        string error = null;
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) error = text; };
        Assert.True(Player.Drag("Rocker/Stick", 60, -10));
        Player.Wait(0.7f);
        Assert.Null(error);
    }

    [Fact]
    public void GemsLitInOrderOpenTheLockAndAWrongOrderResets()
    {
        Level("PuzPops.json", 1);
        Click("GemsBtn");
        // The order 1, 0, 2, 3, 4 fails and clears the lit marks. G0 to G4 in order saves Gem5 and
        // shows the key, which stays after Reopen while the gems can no longer be clicked.
        foreach (int i in new[] { 1, 0, 2, 3, 4 }) Click("Gems/G" + i);
        Assert.False(Saved("Gem5"));
        Assert.False(Active("Gems/G0/L"));
        for (int i = 0; i < 5; i++) Click("Gems/G" + i);
        Assert.True(Saved("Gem5"));
        Assert.True(Active("Gems/Key"));

        Reopen();
        Click("GemsBtn");
        Assert.True(Active("Gems/Key"));
        Assert.False(Get<Button>("Gems/G0").interactable);
    }

    [Fact]
    public void PipesSolvedOrSkippedForGold()
    {
        Level("PuzPops.json", 1);
        Click("SinkBtn");
        // Clicking P0 alone does not solve it. P1 does, closing the pop and switching SinkOn to
        // SinkOff.
        Assert.True(Active("SinkOn"));
        Click("Sink/P0");
        Assert.False(Saved("Sink"));
        Click("Sink/P1");
        Assert.True(Saved("Sink"));
        Assert.False(Active("Sink"));
        Assert.True(Active("SinkOff"));

        // After ClearMissionDatas(1) and Reopen, the pipes are skipped instead. With 3 gold the
        // skip leaves 1, so it costs 2, and the skip button stays gone after a further Reopen.
        GameDataManager.ClearMissionDatas(1);
        Reopen();
        Click("SinkBtn");
        GameDataManager.Gold = 3;
        Click("Btn_Skip");
        Click("Btn_CWYesGold");
        Assert.True(Saved("Sink"));
        Assert.Equal(1, GameDataManager.Gold);
        Assert.False(Active("Btn_Skip"));

        Reopen();
        Click("SinkBtn");
        Assert.True(Active("Sink/Water"));
        Assert.False(Active("Btn_Skip"));
    }

    [Fact]
    public void ControlsTurnedToTheAltarPositionLetTheSwitchShowIt()
    {
        Level("PuzPops.json", 1);
        Click("AltarBtn");
        // Pressing the switch before any control is set shows the 1035 text.
        Click("Altar/Switch");
        Assert.Contains(Text("1035"), Show("TopMask"));
        // Control c needs turns[c] knob clicks: 2, 3 and 1. MixM2Position is saved only once the
        // third control is set, which the c == 2 check confirms. The switch then saves
        // MixM2Position2, shows Pos and hides C0, and after Reopen Pos shows sprite Pos6.
        int[] turns = { 2, 3, 1 };
        for (int c = 0; c < 3; c++)
        {
            Click("Altar/C" + c);
            for (int i = 0; i < turns[c]; i++) Click("Control/Knob");
            Assert.Equal(c == 2, Saved("MixM2Position"));
            Click("Btn_PopClose");
        }
        Click("Altar/Switch", 1.1f);
        Assert.True(Saved("MixM2Position2"));
        Assert.Equal(1, Alpha("Altar/Pos"));
        Assert.Equal(0, Alpha("Altar/C0"));

        Reopen();
        Click("AltarBtn");
        Assert.Contains("Pos [sprite=Pos6 a=1 ray]", Show("Altar"));
    }

    [Fact]
    public void CrowFliesInAndOutLeavingTheKey()
    {
        Level("PuzPops.json", 1);
        // The key appears after 1.5 s, when PopM4GroveStone is stored as 1, and 1.2 s later the
        // crow is out at x 1250. After Reopen the key is visible, clickable and opaque.
        Click("GroveCtl");
        Assert.True(Active("Grove"));
        Assert.False(Active("Grove/Key"));
        Player.Wait(1.5f);
        Assert.Equal(1, GameDataManager.GetMissionData("PopM4GroveStone"));
        Assert.True(Active("Grove/Key"));
        Player.Wait(1.2f);
        Assert.Equal(1250, Get<RectTransform>("Grove/Crow").anchoredPosition.x, 1);

        Reopen();
        Image key = Get<PopM4GroveStone>("GroveCtl").m_KeyImage;
        Player.Wait(1.1f);
        Assert.True(key.gameObject.activeSelf && key.raycastTarget);
        Assert.Equal(1, key.color.a);
    }

    [Fact]
    public void BathtubTapsFillThePoolAndTheSameTapDrainsIt()
    {
        Level("PuzPanels.json", 1);
        Click("BathBtn");
        // A tap fills its own water image and raises the pool: T0 brings it to about 0.377, then
        // T1 to about 0.539. Clicking T1 again drains the pool to 0 and disables the Scene image.
        Click("Bath/T0", 1.6f);
        Assert.Equal(1, Get<Image>("Bath/W0").fillAmount, 2);
        Assert.Equal(0.377f, Get<Image>("Bath/Pool").fillAmount, 2);
        Click("Bath/T1", 1.6f);
        Assert.Equal(0.539f, Get<Image>("Bath/Pool").fillAmount, 2);
        Click("Bath/T1", 1.1f);
        Assert.Equal(0, Get<Image>("Bath/Pool").fillAmount, 2);
        Assert.False(Get<Image>("Bath/Scene").enabled);
    }

    [Fact]
    public void PlanksAndBonesOpenTheirBoxesInTheRightOrderOnly()
    {
        Level("PuzPanels.json", 1);
        Click("GloveBtn");
        // Clicking B2 out of turn leaves it in place. B5 down to B0 in that order opens the box,
        // stores Glove as 1 and makes Box clickable.
        Click("Glove/B2");
        Assert.True(Active("Glove/B2"));
        for (int k = 5; k >= 0; k--) Click("Glove/B" + k);
        Assert.Equal(1, GameDataManager.GetMissionData("Glove"));
        Assert.True(Get<Image>("Glove/Box").raycastTarget);
        Click("Btn_PanelClose");

        Click("BoneBtn");
        // Three bone flags are not enough for Check. With the fourth, UseM3HandBoneLeft, the left
        // door slides to x -441, In becomes clickable, Bone is stored as 1 and the door sound
        // plays.
        foreach (string bone in new[] { "UseM3HeadBone", "UseM3HandBone", "UseM3ChestBone" }) GameDataManager.SaveOperationData(bone);
        Click("Bone/Check");
        Assert.False(Active("Bone/Skull"));
        GameDataManager.SaveOperationData("UseM3HandBoneLeft");
        Click("Bone/Check", 1.1f);
        Assert.Equal(-441, Get<RectTransform>("Bone/DoorL").anchoredPosition.x, 1);
        Assert.True(Get<Image>("Bone/In").raycastTarget);
        Assert.Equal(1, GameDataManager.GetMissionData("Bone"));
        Assert.Contains("[audio] oneshot mumendakai", Printed);

        Reopen();
        Click("GloveBtn");
        Assert.False(Active("Glove/B0"));
        Assert.True(Get<Image>("Glove/Box").raycastTarget);
        Click("Btn_PanelClose");
        Click("BoneBtn", 1.1f);
        Assert.Equal(1, Alpha("Bone/Skull"));
    }

    [Fact]
    public void TramcartRollsOnlyOverTheLogAndGoNeedsTheGun()
    {
        Level("PuzPanels.json", 1);
        Click("CartBtn");
        // Before the log is used, clicking the cart stores Cart as 1, hides the animation and
        // opens a chat, and the car stays at x 0. With UseM3RoundLog saved, Reopen rolls the car
        // to (180, -185).
        Click("Cart/Anim");
        Assert.Equal(1, GameDataManager.GetMissionData("Cart"));
        Assert.False(Active("Cart/Anim"));
        Assert.True(Active("Window_Chat/Mask"));
        EndChat();
        Assert.Equal(0, Get<RectTransform>("Cart/Car").anchoredPosition.x);

        GameDataManager.SaveOperationData("UseM3RoundLog");
        Reopen();
        Click("CartBtn", 0.3f);
        Assert.Equal(new Vector2(180, -185), Get<RectTransform>("Cart/Car").anchoredPosition);
        // Go without the gun only opens a chat; once the gun is held, it opens Gun.
        Click("Cart/Go");
        Assert.True(Active("Window_Chat/Mask"));
        EndChat();
        Assert.False(Active("Gun"));
        Give("M3Gun");
        Click("Cart/Go");
        Assert.True(Active("Gun"));
    }

    /// <summary>Fires when the aim is (or is not) on the target.</summary>
    void Fire(bool hit)
    {
        // Waits up to 300 frames for the aim to be where asked, then fires anyway. The offset d is
        // Green y plus 10 minus Red y, and a hit needs d strictly between 5 and 95. For example,
        // Green at 0 with Red at -40 gives 50, on target; Red at 20 gives -10, off.
        for (int i = 0; i < 300; i++)
        {
            float d = Get<RectTransform>("Aim/Green").anchoredPosition.y + 10 - Get<RectTransform>("Aim/Red").anchoredPosition.y;
            if ((d > 5 && d < 95) == hit) break;
            Player.Frame();
        }
        Click("Gun/Fire");
    }

    void MissAndDie()
    {
        // Sets up a lost shot: the gun is held, the log is used and Cart is stored as "1". Go then
        // starts heartbeat music and hides help. A miss shows the die panel after 1.5 s, hides the
        // bag and puts the 304 text on Retry.
        Level("PuzPanels.json", 1);
        Give("M3Gun");
        GameDataManager.SaveOperationData("UseM3RoundLog");
        GameDataManager.SaveMissionData("Cart", "1");
        Reopen();
        Click("CartBtn");
        Click("Cart/Go");
        Assert.Contains("[audio] play heartbeat", Printed);
        Assert.False(Active("Btn_Help"));
        Fire(false);
        Player.Wait(1.5f);
        Assert.True(Active("Die/Retry"));
        Assert.False(Active("Window_Bag"));
        Assert.Equal(Text("304"), Get<Text>("Die/Retry/T").text);
    }

    [Fact]
    public void AMissShowsTheDiePanelAndAfterRetryThreeHitsWin()
    {
        MissAndDie();
        // Retry closes the gun, brings help back and leaves M3Shoot unsaved. Three hits 1.6 s
        // apart then save it, hide the aim and open a chat, and the aim stays hidden after Reopen.
        Click("Die/Retry");
        Assert.False(Active("Gun"));
        Assert.True(Active("Btn_Help"));
        Assert.False(Saved("M3Shoot"));
        Click("Cart/Go");
        for (int shot = 0; shot < 3; shot++)
        {
            Fire(true);
            Player.Wait(1.6f);
        }
        Assert.True(Saved("M3Shoot"));
        Assert.False(Active("Gun/Aim"));
        Assert.True(Active("Window_Chat/Mask"));
        EndChat();

        Reopen();
        Click("CartBtn");
        Click("Cart/Go");
        Assert.False(Active("Gun/Aim"));
    }

    [Fact]
    public void TheDiePanelSkipsTheShootingForGold()
    {
        MissAndDie();
        GameDataManager.Gold = 4;
        // Skipping from the die panel takes all 4 gold, saves M3Shoot, sets Mission3Finish, closes
        // the panel and shows the bag again.
        Click("Die/Pass");
        Click("Btn_CWYesGold");
        Assert.True(Saved("M3Shoot"));
        Assert.Equal(0, GameDataManager.Gold);
        Assert.True(GameDataManager.GetSetttingData("Mission3Finish", false));
        Assert.False(Active("Die"));
        Assert.True(Active("Window_Bag"));
        EndChat();
    }

    /// <summary>
    /// Set by the log handler in MeetTheWitch to the text after the first colon of a line starting
    /// with "====". With no colon, IndexOf gives -1, so the whole line is kept. xUnit makes a new
    /// instance per test, so it starts null.
    /// </summary>
    string m_RuneKey;

    /// <summary>Opens the witch's panel, the four gems set.</summary>
    void MeetTheWitch()
    {
        Level("PuzWitch.json", 1);
        // The handler is added before LastBtn is clicked so that the logged key is caught. Using
        // the gems closes GemPop, makes LastBtn clickable, opens a chat and starts the boss music.
        foreach (string gem in new[] { "UseM4Gem1", "UseM4Gem2", "UseM4Gem3", "UseM4Gem4" }) GameDataManager.SaveOperationData(gem);
        Application.logMessageReceived += (text, stack, type) => { if (text.StartsWith("====")) m_RuneKey = text.Substring(text.IndexOf(':') + 1); };
        Click("LastBtn");
        Assert.False(Active("Btn_Help"));
        Click("Last/GemBtn");
        Click("GemPop/Use");
        Assert.False(Active("GemPop"));
        Assert.True(Get<Image>("LastBtn").raycastTarget);
        EndChat();
        Assert.Contains("[audio] play lastBoos", Printed);
    }

    /// <summary>Taps the rune buttons once shown, in the order given or the runes blinked.</summary>
    void Answer(string key = null)
    {
        // Waits up to 600 frames until M4 is active and nearly opaque. Each digit then picks a
        // button by c - '1', so '1' clicks M0 and '5' clicks M4, with no wait between taps.
        for (int i = 0; i < 600 && !(Active("Last/M4") && Alpha("Last/M4") > 0.99f); i++) Player.Frame();
        foreach (char c in key ?? m_RuneKey) Click("Last/M" + (c - '1'), 0);
    }

    [Fact]
    public void TheWitchFallsAfterFourRoundsAndTheEndingIsTold()
    {
        MeetTheWitch();
        // Four rounds with the logged key store ImageBlinkScript as 1. After the chat the
        // transition shows with the bag hidden, and 0.7 s in, its shown text is a prefix of the
        // first paragraph of chat 5035.
        for (int round = 0; round < 4; round++)
        {
            Answer();
            Player.Wait(1.5f);
        }
        Assert.Equal(1, GameDataManager.GetMissionData("ImageBlinkScript"));
        EndChat();
        Assert.True(Active("GuoDu"));
        Assert.False(Active("Window_Bag"));
        Assert.Contains("[audio] play m4Guodu", Printed);
        Player.Wait(0.7f);
        Assert.StartsWith(Get<Text>("GuoDu/Story/T").text, Text(GameDataManager.m_ChatParagraphDic["5035"][0]));
        // Clicks the story up to 30 times until End shows; after Reopen the fight shows Back.
        for (int i = 0; i < 30 && !Active("End"); i++) Click("GuoDu/Story", 0.5f);
        Assert.True(Active("End"));

        Reopen();
        Click("LastBtn");
        Assert.True(Active("Last/Back"));
    }

    [Fact]
    public void AWrongRuneOrderLosesAndTheWitchCanBeSkippedForGold()
    {
        MeetTheWitch();
        // A wrong order loses: after 4 s Die4 shows, the music changes to m3Misuc and
        // ImageBlinkScript stays 0. Retry closes Last and brings help back.
        Answer("54321");
        Player.Wait(4);
        Assert.True(Active("Die4/Retry"));
        Assert.Contains("[audio] play m3Misuc", Printed);
        Assert.Equal(0, GameDataManager.GetMissionData("ImageBlinkScript"));
        Click("Die4/Retry");
        Assert.False(Active("Last"));
        Assert.True(Active("Btn_Help"));

        Click("LastBtn");
        Click("Last/GemBtn");
        Click("GemPop/Use");
        // After a second loss, passing for gold takes 4 of 5, stores ImageBlinkScript as 1 and
        // leads to the transition.
        Answer("21345");
        Player.Wait(4);
        GameDataManager.Gold = 5;
        Click("Die4/Pass");
        Click("Btn_CWYesGold");
        Assert.Equal(1, GameDataManager.GetMissionData("ImageBlinkScript"));
        Assert.Equal(1, GameDataManager.Gold);
        Assert.False(Active("Die4"));
        EndChat();
        Assert.True(Active("GuoDu"));
    }

    [Fact]
    public void FlagTriggersActOnlyWhenAllTheirFlagsAreSaved()
    {
        Level("PuzTriggers.json", 1);
        Give("M3Brush");
        Give("M3Crowbar");
        // With only the first flag set, each trigger lacks one flag, so the clicks change nothing:
        // the rope shows, Back stays and the crowbar remains.
        foreach (string flag in new[] { "UseM4EayRight", "Pop3M3TramcarRight", "UseM3BrushImage", "UseM3BrushImage2", "UseM3Crowbar" })
            GameDataManager.SaveOperationData(flag);
        foreach (string t in new[] { "Eay", "Dagger", "Brush", "Crowbar" }) Click(t, 0.3f);
        Assert.Equal(1, Alpha("Eay/Rope"));
        Assert.True(Active("Dagger/Back"));
        Assert.Contains("M3Crowbar", GameDataManager.m_BagData);

        // With the second set, every trigger acts: the rope fades, Knife shows, Back hides, Center
        // switches to a c2 sprite, and the brush and crowbar leave the bag.
        foreach (string flag in new[] { "UseM4EayLeft", "Pop3M3TramcarLeft", "UseM3BrushImage3", "UseM3Crowbar2" })
            GameDataManager.SaveOperationData(flag);
        foreach (string t in new[] { "Eay", "Dagger", "Brush", "Crowbar" }) Click(t, 0.3f);
        Player.Wait(1);
        Assert.Equal(0, Alpha("Eay/Rope"));
        Assert.Contains("Knife [sprite=none a=1 ray]", Show("Eay"));
        Assert.False(Active("Dagger/Back"));
        Assert.Contains("Center [sprite=c2", Show("Dagger"));
        Assert.DoesNotContain("M3Brush", GameDataManager.m_BagData);
        Assert.DoesNotContain("M3Crowbar", GameDataManager.m_BagData);
    }

    [Fact]
    public void TapTriggersShowTipsSaveTheirValuesAndAim()
    {
        Level("PuzTriggers.json", 1);
        string[] messages = { "1035", "1050", "2049" };
        string[] taps = { "Float", "TopBtn", "TopTip" };
        // Float, TopBtn and TopTip each show their own text, keyed 1035, 1050 and 2049.
        for (int i = 0; i < 3; i++)
        {
            Click(taps[i]);
            Assert.Contains(Text(messages[i]), Show("TopMask"));
        }
        // The test expects TipIndex 7 and Chapter 2 after these clicks, though Chapter1 is clicked
        // last. Talk opens a chat only the first time.
        Click("TipIdx");
        Click("Chapter2");
        Click("Chapter1");
        Assert.Equal(7, GameDataManager.GetMissionData("TipIndex"));
        Assert.Equal(2, GameDataManager.GetMissionData("Chapter"));
        Click("Talk");
        Assert.True(Active("Window_Chat/Mask"));
        EndChat();
        Click("Talk");
        Assert.False(Active("Window_Chat/Mask"));

        // Fat and Recipe switch their images: On shows, Off hides and Y shows.
        Click("Fat", 1.1f);
        Click("Recipe", 1.1f);
        Assert.Equal(1, Alpha("Fat/On"));
        Assert.Equal(0, Alpha("Fat/Off"));
        Assert.Equal(1, Alpha("Recipe/Y"));

        string shot = null;
        // The shot result is only logged, so a listener keeps the last message with that prefix.
        // The default aim logs one result, and moving Green to y 60 logs the other.
        Application.logMessageReceived += (text, stack, type) => { if (text.StartsWith("射击")) shot = text; };
        Click("Shut");
        Assert.Equal("射击成功", shot);
        Get<RectTransform>("Shut/Green").anchoredPosition = new Vector2(0, 60);
        Click("Shut");
        Assert.Equal("射击失败", shot);
    }
}
