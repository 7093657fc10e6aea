/*
 * Lets one water tap run at a time. Clicking a tap turns it, fills its water stream, then fills
 * the pool to that tap's level from m_PoolValues. Clicking the running tap again turns it back and
 * drains both the stream and the pool. m_WaterTapNow is -1 when no tap runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel2Bathtub : PanelBase
{
    public Image m_PoolSceneImage;
    public Image m_PoolImage;
    public Image[] m_WaterImages;
    public RectTransform[] m_WaterTapTrans;

    int m_WaterTapNow = -1;
    float[] m_PoolValues = new []{ 0.377f, 0.539f, 0.721f, 0.497f };
    
    public void Btn_WaterTapClick(int index)
    {
        if (m_WaterTapNow != -1)
        {
            // DOKill stops the running tap's tweens without completing them, so their pending
            // OnComplete callbacks never fire for the old tap.
            m_WaterTapTrans[m_WaterTapNow].DOKill();
            m_WaterImages[m_WaterTapNow].DOKill();
            m_PoolImage.DOKill();
            m_WaterTapTrans[m_WaterTapNow].DORotate(Vector3.zero, 0.5f);
            m_WaterImages[m_WaterTapNow].DOFillAmount(0, 0.5f);
            // On a different tap, the old one is turned back and emptied, and execution falls
            // through to open the new one.
            if (m_WaterTapNow == index)
            {
                m_PoolImage.DOFillAmount(0, 1f);
                m_PoolSceneImage.enabled = false;
                m_WaterTapNow = -1;
                return;
            }
        }

        m_WaterTapNow = index;
        // The nested callbacks read m_WaterTapNow when they run. Example: for tap 2, the pool ends
        // at fill 0.721.
        m_WaterTapTrans[m_WaterTapNow].DORotate(new Vector3(0, 0, -60), 0.5f).OnComplete(delegate ()
       {
           m_WaterImages[m_WaterTapNow].DOFillAmount(1, 0.5f).OnComplete(delegate ()
           {
               m_PoolImage.DOFillAmount(m_PoolValues[m_WaterTapNow], 0.5f);
           });
       });
        m_PoolSceneImage.enabled = true;

        SoundManager.Instance.PlayEffect(SoundName.shengshui);
    }
}
