/*
 * Plays a reversible interaction on click and trades inventory items with it. Init builds one
 * paused sequence from m_AnimInfos. A forward click, once any required item is selected, plays the
 * sequence; its completion runs CompleteTween, which adds m_GetItemNames, removes
 * m_DeleteItemNames and sets m_Value to 1. A click when m_Value is 1 reverses the trade, sets
 * m_Value to 0 and plays the sequence backwards, and a full rewind calls FlipTween.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;

public class OperationAnimaion : OperationBase, IPointerClickHandler
{
    public AnimationInfo[] m_AnimInfos;
    public bool m_CanRewind;

    [Tooltip("执行动画之前把图片改为显示状态")]
    public Image m_BeforeAinmationShow;

    /// <summary>
    /// A single sequence serves both directions; SetAutoKill(false) keeps it alive after finishing
    /// so PlayBackwards still works.
    /// </summary>
    protected Sequence m_Tweener;
    /// <summary>
    /// Advanced by each step's completion callback, which reads m_AnimInfos[index] rather than its
    /// own loop position; each forward play starts it from 0.
    /// </summary>
    protected int index = 0;
    public override void Init()
    {
        base.Init();
        GenerateSequence();

        // A saved 1 means the interaction was done earlier, so the sequence jumps to its end state
        // to match.
        if (this.m_Value == OpenState.Open)
        {
            m_Tweener.Complete();
        }
    }

    public virtual void GenerateSequence()
    {
        // Each step is inserted at its own m_Delay from the start, so steps with equal delays run
        // together.
        m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();

        for (int i = 0; i < m_AnimInfos.Length; i++)
        {
            switch (m_AnimInfos[i].m_AnimType)
            {
                case AnimType.Move:
                    // Move casts m_Value to Vector2 for the anchored position, so z is ignored.
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOAnchorPos((Vector2)m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(() =>
                     {
                         if (m_AnimInfos[index].m_CallBack != null)
                         {
                             m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                         }
                         index++;
                         Debug.Log("Tweener Move OnComplete");
                     }));
                    break;
                case AnimType.PunchRotate:
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOPunchRotation(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, m_AnimInfos[i].m_Vibrato).OnComplete(() =>
                   {
                       if (m_AnimInfos[index].m_CallBack != null)
                       {
                           m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                       }
                       index++;
                       Debug.Log("Tweener PunchRotate OnComplete");
                   }));
                    break;
                case AnimType.Rotate:
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(() =>
                    {
                        if (m_AnimInfos[index].m_CallBack != null)
                        {
                            m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();

                        }
                        index++;
                        Debug.Log("Tweener Rotate OnComplete");
                    }));
                    break;
                case AnimType.Jump:
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOLocalJump(m_AnimInfos[i].m_Value, 50, 1, m_AnimInfos[i].m_Time).OnComplete(() =>
                   {
                       if (m_AnimInfos[index].m_CallBack != null)
                       {
                           m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                       }
                       index++;
                       Debug.Log("Tweener Jump OnComplete");
                   }));
                    break;
                case AnimType.Fade:
                    // Fade uses only m_Value.z as the target alpha.
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Image.DOFade(m_AnimInfos[i].m_Value.z, m_AnimInfos[i].m_Time).OnComplete(() =>
                    {
                        if (m_AnimInfos[index].m_CallBack != null)
                        {
                            m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();

                        }
                        index++;
                        Debug.Log("Tweener Fade OnComplete");
                    }));
                    break;
                default:
                    break;
            }
        }
        // Playing to the end hands off to CompleteTween; rewinding fully to the start runs
        // FlipTween.
        m_Tweener.OnComplete(() =>
        {
            CompleteTween();
        });

        m_Tweener.OnRewind(() =>
        {
            FlipTween();
        });
    }

    public void playKillSound()
    {
        // The sound plays only while m_Value is at most 0, which holds before completion or after
        // a reversal click.
        if (this.m_Value <= 0)
        {
            SoundManager.Instance.PlayEffect(SoundName.jianciru, 1);
        }
    }
    public void playSoundEffect(string soundName)
    {
        if (this.m_Value <= 0)
        {
            SoundManager.Instance.PlayEffect(soundName);
        }
    }

    public override void CompleteTween()
    {
        base.CompleteTween();
        // Trades items once per forward completion and then sets m_Value to 1, which blocks a
        // second grant.
        if (this.m_Value <= 0)
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true);
            }

            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.DeleteItem(m_DeleteItemNames[i]);
            }
            this.m_Value = OpenState.Open;
        }

    }
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // A required selected item gates both directions; without it the optional failure text
        // shows and nothing else happens.
        if (!string.IsNullOrEmpty(m_NeedSelectItemName))
        {
            if (!bag.IsSelect(m_NeedSelectItemName))
            {
                if (!string.IsNullOrEmpty(m_FailedTopTextId))
                {
                    UIRoot.Instance.ShowTop(m_FailedTopTextId);
                }
                return;
            }
        }
        // Reversal undoes the trade at once, before the backwards animation: given items leave the
        // bag and taken items return.
        if (this.m_Value == OpenState.Open)
        {
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                bag.DeleteItem(m_GetItemNames[i]);
            }

            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.GetItem(GameDataManager.GetItemInfo(m_DeleteItemNames[i]), true);
            }
            this.m_Value = 0;
            m_Tweener.PlayBackwards();
        }
        else
        {
            if (m_BeforeAinmationShow)
            {
                m_BeforeAinmationShow.Visiable();
            }
            // With no steps the sequence has nothing to play, so CompleteTween runs directly.
            if (m_AnimInfos.Length <= 0)
            {
                CompleteTween();
            }
            else
            {
                index = 0;
                m_Tweener.PlayForward();
            }
            SoundManager.Instance.PlayEffect(this.m_StartSound);
        }
    }
}
