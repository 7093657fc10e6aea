/*
 * End-of-content panel that types out a fixed message when opened. Its buttons play the button
 * sound, then return to the start or open the like or more-games URL from AppConst.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameCompletePanel : PanelBase 
{

    public Text m_PanelText;

	public override void Open()
    {
        base.Open();
        m_PanelText.text = string.Empty;
        string studyTimeText = "To be continue";
        // The typing takes 0.5 s per character, so the 14-character message takes 7 seconds.
        m_PanelText.DOText(studyTimeText, 0.5f * studyTimeText.Length).OnComplete(delegate ()
        {

        });
    }

    public override void Close()
    {
        base.Close();
    }

    public void Btn_GoHome()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        GameManager.Instance.BackToStart();
    }

    public void Btn_Link()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.LikeUrl);
    }

    public void Btn_More()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.MoreGameUrl);
    }
}
