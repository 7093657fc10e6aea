/*
 * While the M3Shoot flag is false, opening this panel switches the music to heartbeat and closing
 * it returns to m2Misuc. The common window's help button is hidden on open and shown again on
 * close.
 */
using UnityEngine;

public class GunShootPanel : PanelBase {

    public override void Open()
    {
        base.Open();
        if (GameDataManager.GetOpreationData("M3Shoot") == false)
        {
            SoundManager.Instance.PlayBGM(SoundName.heartbeat);
        }

        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HiddeHelpBtn();
    }

    public override void Close()
    {
        base.Close();
        if (GameDataManager.GetOpreationData("M3Shoot") == false)
        {
            SoundManager.Instance.PlayBGM(SoundName.m2Misuc);
        }
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowmHelpBtn();
    }
}
