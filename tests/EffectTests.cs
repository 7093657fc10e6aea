/*
 * Checks that the effects in the PuzEffects layout run without input by sampling them frame by
 * frame. Storm tint, flash alpha, cursor height and cloud position are tracked as running extremes
 * over 270 frames, and the fps label is read from the scene dump. The same frames are run again
 * with the storm and then the cursor made inactive, to check that an inactive object's effect
 * stops. The second test clicks watched gems and a match target, drives a LoopScrollView carousel
 * with drags, and opens and closes a pass panel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class EffectTests : LevelTest
{
    static Vector2 Pos(string path) { return Get<RectTransform>(path).anchoredPosition; }

    [Fact]
    public void LightningFlashScrollingCursorAndFpsRunOnTheirOwn()
    {
        Level("PuzEffects.json", 1);
        // Each bound starts beyond what its effect can reach, so that any sample replaces it; the
        // cloud starts at -1000.
        float stormMin = 1, flashMax = 0, cursorMax = 0, cloudMax = -1000;
        for (int i = 0; i < 9 * 30; i++)
        {
            Player.Frame();
            stormMin = Math.Min(stormMin, Get<Image>("Storm").color.r);
            flashMax = Math.Max(flashMax, Alpha("Flash"));
            cursorMax = Math.Max(cursorMax, Pos("Cursor").y);
            cloudMax = Math.Max(cloudMax, Pos("Cloud").x);
        }
        Assert.True(stormMin < 0.7f);
        Assert.True(Alpha("Storm/S1") == 0 || Alpha("Storm/S2") == 0);
        Assert.Equal(1, flashMax, 2);
        // The cursor must come close to 110 without passing it; 109 still fails.
        Assert.True(cursorMax > 109 && cursorMax <= 110);
        Assert.Equal(180, Get<RectTransform>("Cursor").localEulerAngles.z, 1);
        Assert.True(cloudMax > 1400);
        // Takes the text after the first "GUI: " in the whole-scene dump, which is the label drawn
        // through GUILayout in the last OnGUI.
        int fps = int.Parse(Show().Split("GUI: ")[1].Trim());
        Assert.InRange(fps, 25, 35);

        Image storm = Get<Image>("Storm");
        storm.gameObject.SetActive(false);
        Color color = storm.color;
        // The increment sets stormMin back to 1 each pass, so it is 1 when the next loop starts
        // sampling.
        for (int i = 0; i < 9 * 30; i++, stormMin = 1)
        {
            Player.Frame();
            // While the storm is inactive, every frame must leave its colour exactly as it was.
            Assert.Equal(color, storm.color);
        }
        storm.gameObject.SetActive(true);
        for (int i = 0; i < 9 * 30; i++)
        {
            Player.Frame();
            stormMin = Math.Min(stormMin, storm.color.r);
        }
        Assert.True(stormMin < 0.7f);

        RectTransform cursor = Get<RectTransform>("Cursor");
        cursor.gameObject.SetActive(false);
        float y = cursor.anchoredPosition.y;
        // With the cursor inactive, 0.3 seconds of waiting must not move it.
        Player.Wait(0.3f);
        Assert.Equal(y, cursor.anchoredPosition.y);
    }

    [Fact]
    public void WatchedGemsMatchPathAndCarouselTurnAndSnap()
    {
        Level("PuzEffects.json", 1);
        // Waits 3 seconds after the click, then 8 more, and the red tint must fall from 1 to about
        // 0.444.
        Click("Gem", 3);
        Assert.Equal(1, Get<Image>("Gem/R").color.r, 2);
        Player.Wait(8);
        Assert.Equal(0.444f, Get<Image>("Gem/R").color.r, 2);
        Assert.Equal(0, Alpha("Gem/GR"), 2);

        Click("Match", 1.1f);
        Assert.Equal(1, Alpha("Match/Show"), 2);
        Assert.Equal(100, Pos("Match").x, 1);
        Assert.Equal(50, Pos("Match/Anim").y, 1);

        LoopScrollView wheel = Get<LoopScrollView>("Wheel");
        // Four items are added in order I0 to I3; the test then expects I0 at the centre height of
        // -200/6.
        for (int i = 0; i < 4; i++) wheel.AddItem(Player.Find("Items/I" + i));
        Assert.Equal(new Vector3(0, -200 / 6f, 0), Player.Find("Wheel/I0").transform.localPosition);
        Assert.StartsWith("  I0", Show("Wheel").Split('\n').Last(l => l.StartsWith("  I")));
        // A drag of 300 to the left must snap back, so that I0 ends at x 0 again.
        Assert.True(Player.Drag("Wheel/I0", -300, 0));
        Player.Wait(1);
        Assert.Equal(0, Player.Find("Wheel/I0").transform.localPosition.x, 1);
        // A drag of 800 to the left must turn the wheel by one place: I1 takes the centre and I0
        // sits at -200.
        Assert.True(Player.Drag("Wheel/I0", -800, 0));
        Player.Wait(1);
        Assert.Equal(new Vector3(0, -200 / 6f, 0), Player.Find("Wheel/I1").transform.localPosition);
        Assert.Equal(-200, Player.Find("Wheel/I0").transform.localPosition.x, 1);
        Assert.StartsWith("  I1", Show("Wheel").Split('\n').Last(l => l.StartsWith("  I")));

        Click("PassBtn");
        Assert.True(Active("Pass"));
        Click("Btn_PanelClose");
        Assert.False(Active("Pass"));
        Assert.Contains("[audio] oneshot jiaobu", Printed);
    }
}
