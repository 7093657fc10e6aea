/*
 * Builds a paused, reusable DOTween sequence from m_AnimInfos and swaps in floor sprites as single
 * tweens finish. Each entry becomes one tween inserted at its own delay, and each tween's
 * completion calls complete. complete counts these completions and fires OnFloorClick on the 3rd,
 * 5th and 7th. OnFloorClick shows the next sprite and plays the qiaodiban effect. When the whole
 * sequence ends, CompleteTween runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FloorOperationAnimaion : OperationAnimaion {

    public Sprite[] m_ClickSprites;
    public Image m_ShowImage;

    private int clickTime;
    private int completeTime;

    public override void Init()
    {
        base.Init();
    }

    public override void GenerateSequence()
    {
        // SetAutoKill(false) keeps the sequence alive after it ends so it can be replayed, and
        // Pause keeps it from starting by itself.
        m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
        for (int i = 0; i < m_AnimInfos.Length; i++)
        {
            switch (m_AnimInfos[i].m_AnimType)
            {
                case AnimType.Move:

                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOAnchorPos((Vector2)m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(complete));
                    break;

                case AnimType.PunchRotate:

                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOPunchRotation(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, m_AnimInfos[i].m_Vibrato, 1).OnComplete(complete));
                    break;

                case AnimType.Rotate:

                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(complete));
                    break;

                case AnimType.Jump:

                    // Jump uses a fixed power of 50 and a single jump.
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOLocalJump(m_AnimInfos[i].m_Value, 50, 1, m_AnimInfos[i].m_Time).OnComplete(complete));
                    break;

                case AnimType.Fade:

                    // Fade takes only the z component of m_Value as the target alpha.
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Image.DOFade(m_AnimInfos[i].m_Value.z, m_AnimInfos[i].m_Time).OnComplete(complete));
                    break;

            }
        }
        m_Tweener.OnComplete( delegate ()
        {
            CompleteTween();
        });
    }

    void complete()
    {
        // Neither completeTime nor clickTime is reset in this class, so both counts carry over
        // across replays.
        completeTime += 1;
        if (completeTime == 3)
        {
            OnFloorClick();
        }
        else if (completeTime == 5)
        {
            OnFloorClick();
        }
        else if (completeTime == 7)
        {
            OnFloorClick();
        }
    }

    public void OnFloorClick()
    {
        if (clickTime <= 3)
        {
            m_ShowImage.Visiable();
            m_ShowImage.sprite = m_ClickSprites[clickTime];
            clickTime += 1;
            SoundManager.Instance.PlayEffect(SoundName.qiaodiban);
        }
    }

}
