/*
 * Boots the game on fresh saves and checks the start window's buttons, the main music, the saved
 * install time and the Loading view.
 */
using System.IO;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootShowsStartWindowWithMusicAndSavesInstallTime()
    {
        Boot();
        string screen = Show("Window_Start");
        Assert.Contains("Btn_OpenMissionPanel", screen);
        Assert.Contains("Restore purchases", screen);
        Assert.Contains("[audio] play mainMisuc", Printed);
        Assert.Contains("InstallTime\t", File.ReadAllText(Path.Combine(SaveDir, "Setting")));
        Assert.DoesNotContain("ray", Show("Loading"));
    }
}
