/*
 * Opening this panel closes the bag and common windows and switches the music to the m4Guodu
 * track. Closing it calls PlayBGM with no argument.
 */
using UnityEngine;

public class M4GuoduoPanel : PanelBase
{

    public override void Open()
    {
        base.Open();

        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        SoundManager.Instance.PlayBGM(SoundName.m4Guodu);
    }

    public override void Close()
    {
        base.Close();

        SoundManager.Instance.PlayBGM();
    }
}
