/*
 * A candle that toggles on each click while the required bag item is selected. Switching on swaps
 * items into and out of the bag and plays the main sequence forward; switching off reverses the
 * swap and plays it backward. When the main sequence completes, CompleteTween1 shows the fire and
 * builds and plays a second sequence of moves, whose completion calls CompleteTween. Init builds
 * the main sequence and jumps to its end when the saved state is already open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 使用红蜡烛，可来回切换，
/// 动画完成后显示火焰
/// </summary>
public class UseM2RedCandle : OperationBase ,IPointerClickHandler {

    //动画
    public AnimationInfo[] m_AnimInfos2;
    /// <summary>
    /// Rebuilt on every CompleteTween1 and rewound when the candle is switched off.
    /// </summary>
    protected Sequence m_Tweener2;

    public Image m_ShowFire;

    public AnimationInfo[] m_AnimInfos;
    public bool m_CanRewind;
    protected Sequence m_Tweener;

    public override void Init()
    {
        base.Init();
        GenerateSequence();
        if (m_Value == OpenState.Open)
        {
            m_Tweener.Complete();
        }
    }

    #region 动画播放

    private void GenerateSequence()
    {
        // Auto-kill is off so the same sequence can be played forward and backward on every
        // toggle; it stays paused until a click.
        m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
        for (int i = 0; i < m_AnimInfos.Length; i++)
        {
            switch (m_AnimInfos[i].m_AnimType)
            {
                case AnimType.Move:
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOAnchorPos((Vector2)(m_AnimInfos[i].m_Value), m_AnimInfos[i].m_Time));
                    break;
                case AnimType.PunchRotate:
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOPunchRotation(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, m_AnimInfos[i].m_Vibrato));
                    break;
                case AnimType.Rotate:
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time));
                    break;
                case AnimType.Jump:
                    // Jumps use a fixed power of 50 and a single jump.
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOLocalJump(m_AnimInfos[i].m_Value, 50, 1, m_AnimInfos[i].m_Time));
                    break;
                default:
                    break;
            }
        }
        m_Tweener.OnComplete(() =>
        {
            CompleteTween1();
        });
    }
    #endregion

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // 是否选中
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // With no required item configured, every click proceeds.
        if (!string.IsNullOrEmpty(m_NeedSelectItemName) && !bag.IsSelect(m_NeedSelectItemName))
        {
            if (!string.IsNullOrEmpty(m_FailedTopTextId))
            {
                UIRoot.Instance.ShowTop(m_FailedTopTextId);
            }
            return;
        }

        if (m_Value == OpenState.Open)
        {
            // Switching off mirrors the switch-on branch: gained items are taken back and consumed
            // ones are returned.
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                bag.DeleteItem(m_GetItemNames[i]);
            }
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.GetItem(GameDataManager.GetItemInfo(m_DeleteItemNames[i]));
            }

            // The literal 0 converts to the zero member of OpenState.
            m_Value = 0;
            m_ShowFire.Hide();
            if (m_Tweener2 != null)
            {
                // Second-stage parts jump back to their start before the main sequence reverses.
                m_Tweener2.Rewind();
            }
            m_Tweener.PlayBackwards();
        }
        else
        {
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]));
            }
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.DeleteItem(m_DeleteItemNames[i]);
            }

            m_Value = OpenState.Open;
            m_Tweener.PlayForward();
        }
    }

    public void CompleteTween1()
    {
        m_ShowFire.Show();

        if (m_Tweener2 != null)
        {
            // The old second sequence is killed first so repeated toggles don't leave several
            // sequences driving the same transforms.
            m_Tweener2.Kill();
        }
        m_Tweener2 = DOTween.Sequence().SetAutoKill(false).Pause();
        for (int i = 0; i < m_AnimInfos2.Length; i++)
        {
            switch (m_AnimInfos2[i].m_AnimType)
            {
                case AnimType.Move:
                    m_Tweener2.Insert(m_AnimInfos2[i].m_Delay, m_AnimInfos2[i].m_Trans.DOAnchorPos((Vector2)(m_AnimInfos2[i].m_Value), m_AnimInfos2[i].m_Time));
                    break;
                default:
                    break;
            }
        }
        m_Tweener2.OnComplete(() =>
        {
            CompleteTween();
        });
        m_Tweener2.PlayForward();
    }
}
