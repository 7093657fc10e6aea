/*
 * Plays the lock puzzles of two layouts and checks each one opens only on the right input and
 * stays open after a restart. BagLevelTest adds the bag helpers. Items are given, selected by
 * clicking their bag entry, and looked up. A lock's state is read back through GameDataManager's
 * operation and mission data, and Top reads the floating tip. Each test solves its locks, calls
 * Reopen, opens every lock again and checks that inputs no longer take raycasts and that positions
 * and sprites were restored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>LevelTest with the bag at hand: items given, selected by a click, looked up.</summary>
public abstract class BagLevelTest : LevelTest
{
    protected Window_Bag Bag { get { return WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag); } }

    protected void Give(params string[] items)
    {
        foreach (string item in items)
            Bag.GetItem(GameDataManager.GetItemInfo(item), false);
    }

    protected void Select(string item)
    {
        BagItem bagItem;
        // Fails with the item name if the bag has no such entry or its entry cannot be clicked.
        Assert.True(Bag.GetItem(item, out bagItem) && Pointer.Click(bagItem.gameObject), "no item " + item);
        Player.Wait(0.1f);
    }

    protected bool Has(string item) { return Bag.hasItemByName(item); }

    protected static int Value(string key) { return GameDataManager.GetMissionData(key); }

    /// <summary>The floating tip text while it shows, else empty.</summary>
    protected static string Top { get { UnityEngine.UI.Text t = Get<UnityEngine.UI.Text>("TopMask/Text"); return t.enabled ? t.text : ""; } }
}

public class LockTests : BagLevelTest
{
    /// <summary>
    /// Each play is a lock name followed by attempts, and each character of an attempt clicks T
    /// plus that character. For { "Sudoku", "011", "01" } it clicks T0, T1, T1 and expects Sudoku
    /// unsaved, then clicks T0, T1 and expects it saved. Only the last attempt may save the lock.
    /// </summary>
    static void Play(string[][] plays)
    {
        foreach (string[] p in plays)
        {
            Assert.True(Player.Click("Open" + p[0]));
            for (int i = 1; i < p.Length; i++)
            {
                foreach (char c in p[i])
                    Assert.True(Player.Click(p[0] + "/T" + c), p[0] + c);
                // Waits 1.2 seconds so the lock can check its input before its saved state is
                // read.
                Player.Wait(1.2f);
                Assert.True(Saved(p[0]) == (i == p.Length - 1), p[0]);
            }
        }
    }

    [Fact]
    public void CodeLocksOpenOnlyOnTheirKeyAndStayOpen()
    {
        Level("LockCodes.json", 1);
        GameDataManager.Gold = 10;
        string[][] plays = { new[] { "Sudoku", "011", "01" }, new[] { "Rotate", "011", "1" }, new[] { "Slider", "0", "0" },
            new[] { "Select", "01", "12" }, new[] { "Bell", "000", "102" }, new[] { "Move", "0", "0" }, new[] { "Sprite", "0", "0" },
            new[] { "Self", "0", "0" }, new[] { "Other", "1", "01" }, new[] { "Text", "00", "0" }, new[] { "Chess", "0", "12" },
            new[] { "Puzzle", "02", "0201" } };
        // One click on Other's T2 before the plays must show the On sprite.
        Click("OpenOther");
        Click("Other/T2");
        Assert.Contains("T2 [sprite=On", Show("Other"));
        Play(plays);
        Reopen();
        foreach (string[] p in plays)
        {
            Click("Open" + p[0]);
            // After Reopen every solved lock must have turned off raycasts on its first input.
            Assert.False(Get<Image>(p[0] + "/T0").raycastTarget, p[0]);
        }
        Assert.Contains("T1 [sprite=S2", Show("Sudoku"));
        Assert.Contains("Digit \"3\"", Show("Text"));
        Assert.Equal(new Vector2(50, 0), Get<RectTransform>("Chess/P2").anchoredPosition);
        Assert.Equal(new Vector2(20, 0), Get<RectTransform>("Move/Bar").anchoredPosition);
        Assert.Equal(60, Get<RectTransform>("Slider/Roll").anchoredPosition.y);
        Assert.Equal(90, Get<RectTransform>("Rotate/T1").localEulerAngles.z, 1);
    }

    [Fact]
    public void PartLocksOpenByTheirDragsAndItemsAndStayOpen()
    {
        Level("LockParts.json", 1);
        Give("M1Key", "M4Gem1", "M4Gem1", "M4Gem2");
        Click("OpenHanoi");
        Assert.False(Active("Btn_Skip"));
        // A drag of 400 must leave the disc in column C0 back at the origin, with Hanoi unsaved.
        Assert.True(Player.Drag("Hanoi/C0/D0", 400, 0));
        Assert.True(Active("Hanoi/C0/D0") && !Saved("Hanoi"));
        Assert.Equal(Vector2.zero, Get<RectTransform>("Hanoi/C0/D0").anchoredPosition);

        Click("OpenMaze");
        Click("Maze/T0");
        // Clicking the slot with no item selected shows the tip whose text id is 1050.
        Click("Maze/Slot");
        Assert.Equal(Text("1050"), Top);
        Select("M1Key");
        Click("Maze/Slot");
        // The selected key is taken from the bag and recorded, but the maze is not solved yet.
        Assert.True(Saved("MazeSetItem") && !Has("M1Key") && !Saved("Maze"));
        Assert.True(Active("Btn_Skip"));
        Click("Maze/T3", 0.3f);
        // Solving the maze stores MazePos 1 and hides the skip button again.
        Assert.True(Saved("Maze") && Value("MazePos") == 1 && !Active("Btn_Skip"));
        Click("OpenMaze2");
        Click("Maze2/T3", 0.3f);
        Assert.True(Saved("Maze2"));
        // The drag of 200 that follows moves the disc to C1 and saves Hanoi.
        Assert.True(Player.Drag("Hanoi/C0/D0", 200, 0));
        Assert.True(Saved("Hanoi") && Active("Hanoi/C1/D0"));

        Click("OpenJig");
        // Pointer.Drag returns false here, so J0 is inactive or takes no raycasts before its gem
        // is set.
        Assert.False(Player.Drag("Jig/J0", 200, 0));
        Select("M4Gem1");
        Click("Jig/Board", 1.1f);
        Assert.True(Alpha("Jig/J0") == 1 && Saved("SetJigJ0 (JigsawPart)"));
        // A drag of 50 is not enough to solve the jigsaw; a further 150 solves it.
        Assert.True(Player.Drag("Jig/J0", 50, 0));
        Assert.False(Saved("Jig"));
        Assert.True(Player.Drag("Jig/J0", 150, 0));
        Assert.True(Saved("Jig"));

        Click("OpenRocker");
        // Swipes of 100 left, down, up and right, with a 0.7 second wait after each. Rocker must
        // stay unsaved before each swipe and be saved after the last.
        foreach (Vector2 swipe in new[] { new Vector2(-1, 0), new Vector2(0, -1), new Vector2(0, 1), new Vector2(1, 0) })
        {
            Assert.False(Saved("Rocker"));
            Assert.True(Player.Drag("Rocker/Stick", swipe.x * 100, swipe.y * 100));
            Player.Wait(0.7f);
        }
        Assert.True(Saved("Rocker") && Active("Window_Chat/Mask"));
        EndChat();

        Click("OpenSlots");
        Select("M4Gem2");
        Click("Slots/T0");
        // Setting M4Gem2 on T0 stores 1 in SlotsSet0 and takes the gem from the bag. Clicking T0
        // again gives the gem back.
        Assert.True(Value("SlotsSet0") == 1 && !Has("M4Gem2") && !Saved("Slots"));
        Click("Slots/T0");
        Assert.True(Has("M4Gem2"));
        Select("M4Gem2");
        Click("Slots/T1");
        Select("M4Gem1");
        Click("Slots/T0");
        Assert.True(Saved("Slots"));

        Click("OpenAin");
        Click("Ain/T0");
        Assert.True(Active("Ain/T0/A0") && !Saved("Ain"));
        // A second click on T0 swaps A0 for A1, hides the lamp and saves Ain.
        Click("Ain/T0", 0.5f);
        Assert.True(Active("Ain/T0/A1") && !Active("Ain/T0/A0") && !Active("Ain/Lamp") && Saved("Ain"));

        Reopen();
        foreach (string open in new[] { "Hanoi", "Maze", "Maze2", "Jig", "Rocker", "Slots", "Ain" })
            Click("Open" + open);
        Assert.False(Get<Image>("Hanoi/C1/D0").raycastTarget || Get<Image>("Rocker/Stick").raycastTarget);
        // After the restart the solved parts take no raycasts, and the Rocker chat does not come
        // back.
        Assert.False(Get<Image>("Slots/T0").raycastTarget || Get<Image>("Ain/T0").raycastTarget || Active("Window_Chat/Mask"));
        Assert.Equal(new Vector2(50, 0), Get<RectTransform>("Maze/Ball").anchoredPosition);
        Assert.Equal(new Vector2(50, 0), Get<RectTransform>("Maze2/Ball").anchoredPosition);
        Assert.Equal(new Vector2(100, 0), Get<RectTransform>("Jig/J0").anchoredPosition);
        Assert.Equal(1, Alpha("Jig/J0"));
    }
}
