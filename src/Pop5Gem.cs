/*
 * Gem lock popup. Each press lights its gem and disables its button, and on the fifth press the
 * lock opens if the presses came in index order 0 to 4; otherwise the lights and buttons reset.
 * Opening saves m_OpreationName, removes items from the bag, and swaps image visibility and
 * hit-testing. Init uses that saved flag to choose between the opened layout and a dark one. In
 * the opened layout, m_ShowImages also depend on the GetM2Key2 flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop5Gem : PopBase
{

    public Image[] m_LightImage;

    public Button[] m_GemButton;

    public string m_OpreationName;

    public bool m_CompleteClose;
    public string[] m_DeleteItemNames;
    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;
    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;

    /// <summary>
    /// touchCount counts presses in the current attempt. nowTouchIndex is the last in-order index,
    /// or -1 before the first press. isTouchOk turns false on the first out-of-order press and
    /// stays false until reset.
    /// </summary>
    int touchCount;
    bool isTouchOk = true;
    int nowTouchIndex = -1;

    public override void Init(params string[] itemName)
    {
        // The layout choice is made before base.Init runs.
        if (GameDataManager.GetOpreationData(m_OpreationName))
        {
            OpenInit();
        }
        else
        {
            CloseInit();
        }

        base.Init(itemName);
    }

    protected virtual void OpenInit()
    {
        for (int i = 0; i < m_HideImages.Length; ++i)
        {
            m_HideImages[i].InVisiable();
        }
        for (int i = 0; i < m_ShowImages.Length; ++i)
        {
            m_ShowImages[i].Visiable();
        }
        for (int i = 0; i < m_VisiableImages.Length; ++i)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; ++i)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; ++i)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; ++i)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }

        // In the opened layout, no gem is lit and no gem button can be pressed.
        for (int i = 0; i < m_LightImage.Length; ++i)
        {
            m_LightImage[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_GemButton.Length; ++i)
        {
            m_GemButton[i].interactable = false;
        }

        //如果没拿key
        if (!GameDataManager.GetOpreationData("GetM2Key2"))
        {
            // This overrides the general pass above. m_ShowImages stay shown and
            // m_RayCastTrueImages stay clickable until GetM2Key2 is saved.
            for (int i = 0; i < m_ShowImages.Length; ++i)
            {
                m_ShowImages[i].gameObject.SetActive(true);
                m_ShowImages[i].Show();
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; ++i)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
        }
        else
        {
            // Once GetM2Key2 is saved, m_ShowImages are deactivated and m_RayCastTrueImages stop
            // taking hits.
            for (int i = 0; i < m_ShowImages.Length; ++i)
            {
                m_ShowImages[i].gameObject.SetActive(false);
                m_ShowImages[i].Show();
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; ++i)
            {
                m_RayCastTrueImages[i].raycastTarget = false;
            }
        }
    }

    /// <summary>
    /// Only clears the lights; the gem buttons keep the interactable state they already have.
    /// </summary>
    protected virtual void CloseInit()
    {
        for (int i = 0; i < m_LightImage.Length; ++i)
        {
            m_LightImage[i].gameObject.SetActive(false);
        }
    }

    public virtual void LockOpen()
    {
        // The flag is saved first, so the next Init restores the opened layout.
        GameDataManager.SaveOperationData(m_OpreationName);
        var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // 移除物品
        for (int i = 0; i < m_DeleteItemNames.Length; ++i)
        {
            window.DeleteItem(m_DeleteItemNames[i]);
        }
        for (int i = 0; i < m_HideImages.Length; ++i)
        {
            m_HideImages[i].Hide();
        }
        for (int i = 0; i < m_ShowImages.Length; ++i)
        {
            m_ShowImages[i].gameObject.SetActive(true);
            m_ShowImages[i].Show();
        }
        for (int i = 0; i < m_VisiableImages.Length; ++i)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; ++i)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; ++i)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; ++i)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
    }

    public void onGemTouch(int index)
    {
        touchCount++;
        // Example: presses 0, 1, 2 advance nowTouchIndex to 2. Pressing 4 next gives 4 - 2 = 2,
        // which marks the attempt bad while nowTouchIndex stays at 2.
        if (index - nowTouchIndex != 1)
        {
            // 顺序不对
            isTouchOk = false;
        }
        else
        {
            nowTouchIndex = index;
        }

        m_LightImage[index].gameObject.SetActive(true);
        // A lit gem can't be pressed again in the same attempt, so each press in an attempt is on
        // a different button.
        m_GemButton[index].interactable = false;

        // The attempt is judged on the fifth press whatever the order. Starting from -1, only the
        // presses 0, 1, 2, 3, 4 in that order keep isTouchOk true.
        if (touchCount >= 5)
        {
            if (isTouchOk)
            {
                // 打开
                LockOpen();
            }
            else
            {
                // 重置
                touchCount = 0;
                nowTouchIndex = -1;
                isTouchOk = true;
                // 关灯
                for (int i = 0; i < m_LightImage.Length; ++i)
                {
                    m_LightImage[i].gameObject.SetActive(false);
                }
                // 可以点击
                for (int i = 0; i < m_GemButton.Length; ++i)
                {
                    m_GemButton[i].interactable = true;
                }
            }

        }
    }
}
