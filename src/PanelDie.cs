/*
 * On open, plays the open sound effect, pauses the music and closes the bag. On close, calls
 * PlayBGM with no argument, then PlayBGM with the close sound, and reopens the bag window.
 */
using UnityEngine;

public class PanelDie : PanelBase
{


    public SoundName m_OpenSound;
    public SoundName m_CloseSound;
    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayEffect(m_OpenSound);
        SoundManager.Instance.PauseBGM();
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
    }

    public override void Close()
    {
        base.Close();

        SoundManager.Instance.PlayBGM();
        SoundManager.Instance.PlayBGM(m_CloseSound);
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
    }
}
