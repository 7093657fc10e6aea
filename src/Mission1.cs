/*
 * Runs the first mission's opening guidance. Init and Open start the background music and hide the
 * shared help button. Open then plays chat 5002 and, when it ends, picks a guide step from the
 * saved operation flags. The steps chain through callbacks: guid02 leads to chat 5003, whose end
 * runs guid03, which in turn leads to guid04. Close brings the help button back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Mission1 : MissionBase
{
    public override void Init(MissionName Name)
    {
        base.Init(Name);

        SoundManager.Instance.PlayBGM(SoundName.m1Misuc);

        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HiddeHelpBtn();
    }

    public override void Open()
    {
        base.Open();

        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HiddeHelpBtn();

        Window_Chat.SetFinishCallBack(delegate ()
        {
            // Branches are tested in order. A player missing either m1OpenPop or GetM1Key restarts
            // at the first guide step. A player with both of those and m3OpenPop set gets no guide
            // at all.
            if (!GameDataManager.GetOpreationData("m1OpenPop") || !GameDataManager.GetOpreationData("GetM1Key"))
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(128f, -127f), 60f, "m1OpenPop", delegate ()
                {
                    guid02();
                }, 0);
            }
            else if (!GameDataManager.GetOpreationData("UseM1Key") && GameDataManager.GetOpreationData("GetM1Key") && !GameDataManager.GetOpreationData("m3OpenPop"))
            {
                // The key is held but not used, and the third pop is not yet opened, so chat 5003
                // replays and its end continues to guid03.
                ShowChat5003();
            }
            else if (!GameDataManager.GetOpreationData("m3OpenPop") && !GameDataManager.GetOpreationData("m4OpenPop"))
            {
                // Reached, for example, when UseM1Key is set but neither m3OpenPop nor m4OpenPop
                // is; this jumps straight to the last guide step.
                guid04();
            }

        });

        Window_Chat.StartChat("5002", true);
    }

    private void ShowChat5003()
    {
        Window_Chat.SetFinishCallBack(delegate ()
        {
            guid03();
        });
        Window_Chat.StartChat("5003", true);
    }

    /// <summary>
    /// Each guide step activates the shared guide overlay and arms it with a fixed position, a size
    /// value, an operation key and a continuation. The m1OpenPop, m3OpenPop and m4OpenPop keys are
    /// the same strings Open tests.
    /// </summary>
    void guid02()
    {
        UIRoot.Instance.m_Guide.gameObject.SetActive(true);
        UIRoot.Instance.m_Guide.InitClick(new Vector2(-1.1f, -53.7f), 60f, "m2OpenPop", delegate ()
        {
            ShowChat5003();
        }, 0);
    }

    void guid03()
    {
        UIRoot.Instance.m_Guide.gameObject.SetActive(true);
        UIRoot.Instance.m_Guide.InitClick(new Vector2(551f, 261.8f), 40f, "m3OpenPop", delegate ()
        {
            guid04();
        }, 0);
    }

    /// <summary>
    /// The continuation is empty, so the chain of guide steps stops here.
    /// </summary>
    void guid04()
    {
        UIRoot.Instance.m_Guide.gameObject.SetActive(true);
        UIRoot.Instance.m_Guide.InitClick(new Vector2(-13f, -169.8f), 60f, "m4OpenPop", delegate ()
        {

        }, 0);
    }

    /// <summary>
    /// Restores the help button that Init and Open hide.
    /// </summary>
    public override void Close()
    {
        base.Close();
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowmHelpBtn();
    }
}
