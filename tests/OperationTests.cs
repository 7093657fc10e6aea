/*
 * Plays the operation objects of a test level. Items are given to the bag, selected and clicked
 * onto named objects. The test then checks the bag, each object's saved value and its look, and
 * Reopen shows that the saved state survives. Clicking without the needed item shows the text of
 * key 1050 and leaves the value at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class OperationTests : BagLevelTest
{
    [Fact]
    public void ItemOperationsNeedTheirItemThenTradeAndStayDone()
    {
        Level("OpItems.json", 1);
        foreach (string op in new[] { "Item", "CallBack", "Gem", "Log" })
        {
            Click(op);
            Assert.Equal(Text("1050"), Top);
            Assert.Equal(0, Value(op));
        }
        // Item2 first opens a chat. Only after the chat and three seconds does it answer with the
        // 1050 text, like the others.
        Click("Item2");
        Assert.True(Active("Window_Chat/Mask"));
        EndChat();
        Player.Wait(3);
        Click("Item2");
        Assert.Equal(Text("1050"), Top);
        // Each selected item is used on its object. M1Key, M2Chain, M4Gem1 and M3RoundLog are
        // consumed and M2Key2 and M2Chain2 are given, while M3Gun stays, which gives the expected
        // bag order.
        Give("M1Key", "M2Chain", "M3Gun", "M4Gem1", "M3RoundLog");
        Select("M1Key");
        Click("Item", 1.2f);
        Select("M2Chain");
        Click("Item2");
        Select("M3Gun");
        Click("CallBack");
        Select("M4Gem1");
        Click("Gem");
        Select("M3RoundLog");
        Click("Log");
        Assert.Equal(new[] { "M3Gun", "M2Key2", "M2Chain2" }, GameDataManager.m_BagData);
        Assert.Contains("oneshot guancai", Printed);
        foreach (string op in new[] { "Item", "Item2", "CallBack", "Gem", "Log" })
            Assert.Equal(1, Value(op));
        // CallBack and Gem leave their effects on: the glow is active and GemBtn can be clicked.
        Assert.True(Active("CallBack/Glow") && Get<Button>("GemBtn").interactable);
        // With Panel3Tramcar also saved, Reopen shows Item hidden and keeps the glow and button.
        // Cart becomes clickable and Log does not.
        GameDataManager.SaveOperationData("Panel3Tramcar");
        Reopen();
        Assert.Contains("Item [sprite=none a=0]", Show("Mission2"));
        Assert.True(Active("CallBack/Glow") && Active("GemBtn"));
        Assert.True(Get<Image>("Cart").raycastTarget && !Get<Image>("Log").raycastTarget);
    }

    [Fact]
    public void GetSetTradesBothWaysAndChainsNeedTheRightChain()
    {
        Level("OpItems.json", 1);
        Give("M3Crowbar", "M2Chain", "M2Chain3");
        // GetSet swaps the selected crowbar for the brush, and the next click swaps back, so its
        // value toggles between 1 and 0.
        Select("M3Crowbar");
        Click("GetSet");
        Assert.True(Has("M3Brush") && !Has("M3Crowbar") && Value("GetSet") == 1);
        Click("GetSet");
        Assert.True(!Has("M3Brush") && Has("M3Crowbar") && Value("GetSet") == 0);
        // With the first two chain uses saved, M2Chain is refused. Only M2Chain3 is accepted: it
        // is consumed, UseM2Chain3 is saved, Fire shows, Coffin hides and a chat opens.
        GameDataManager.SaveOperationData("UseM2Chain1");
        GameDataManager.SaveOperationData("UseM2Chain2");
        Select("M2Chain");
        Click("Chain");
        Assert.Equal(Text("1050"), Top);
        Assert.False(Active("Fire") || Saved("UseM2Chain3"));
        Select("M2Chain3");
        Click("Chain");
        Assert.True(Active("Fire") && !Active("Coffin") && Saved("UseM2Chain3") && !Has("M2Chain3"));
        Assert.True(Active("Window_Chat/Mask"));
        Reopen();
        Assert.True(Active("Fire") && !Active("Coffin"));
    }

    [Fact]
    public void AnimationPlaysForwardWithItsStepsThenRewindsTheTrade()
    {
        Level("OpAnims.json", 1);
        // Anim trades M1Key for M2Key2 without any selection. After Reopen the lid is restored to
        // its end pose, (0, 100) at 90 degrees with alpha 0, rather than replayed.
        Give("M1Key");
        Click("Anim", 1.5f);
        Assert.True(Has("M2Key2") && !Has("M1Key") && Value("Anim") == 1);
        Assert.Contains("oneshot qiaodiban", Printed);
        Assert.Contains("oneshot jianciru", Printed);
        Reopen();
        RectTransform lid = Get<RectTransform>("Anim/Lid");
        Assert.Equal(new Vector2(0, 100), lid.anchoredPosition);
        Assert.Equal(90, lid.localEulerAngles.z, 1);
        Assert.Equal(0, Alpha("Anim"));
        // A second click rewinds both the animation and the trade. A third click plays it forward
        // again, so splitting Printed finds jianciru twice, once per forward run.
        Click("Anim", 1.5f);
        Assert.True(!Has("M2Key2") && Has("M1Key") && Value("Anim") == 0);
        Assert.Equal(Vector2.zero, lid.anchoredPosition);
        Assert.Equal(0, lid.localEulerAngles.z, 1);
        Assert.Equal(1, Alpha("Anim"));
        Click("Anim", 1.5f);
        Assert.Equal(2, Printed.Split("oneshot jianciru").Length - 1);
    }

    [Fact]
    public void AnimationKinGateOnTheirItemAndRunTheirEnds()
    {
        Level("OpAnims.json", 1);
        Give("M3Crowbar", "M4Gem1");
        // Clicks on Anim2 and Anim3 with nothing selected open a chat and change nothing.
        Click("Anim2");
        Click("Anim3");
        Assert.True(Active("Window_Chat/Mask"));
        Assert.True(Value("Anim2") == 0 && Value("Anim3") == 0);
        EndChat();
        Select("M3Crowbar");
        // With the crowbar selected, Anim2 swaps M4Gem1 for M4Redliquid, turns its glow off and
        // fades to 0.5, and clicking again rewinds it. Two further runs put qiaodiban in Printed
        // twice.
        Click("Anim2", 1);
        Assert.True(!Has("M4Gem1") && Value("Anim2") == 1 && !Active("Anim2/Glow"));
        Assert.Equal(new[] { "M3Crowbar", "M4Redliquid" }, GameDataManager.m_BagData);
        Assert.Equal(0.5f, Alpha("Anim2"), 2);
        Click("Anim2", 1);
        Assert.True(Has("M4Gem1") && !Has("M4Redliquid") && Value("Anim2") == 0 && Alpha("Anim2") == 1);
        Click("Anim2", 1);
        Click("Anim2", 1);
        Assert.Equal(2, Printed.Split("oneshot qiaodiban").Length - 1);
        Click("Anim3", 1);
        Assert.True(Has("M3Brush") && Value("Anim3") == 1);
        Click("Anim3", 1);
        Assert.True(!Has("M3Brush") && Value("Anim3") == 0);

        // Coffin finishes the mission, stored as setting Mission2Finish "1", and End shows after
        // the chat.
        Click("Coffin", 2.5f);
        Assert.Equal("1", GameDataManager.GetSetttingData("Mission2Finish", "0"));
        EndChat();
        Assert.True(Active("End") && Alpha("Coffin/P2") == 0);

        // The floor's crack sprite F0 stays after Reopen.
        Click("Floor", 1.5f);
        Assert.Contains("Crack [sprite=F0 a=1", Show("Floor"));
        Assert.Contains("oneshot qiaodiban", Printed);
        Reopen();
        Assert.Contains("Crack [sprite=F0 a=1", Show("Floor"));
        Assert.Equal(1, Value("Coffin"));
    }

    [Fact]
    public void CandleAndHeadBoneWithFeatherKeepTheirState()
    {
        Level("OpAnims.json", 1);
        Give("M2Position4", "M4HeadBone", "M4Feather");
        // Candle consumes M2Position4 and lights the fire at (0, 60). A second click returns the
        // item and puts the fire out at zero.
        Click("Candle", 2);
        Assert.True(!Has("M2Position4") && Value("Candle") == 1 && Alpha("Candle/Fire") == 1);
        Assert.Equal(new Vector2(0, 60), Get<RectTransform>("Candle/Fire").anchoredPosition);
        Click("Candle", 1);
        Assert.True(Has("M2Position4") && Value("Candle") == 0 && Alpha("Candle/Fire") == 0);
        Assert.Equal(Vector2.zero, Get<RectTransform>("Candle/Fire").anchoredPosition);
        Click("Candle", 1.5f);
        // With the head bone selected, Head shows Bone and the feather stays in the bag. The
        // feather later swaps Bone for Red, and each state survives Reopen.
        Click("Head");
        Select("M4HeadBone");
        Click("Head", 1.2f);
        Assert.True(!Has("M4HeadBone") && Has("M4Feather") && Alpha("Head/Bone") == 1 && Alpha("Head/Red") == 0);
        Reopen();
        Player.Wait(1);
        Assert.True(Alpha("Candle/Fire") == 1 && Alpha("Head/Bone") == 1);
        Select("M4Feather");
        Click("Head", 1.2f);
        Assert.True(!Has("M4Feather") && Alpha("Head/Bone") == 0 && Alpha("Head/Red") == 1);
        Reopen();
        Player.Wait(1);
        Assert.Contains("Red [sprite=none a=1 ray]", Show("Head"));
    }

    [Fact]
    public void EraserCompletesOnlyPastItsRateWithTheBrush()
    {
        Level("OpAnims.json", 1);
        // Eraser without the brush shows the 1050 text. The brush on Drawer leaves Draw at 0, but
        // on Eraser it completes it, gives M3Gun and hides the eraser image, also after Reopen.
        Click("Eraser");
        Assert.Equal(Text("1050"), Top);
        Give("M3Brush");
        Select("M3Brush");
        Click("Drawer");
        Assert.Equal(0, Value("Draw"));
        Click("Eraser");
        Assert.True(Value("Erase") == 1 && Has("M3Gun"));
        Assert.False(Get<Image>("Eraser").enabled);
        Reopen();
        Assert.False(Get<Image>("Eraser").enabled);
        Assert.True(Get<Image>("Drawer").enabled);
    }
}
