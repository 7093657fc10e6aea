using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class MissionShellTests : GameTest
{
    /// <summary>
    /// Player.Find yields null for a missing path, and several asserts rely on that. So calling Get
    /// or TextOf on an absent object throws a NullReferenceException instead of failing an
    /// assertion.
    /// </summary>
    static T Get<T>(string path) where T : Component { return Player.Find(path).GetComponent<T>(); }
    static string TextOf(string path) { return Get<Text>(path).text; }
    /// <summary>
    /// Evaluated on every access, so after Reboot it returns whatever bag window the manager holds
    /// at that moment, not one captured earlier.
    /// </summary>
    static Window_Bag Bag { get { return WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag); } }

    /// <summary>Opens the mission select panel with every level open and starts the selected one.</summary>
    void SelectMission()
    {
        Click("Btn_OpenAllLevel");
        Click("Btn_OpenMissionPanel");
        // The extra 1 lets a second of simulated time pass after the click. Later tests use
        // Click("Door", 1.2f) in place of Click plus Player.Wait(1.2f).
        Click("Btn_MissionClick", 1);
    }

    /// <summary>Plays the second mission as the level layout ShellMission (panel, pop with a lock, items).</summary>
    void StartShell()
    {
        UseLayout("ShellBagPop.json", "ShellBagPop");
        UseLayout("ShellMission.json", "Mission2");
        Boot();
        SelectMission();
    }

    void BackToStart()
    {
        // Leaves the mission through the common window and returns home; tests use it between
        // missions and before re-entering one.
        Click("Window_Common/Btn_BackToStart");
        Click("Btn_Home");
    }

    void ClickThroughChat()
    {
        // Each click on the mask finishes or advances the chat. The cap of 20 clicks turns a chat
        // that never closes into a failed assertion on the next line instead of an endless loop.
        for (int i = 0; i < 20 && Player.Find("Window_Chat") != null; i++) Click("Window_Chat/Mask");
        Assert.Null(Player.Find("Window_Chat"));
    }

    void ClickItem(string name)
    {
        BagItem item;
        // The bool result is asserted with the item name as the message, so a missing item reports
        // which one it was.
        Assert.True(Bag.GetItem(name, out item), name);
        // Bag slots are clones named BagItem(Clone), so the click goes straight to the item's
        // object instead of through a path.
        Assert.True(UnityStandIn.Pointer.Click(item.gameObject));
        Player.Wait(0.1f);
    }

    [Fact]
    public void Mission1PlaysMusicHidesHelpThenChat5002ThenGuideSteps()
    {
        Boot();
        // The preface flag is saved after Boot but before the mission panel opens, so the panel
        // opens with the preface counted as finished.
        GameDataManager.SaveSetting("PrefaceOver", "1");
        Click("Btn_OpenMissionPanel", 0.5f);
        Assert.Contains("[audio] play m1Misuc", Printed);
        // Show returns a text dump of a hierarchy, with one line per object. Its lack of Btn_Help
        // shows the help button is hidden during the first mission's guide.
        Assert.DoesNotContain("Btn_Help", Show("Window_Common"));
        Assert.Equal("Crow", TextOf("NameBg1/Name"));
        // The guide highlight appears only once the opening chat is over and WatchChat5002 is
        // saved.
        Assert.Null(Player.Find("Guide/Highlight"));
        ClickThroughChat();
        Assert.True(GameDataManager.GetOpreationData("WatchChat5002"));

        // The guide walks through steps. The first highlight sits at (128, -127) and is 120 by
        // 120. Clicking it saves m1OpenPop and moves it to (-1.1, -53.7). Clicking again saves
        // m2OpenPop, removes it and opens another chat, after which an 80 by 80 highlight appears.
        RectTransform highlight = Get<RectTransform>("Guide/Highlight");
        Assert.Equal(new Vector2(128, -127), highlight.anchoredPosition);
        Assert.Equal(new Vector2(120, 120), highlight.sizeDelta);
        Click("Guide/Highlight");
        Assert.True(GameDataManager.GetOpreationData("m1OpenPop"));
        Assert.Equal(new Vector2(-1.1f, -53.7f), Get<RectTransform>("Guide/Highlight").anchoredPosition);
        Click("Guide/Highlight");
        Assert.True(GameDataManager.GetOpreationData("m2OpenPop"));
        Assert.Null(Player.Find("Guide/Highlight"));
        Assert.NotNull(Player.Find("Window_Chat"));
        ClickThroughChat();
        Assert.Equal(new Vector2(80, 80), Get<RectTransform>("Guide/Highlight").sizeDelta);

        BackToStart();
        // Once back at the start, the common window's help image is shown, unlike during the
        // guide.
        Assert.True(WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).m_HelpImage.gameObject.activeSelf);
        // With GetM1Key saved, reopening the mission puts the guide at a later step, whose
        // highlight sits at (551, 261.8).
        GameDataManager.SaveOperationData("GetM1Key");
        Click("Btn_OpenMissionPanel", 0.5f);
        Assert.Equal(new Vector2(551f, 261.8f), Get<RectTransform>("Guide/Highlight").anchoredPosition);
    }

    [Fact]
    public void MissionsTwoToFourOpenWithTheirChatMusicAndMission3Flickers()
    {
        Boot();
        SelectMission();
        Assert.Contains("[audio] play m1Misuc", Printed);
        Assert.StartsWith("This", TextOf("Window_Chat/ContentBg/Content/Text"));
        Assert.Contains("Btn_Help", Show("Window_Common"));
        BackToStart();

        // Btn_MissionNext moves the selection on before the mission button is clicked. Each
        // mission is then checked by its music and the opening words of its chat.
        Click("Btn_MissionNext");
        Click("Btn_MissionClick", 1);
        Assert.Contains("[audio] play m2Misuc", Printed);
        Assert.StartsWith("An old", TextOf("Window_Chat/ContentBg/Content/Text"));
        // The reference is taken before leaving, so it can still be read after BackToStart.
        Image light = Get<Image>("Mission3/BGLight");
        // Each sample advances one frame and rounds the red channel to two places, so near-equal
        // floats collapse. Seeing both 1.0 and 0.67 within 270 frames shows the light moves
        // between a full and a dimmed value.
        var seen = Enumerable.Range(0, 270).Select(i => { Player.Frame(); return Math.Round(light.color.r, 2); }).Distinct().ToList();
        Assert.Contains(1.0, seen);
        Assert.Contains(0.67, seen);
        BackToStart();
        // Nine seconds after leaving, red has not changed, so the flicker stops with the mission.
        float r = light.color.r;
        Player.Wait(9);
        Assert.Equal(r, light.color.r);

        Click("Btn_MissionNext");
        Click("Btn_MissionClick", 1);
        Assert.Contains("[audio] play m3Misuc", Printed);
        Assert.StartsWith("So this", TextOf("Window_Chat/ContentBg/Content/Text"));
    }

    [Fact]
    public void DialogueTypesWithNamesFinishesAdvancesAndSavesItAsWatched()
    {
        StartShell();
        bool finished = false;
        Click("Talk");
        // The callback is registered after the chat has already started, and it still fires only
        // when the last paragraph is done.
        Window_Chat.SetFinishCallBack(() => finished = true);
        string text = TextOf("Window_Chat/ContentBg/Content/Text");
        Assert.Equal("Anna", TextOf("NameBg0/Name"));
        // Right after opening, the line is still being typed: it is non-empty but shorter than the
        // full sentence. One click on the mask completes it, and the next click advances.
        Assert.True(text.Length > 0 && text.Length < "This cellar is cold and dark.".Length, text);
        Click("Window_Chat/Mask");
        Assert.Equal("This cellar is cold and dark.", TextOf("Window_Chat/ContentBg/Content/Text"));
        Click("Window_Chat/Mask");
        Assert.Equal("Crow", TextOf("NameBg1/Name"));
        // When the speaker switches, the other name label is emptied, so only one name shows.
        Assert.Equal("", TextOf("NameBg0/Name"));
        Assert.StartsWith("The", TextOf("Window_Chat/ContentBg/Content/Text"));
        Assert.False(finished);
        ClickThroughChat();
        Assert.True(finished);
        Assert.True(GameDataManager.GetOpreationData("WatchChat5004"));
        // A chat saved as watched does not start again from the same trigger.
        Click("Talk");
        Assert.Null(Player.Find("Window_Chat"));

        Sprite bg = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "M3BGLight");
        // Started with a background sprite and false, the chat's mask shows that sprite fully
        // opaque. SetCenter then puts the content at x 0, turns off its Mask component and leaves
        // the image mask transparent.
        Assert.True(Window_Chat.ChargeStartChat("5012", bg, false));
        Player.Wait(0.1f);
        Assert.Contains("Mask [sprite=M3BGLight a=1 ray]", Show("Window_Chat"));
        Window_Chat.SetCenter();
        Assert.Equal(0, Get<RectTransform>("Window_Chat/ContentBg").localPosition.x);
        Assert.False(Get<Mask>("Window_Chat/ContentBg/Content").enabled);
        Assert.Contains("ImageMask [sprite=ChatImageMask a=0]", Show("Window_Chat"));
        ClickThroughChat();
        // The test expects this run not to be saved as watched. That is why
        // ChargeStartChat("5012") returns true again, and this time it uses the default ChatMask
        // at alpha 0.4.
        Assert.False(GameDataManager.GetOpreationData("WatchChat5012"));
        Assert.True(Window_Chat.ChargeStartChat("5012"));
        Assert.Contains("Mask [sprite=ChatMask a=0.4 ray]", Show("Window_Chat"));
    }

    [Fact]
    public void PickedItemsFlyToSlotsSelectShowBigViewsAndCombineAndSplitByRecipes()
    {
        StartShell();
        Click("Pick");
        Assert.Contains("[audio] oneshot pickup", Printed);
        BagItem key;
        Bag.GetItem("M1Key", out key);
        // While the picked key is still flying to its slot, its icon is hidden; after 1.5 s it is
        // shown.
        Assert.False(key.m_Icon.enabled);
        Player.Wait(1.5f);
        Assert.True(key.m_Icon.enabled);
        // Counts the dump lines that name a bag item clone: seven slots, one per entry in
        // m_BagData.
        Assert.Equal(7, Show("Window_Bag").Split('\n').Count(l => l.Contains("BagItem(Clone)")));
        Assert.Equal(ScrollRect.MovementType.Elastic, Get<ScrollRect>("Window_Bag/Scroll").movementType);
        Assert.Equal(new[] { "M1Key", "M1Note", "M3GunPart", "M3Bullet", "M3Skeleton", "M2Chain", "M2Chain2" }, GameDataManager.m_BagData);

        // Clicking an item selects it, shows its description in the top bar and swaps its slot
        // sprite. Clicking the same item again deselects it.
        ClickItem("M1Key");
        Assert.Equal("Rusty key", TextOf("TopMask/Text"));
        Assert.Equal("BagItemSelect", key.m_Trigger.sprite.name);
        ClickItem("M1Key");
        Assert.Equal("BagItemBg", key.m_Trigger.sprite.name);

        ClickItem("M1Note");
        // An item with a big view opens it in CSIcon and shows the bottom banner. Clicking CSBg
        // clears the sprite, hides the view and fades the banner out.
        Assert.Contains("CSIcon [sprite=M1NoteBig a=1 ray]\n", Show("Window_Bag"));
        Assert.Contains("a=1 ray", Show("BottomBanner"));
        Click("CSBg");
        Assert.Contains("CSIcon [sprite=none a=1 ray] (off)", Show("Window_Bag"));
        Assert.Contains("a=0]", Show("BottomBanner"));

        // Selecting the ingredients and clicking the big view runs the recipes. GunPart and Bullet
        // become M3Gun, and Skeleton becomes four bones. The consumed entries leave m_BagData, the
        // rest keep their order, and the results are appended.
        ClickItem("M3GunPart");
        Click("BagItem[4]");
        ClickItem("M3Skeleton");
        Click("CSIcon", 1.5f);
        Assert.Equal(new[] { "M1Key", "M1Note", "M2Chain", "M2Chain2", "M3Gun", "M3HeadBone", "M3ChestBone", "M3HandBone", "M3HandBoneLeft" },
            GameDataManager.m_BagData);
        Assert.False(Bag.hasItemByName("M3Skeleton") || Bag.hasItemByName("M3Bullet"));
        Assert.True(Bag.IsSelect("M3HeadBone"));
    }

    [Fact]
    public void ReopeningAndRestartingKeepTheMissionBagAndChapterSetUp()
    {
        StartShell();
        Assert.Contains("Door [sprite=Door a=1 ray]", Show("Mission2"));
        Click("Pick", 1.5f);
        BackToStart();
        Click("Btn_MissionClick", 1);
        // Re-entering after a pickup shows Pick transparent and without "ray", so it no longer
        // takes clicks, and the picked chain is still in the bag.
        Assert.Contains("Pick [sprite=Pick a=0]", Show("Mission2"));
        Assert.True(Bag.hasItemByName("M2Chain2"));

        // After Reboot the pick stays taken and the door still shows. The chain's icon is visible
        // at once with no fly-in, and the bag still holds seven entries, so the pickup is not
        // repeated.
        Reboot();
        SelectMission();
        Assert.Contains("Pick [sprite=Pick a=0]", Show("Mission2"));
        Assert.Contains("Door [sprite=Door a=1 ray]", Show("Mission2"));
        BagItem chain;
        Assert.True(Bag.GetItem("M2Chain2", out chain));
        Assert.True(chain.m_Icon.enabled);
        Assert.Equal(7, GameDataManager.m_BagData.Count);
    }

    [Fact]
    public void PanelsOpenThroughADarkFadeAndCloseWithADueAd()
    {
        StartShell();
        Click("Window_Common/Btn_PanelClose");
        Click("Door");
        // Opening a panel first puts up the loading image, which catches raycasts so nothing else
        // can be clicked. The panel exists only after the 1.2 s fade, when the image stops
        // catching input.
        Assert.True(Get<Image>("UIRoot/Loading").raycastTarget);
        Assert.Null(Player.Find("Mission2/Panel"));
        Player.Wait(1.2f);
        Assert.NotNull(Player.Find("Mission2/Panel"));
        Assert.False(Get<Image>("UIRoot/Loading").raycastTarget);
        Assert.Contains("[audio] oneshot jiaobu", Printed);
        Click("Window_Common/Btn_PanelClose", 1.2f);
        Assert.Null(Player.Find("Mission2/Panel"));

        Click("Door", 1.2f);
        // Setting interstitialOK marks an ad as due; closing the panel clears the flag again.
        AdManager.Instance.interstitialOK = true;
        Click("Panel/Btn_ClosePanel", 1.2f);
        Assert.Null(Player.Find("Mission2/Panel"));
        Assert.False(AdManager.Instance.interstitialOK);
    }

    [Fact]
    public void PopsOpenWithMaskScaleAndBannerCloseWithADueAdAndABagPopDeletesItsItem()
    {
        StartShell();
        Click("Window_Common/Btn_PopClose");
        // An open pop turns on the 0.6-alpha close mask and the foreground, scales PopScale to
        // one, shows the banner and adds the skip button. Closing reverses each of these and
        // clears a due ad flag.
        Click("Btn_Pop", 0.5f);
        Assert.NotNull(Player.Find("PopPanel/Pop"));
        Assert.Contains("PopCloseMask [sprite=Mask a=0.6 ray]\n", Show("UIRoot"));
        Assert.Contains("PopFg [sprite=PopFg a=1]\n", Show("UIRoot"));
        Assert.Equal(Vector3.one, Get<RectTransform>("UIRoot/PopScale").localScale);
        Assert.Contains("a=1 ray", Show("BottomBanner"));
        Assert.NotNull(Player.Find("Btn_Skip"));
        AdManager.Instance.interstitialOK = true;
        Click("Window_Common/Btn_PopClose");
        Assert.Null(Player.Find("PopPanel/Pop"));
        Assert.Null(Player.Find("Btn_Skip"));
        Assert.Contains("PopCloseMask [sprite=Mask a=0.6 ray] (off)", Show("UIRoot"));
        Assert.Contains("a=0]", Show("BottomBanner"));
        Assert.False(AdManager.Instance.interstitialOK);

        // Adds a BagPop item straight to the bag, and clicking it opens a pop named after the
        // item. Closing by the mask keeps the item. Using Op inside the pop and then closing
        // deletes both the item and the pop.
        Bag.GetItem(new ItemInfo("ShellBagPop", null, ItemType.BagPop), false);
        ClickItem("ShellBagPop");
        Assert.NotNull(Player.Find("PopPanel/ShellBagPop"));
        Click("UIRoot/PopCloseMask");
        Assert.True(Bag.hasItemByName("ShellBagPop"));
        ClickItem("ShellBagPop");
        Click("ShellBagPop/Op");
        Click("Window_Common/Btn_PopClose");
        Assert.False(Bag.hasItemByName("ShellBagPop"));
        Assert.Null(Player.Find("ShellBagPop"));
    }

    [Fact]
    public void SkipAPuzzleForGoldOrBeToldGoldIsShortAndAFinishedPopShowsItsTip()
    {
        StartShell();
        Click("Btn_Pop");
        // With 2 gold and a skip price of 3, the confirm window shows only the gold button.
        // Pressing it shows the text of key 316 instead of skipping, leaving ShellLock unsaved and
        // gold at 2.
        GameDataManager.Gold = 2;
        Click("Btn_Skip");
        Assert.Equal("Skip this puzzle for 3 gold?", TextOf("Window_CW/Bg/Content"));
        Assert.Equal("3", TextOf("Btn_CWYesGold/Text"));
        Assert.Null(Player.Find("Window_CW/Bg/Btn_CWYes"));
        Click("Btn_CWYesGold");
        Assert.Equal(LanguageManager.Instance.GetText("316"), TextOf("Window_CW/Bg/Content"));
        Assert.False(GameDataManager.GetOpreationData("ShellLock"));
        Assert.Equal(2, GameDataManager.Gold);
        Click("Btn_CWCancel");

        // With 5 gold the skip costs 3, leaving 2. ShellLock is saved, the skip button goes, and
        // T0 stops catching raycasts.
        GameDataManager.Gold = 5;
        Click("Btn_Skip");
        Click("Btn_CWYesGold");
        Assert.True(GameDataManager.GetOpreationData("ShellLock"));
        Assert.Equal(2, GameDataManager.Gold);
        Assert.Null(Player.Find("Btn_Skip"));
        Assert.DoesNotContain("ray", Show("Pop/T0"));

        Click("Window_Common/Btn_PopClose");
        // Once solved, the pop does not open again; its tip text shows in the top bar instead.
        Click("Btn_Pop");
        Assert.Null(Player.Find("PopPanel/Pop"));
        Assert.Equal("The mechanism won't move yet.", TextOf("TopMask/Text"));
    }

    [Fact]
    public void HintsAreBoughtForGoldBrowsedAndFallBackToStoreOrBoughtHints()
    {
        Boot();
        SelectMission();
        // With no gold, the help button shows the text of key 316 and opens no tips window.
        GameDataManager.Gold = 0;
        Click("Btn_Help");
        Assert.Null(Player.Find("Window_Tips"));
        Assert.Equal(LanguageManager.Instance.GetText("316"), TextOf("Window_CW/Bg/Content"));
        Click("Btn_CWCancel");

        GameDataManager.Gold = 3;
        GameDataManager.SaveOperationData("GetM2Key2");
        // With 3 gold the hint costs 2 and the shop button shows 3. Buying leaves 1 gold, closes
        // the tips window and opens the bought-hint viewer at tipM1_2. The purchase is written to
        // the TipConsume file under SaveDir.
        Click("Btn_Help");
        Assert.Equal("Unlock this hint for 2 gold?", TextOf("TipBuy/Count"));
        Assert.Equal("3", TextOf("OnBtnOpenShop/Text"));
        Assert.Null(Player.Find("Btn_AlreadyBuy"));
        Click("OnBtnBuyPuzzles");
        Assert.Equal(1, GameDataManager.Gold);
        Assert.Null(Player.Find("Window_Tips"));
        Assert.Equal("tipM1_2", TextOf("Window_AlreadyBuyTip/Bg/PicName"));
        Assert.NotNull(Player.Find("Btn_AlreadyBuy"));
        Assert.Contains("\"unlock\":true,\"useGold\":2,\"picName\":\"tipM1_2\"", File.ReadAllText(Path.Combine(SaveDir, "TipConsume")));

        // Asking for the next hint with 1 gold left is refused with the 316 text, and confirming
        // leads to the store.
        Click("OnBtnNextTouch");
        Assert.Equal("Unlock this hint for 2 gold?", TextOf("TipBuy/Count"));
        Click("OnBtnBuyPuzzles");
        Assert.Equal(LanguageManager.Instance.GetText("316"), TextOf("Window_CW/Bg/Content"));
        Click("Btn_CWYes");
        Assert.NotNull(Player.Find("Window_Store"));

        // With 5 gold the next hint again costs 2, leaving 3.
        GameDataManager.Gold = 5;
        Click("Btn_Help");
        Click("OnBtnBuyPuzzles");
        Assert.Equal(3, GameDataManager.Gold);
        Click("Window_AlreadyBuyTip/Bg/Btn_CloseWindow");
        // Once hints are bought, Help skips the buy window and opens the viewer at the newest
        // hint, tipM1_3. The previous and next buttons vanish at the first and last bought hint.
        Click("Btn_Help");
        Assert.Null(Player.Find("Window_Tips"));
        Assert.Equal("tipM1_3", TextOf("Window_AlreadyBuyTip/Bg/PicName"));
        Click("OnBtnPreTouch");
        Assert.Equal("tipM1_2", TextOf("Window_AlreadyBuyTip/Bg/PicName"));
        Assert.Null(Player.Find("OnBtnPreTouch"));
        Click("OnBtnNextTouch");
        Assert.Equal("tipM1_3", TextOf("Window_AlreadyBuyTip/Bg/PicName"));
        Assert.Null(Player.Find("OnBtnNextTouch"));
    }
}
