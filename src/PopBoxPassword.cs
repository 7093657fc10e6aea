/*
 * Puzzle box popup. Each trigger button turns one BoxPointerInfo, and RotateCallBack checks
 * whether every pointer is now in its right position. When all are, the solved state is saved as
 * mission data 1 and a paused DOTween sequence built from m_AnimInfos plays. The sequence's
 * completion shows and hides images, gives and removes items, and fires m_EventTrigger. Init reads
 * the saved value, so a solved box goes straight to its finished layout without animating.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class PopBoxPassword : PopBase
{
    public string m_OperationName;

    public bool m_CompleteClose;

    public BoxPointerInfo[] m_BoxPointerInfo;

    public string[] m_GetItemNames;

    public string[] m_DeleteItemNames;

    public Image[] m_ShowImages;

    public Image[] m_HiddeImages;

    public Image[] m_RayCastFalseImages;

    public Image[] m_Triggers;

    public AnimationInfo[] m_AnimInfos;

    public EventTrigger m_EventTrigger;

    /// <summary>
    /// Stored as mission data under m_OperationName, so the solved value 1 outlives the popup.
    /// Reads 0 when nothing is saved.
    /// </summary>
    public int m_Value
    {
        get { return GameDataManager.GetMissionData(m_OperationName, 0); }
        set
        {
            GameDataManager.SaveMissionData(m_OperationName, value.ToString());
        }
    }

    Sequence m_Tweener;

    public override void Init(params string[] itemName)
    {
        base.Init(itemName);

        GenerateSequence();

        if (m_Value == 1)
        {
            Complete();
        }
        else
        {
            closeOpen();
        }
    }

    void GenerateSequence()
    {
        // Autokill is off and the sequence starts paused, so it survives completion and starts
        // only on PlayForward.
        m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();

        for (int i = 0; i < m_AnimInfos.Length; ++i)
        {
            switch (m_AnimInfos[i].m_AnimType)
            {
                case AnimType.Move:
                    // Insert places each tween at its own delay from the sequence start, so
                    // entries can overlap. Example: a 1-second move at delay 0 and a rotate at
                    // delay 0.5 run together for half a second.
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay, 
                        m_AnimInfos[i].m_Trans.DOAnchorPos((Vector2)m_AnimInfos[i].m_Value,m_AnimInfos[i].m_Time));
                        break;
                case AnimType.PunchRotate:
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay,
                        m_AnimInfos[i].m_Trans.DOPunchRotation(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, m_AnimInfos[i].m_Vibrato, 1));
                    break;
                case AnimType.Rotate:
                    m_Tweener.Insert(m_AnimInfos[i].m_Delay,
                        m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time));
                    break;
            }
        }

        m_Tweener.OnComplete(delegate () { CompleteTween(); });
        // FlipTween does nothing here; subclasses can override it to react to a rewind.
        m_Tweener.OnRewind(delegate () { FlipTween(); });
    }

    public virtual void CompleteTween()
    {
        Complete();
        // The popup closes before items are given, within the same call.
        if (m_CompleteClose)
        {
            Btn_Close();
        }

        var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // 添加物品
        for (int i = 0; i < m_GetItemNames.Length; ++i)
        {
            window.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true, true);
        }
        // 移除物品
        for (int i = 0; i < m_DeleteItemNames.Length; ++i)
        {
            window.DeleteItem(m_DeleteItemNames[i]);
        }

        // Optional; both the trigger and its event may be null.
        if(m_EventTrigger!=null && m_EventTrigger.m_CallBackEvent!=null)
        {
            m_EventTrigger.m_CallBackEvent.Invoke();
        }
    }

    public virtual void FlipTween()
    {

    }

    public virtual void Complete()
    {
        for (int i = 0; i < m_ShowImages.Length; ++i)
        {
            m_ShowImages[i].gameObject.SetActive(true);
            m_ShowImages[i].Show();
        }

        for (int i = 0; i < m_HiddeImages.Length; ++i)
        {
            m_HiddeImages[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_BoxPointerInfo.Length; ++i)
        {
            m_BoxPointerInfo[i].setRotationSelf();
        }

        for (int i = 0; i < m_RayCastFalseImages.Length; ++i)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
    }

    public void closeOpen()
    {
        for (int i = 0; i < m_ShowImages.Length; ++i)
        {
            m_ShowImages[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_HiddeImages.Length; ++i)
        {
            m_HiddeImages[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            // The copy gives each listener its own index. Capturing the loop variable directly
            // would make every button see its final value.
            int index = i;
            m_Triggers[i].GetComponent<Button>().onClick.AddListener(delegate () { onButtonTocuh(index); });
        }
    }

    public void onButtonTocuh(int index)
    {
        // 如果未开启
        if (m_Value != 1)
        {
            // Turns are ignored once the box is solved. RotateCallBack is handed to the pointer as
            // its callback.
            m_BoxPointerInfo[index].onTouchRotation(delegate ()
            {
                RotateCallBack();
            });
        }
        
    }

    public void RotateCallBack()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        bool isAllOk = true;
        // There is no early exit, so every pointer is checked.
        for (int i = 0; i < m_BoxPointerInfo.Length; ++i)
        {
            if (!m_BoxPointerInfo[i].isRotationOk())
            {
                isAllOk = false;
            }
        }

        // The value is saved before the animation plays, so leaving mid-animation still reopens
        // the box as solved through Init.
        if (isAllOk)
        {
            // 全部满足 开启
            m_Value = 1;
            m_Tweener.PlayForward();
        }

    }
}
