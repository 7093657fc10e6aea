/*
 * Plays a one-shot light-up of four side images and their four G images. OnWatch first kills the
 * previous run and passes all eight to InVisiable so every run starts from the same state. After a
 * 1.5 s lead-in, R, L, T and B each tween to white over 1 s, one after another. From 6.5 s they
 * return in reverse order, starting with B. The side images go to a grey tint and the G images go
 * to transparent. The last tween, R dimming, ends at 10.5 s.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class M4WatchGem : MonoBehaviour
{

    public Sprite m_LightGem;
    public Sprite m_BackGem;

    public Image m_RImage;
    public Image m_LImage;
    public Image m_TImage;
    public Image m_BImage;

    public Image m_GImageR;
    public Image m_GImageL;
    public Image m_GImageT;
    public Image m_GImageB;

    Sequence m_Seq;

    public void OnWatch()
    {
        if (m_Seq != null)
            m_Seq.Kill();
        m_RImage.InVisiable();
        m_LImage.InVisiable();
        m_TImage.InVisiable();
        m_BImage.InVisiable();
        m_GImageR.InVisiable();
        m_GImageL.InVisiable();
        m_GImageT.InVisiable();
        m_GImageB.InVisiable();

        var backColor = new Color(0.44444445f, 0.44444445f, 0.44444445f, 1);

        Sequence seq = DOTween.Sequence().SetAutoKill(false).Pause();

        var targetColor = new Color(1, 1, 1, 0);
        // t is the lead-in before the first tween. d_time is both the length of each tween and the
        // gap between their start times.
        var t = 1.5f;
        var d_time = 1f;
        seq.Insert(d_time * 0 + t, m_RImage.DOColor(Color.white, d_time));
        seq.Insert(d_time * 1 + t, m_LImage.DOColor(Color.white, d_time));
        seq.Insert(d_time * 2 + t, m_TImage.DOColor(Color.white, d_time));
        seq.Insert(d_time * 3 + t, m_BImage.DOColor(Color.white, d_time));

        seq.Insert(d_time * 0 + t, m_GImageR.DOColor(Color.white, d_time));
        seq.Insert(d_time * 1 + t, m_GImageL.DOColor(Color.white, d_time));
        seq.Insert(d_time * 2 + t, m_GImageT.DOColor(Color.white, d_time));
        seq.Insert(d_time * 3 + t, m_GImageB.DOColor(Color.white, d_time));

        // Index 5 instead of 4 leaves a one-second hold. B finishes lighting at 5.5 s, and dimming
        // only starts at 6.5 s.
        seq.Insert(d_time * 5 + t, m_BImage.DOColor(backColor, d_time));
        seq.Insert(d_time * 6 + t, m_TImage.DOColor(backColor, d_time));
        seq.Insert(d_time * 7 + t, m_LImage.DOColor(backColor, d_time));
        seq.Insert(d_time * 8 + t, m_RImage.DOColor(backColor, d_time));

        seq.Insert(d_time * 5 + t, m_GImageB.DOColor(targetColor, d_time));
        seq.Insert(d_time * 6 + t, m_GImageT.DOColor(targetColor, d_time));
        seq.Insert(d_time * 7 + t, m_GImageL.DOColor(targetColor, d_time));
        seq.Insert(d_time * 8 + t, m_GImageR.DOColor(targetColor, d_time));

        seq.PlayForward();
        m_Seq = seq;
    }

}
