using System.IO;
using UnityStandIn;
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

    [Fact]
    public void SettingsAndMissionDataSurviveAReload()
    {
        Boot();
        GameDataManager.Gold = 7;
        GameDataManager.LoadMissionData(2);
        GameDataManager.SaveOperationData("door");
        GameDataManager.SaveGetBagData("M1Key");
        Reboot();
        GameDataManager.LoadMissionData(2);
        Assert.Equal(7, GameDataManager.Gold);
        Assert.True(GameDataManager.GetOpreationData("door"));
        Assert.Equal(new[] { "M1Key" }, GameDataManager.m_BagData);
        Assert.Equal(0, GameDataManager.GetMissionData("missing"));
    }
}
