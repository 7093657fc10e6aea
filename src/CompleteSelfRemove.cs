/*
 * A tram-cart panel that saves under m_OperationName whether the cart animation has run. When the
 * animation ends, AinmationCallBack saves 1, closes the cart panel and starts a chat. If the round
 * log has been used, it also slides the cart to its end point and moves clicks from the open
 * button to another image. Init rebuilds that moved state with a 0.1-second move when both the
 * saved value and the log flag are set. GoButnTouch opens the next panel only when the bag holds
 * "M3Gun".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CompleteSelfRemove : PanelBase
{
    public int m_Value
    {
        get
        {
            return GameDataManager.GetMissionData(m_OperationName, 0);
        }
        set
        {
            GameDataManager.SaveMissionData(m_OperationName, value.ToString());
        }
    }

    public string m_OperationName;

    public GameObject m_panelTramcar;
    public Image m_TramCarImage;
    public Image m_OpenBtn;

    public Image m_raycastTureImage;
    public Image m_ShowImage;

    public PanelBase m_NextOpenPanel;

    public override void Init()
    {
        base.Init();
        if (m_Value >= 1 && GameDataManager.GetOpreationData("UseM3RoundLog"))
        {
            // Uses the same target as the animated move, so a reload puts the cart exactly where
            // the live animation left it.
            m_TramCarImage.transform.DOLocalMove(new Vector3(180, -185, 0),0.1f);
            m_OpenBtn.raycastTarget = false;
            m_raycastTureImage.raycastTarget = true;
            m_ShowImage.Show();
        }
    }

    public void AinmationCallBack()
    {
        if (GameDataManager.GetOpreationData("UseM3RoundLog"))
        {
            SoundManager.Instance.PlayEffect(SoundName.chelun);
            m_TramCarImage.transform.DOLocalMove(new Vector3(180, -185, 0), 1);
            m_OpenBtn.raycastTarget = false;
            m_raycastTureImage.raycastTarget = true;
            m_ShowImage.Show();
        }
 
        // Saved even when the log has not been used, which is why Init also checks the log flag.
        m_Value = 1;
        PanelBase panelTramcar = m_panelTramcar.GetComponent<PanelBase>();
        panelTramcar.Close();

        Window_Chat.StartChat("5033",true);
    }

    public void GoButnTouch()
    {
        Window_Bag wb = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (wb.hasItemByName("M3Gun"))
        {
            m_NextOpenPanel.Btn_Open();
        }
        else
        {
            Window_Chat.StartChat("5034",false);
        }
    }
}
