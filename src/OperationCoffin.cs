/*
 * Ends the coffin step. missionOver records LastMission as 1 and saves Mission2Finish as "1", then
 * cross-fades m_P1 out and m_P2 in over two seconds. When m_P2's fade finishes, chat 5009 plays,
 * and its end hides m_P2 and opens m_goPanle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OperationCoffin : OperationAnimaion
{
    public Image m_KeyImage;
    public Image m_P1;
    public Image m_P2;
    public PanelBase m_goPanle;

    public override void CompleteTween()
    {
        base.CompleteTween();

        var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
    }

    public void missionOver()
    {
        GameDataManager.LastMission = 1;
        // string.Format with 2 produces the key "Mission2Finish".
        GameDataManager.SaveSetting(string.Format("Mission{0}Finish", 2), "1");

        personSwap();
    }

    public void personSwap()
    {
        m_P1.Visiable();
        m_P1.DOFade(0, 2f);
        m_P2.DOFade(1, 2f).OnComplete(OverShowChat);
    }

    void OverShowChat()
    {
        m_P1.InVisiable();
        Window_Chat.SetFinishCallBack(delegate ()
        {
            m_P2.InVisiable();
            m_goPanle.Btn_Open();
        });
        Window_Chat.StartChat("5009", true);
    }
}
