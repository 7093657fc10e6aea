/*
 * Applies one of three chain items (M2Chain, M2Chain2, M2Chain3) to a target. A click is refused
 * with tip 1050 when a different chain is selected; otherwise it follows the usual selected-item
 * check, item gives and deletes, and opening. Complete and Complete2 switch the scene to its
 * finished look only when all three UseM2Chain flags read true. Complete2 is called only from the
 * click and adds hint chat 5025 and a sound effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OperationUseChain : OperationItem
{
    public Image[] m_OtherImageShow;
    public Image m_Candle;
    public Image m_RotateImage;
    public Image m_ConffinImage;
    public Image m_TipsImage;
    public override void Init()
    {
        base.Init();
    }
    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // When m_NeedSelectItemName is empty, every selection check is skipped and the click
        // always succeeds.
        if (!string.IsNullOrEmpty(m_NeedSelectItemName))
        {
            //如果要使用锁链，但是别的锁链已经使用
            if (m_NeedSelectItemName.Equals("M2Chain"))
            {
                // Example: this target wants M2Chain but M2Chain3 is selected, so tip 1050 shows
                // and no items are given or removed.
                if (window.IsSelect("M2Chain2") || window.IsSelect("M2Chain3"))
                {
                    UIRoot.Instance.ShowTop("1050");
                    return;
                }
            }
            if (m_NeedSelectItemName.Equals("M2Chain2"))
            {
                if (window.IsSelect("M2Chain") || window.IsSelect("M2Chain3"))
                {
                    UIRoot.Instance.ShowTop("1050");
                    return;
                }
            }
            if (m_NeedSelectItemName.Equals("M2Chain3"))
            {
                if (window.IsSelect("M2Chain") || window.IsSelect("M2Chain2"))
                {
                    UIRoot.Instance.ShowTop("1050");
                    return;
                }
            }

            // The exact required chain is tested only after the cross-chain checks pass.
            if (!window.IsSelect(m_NeedSelectItemName))
            {
                if (!string.IsNullOrEmpty(m_FailedTopTextId))
                {
                    UIRoot.Instance.ShowTop(m_FailedTopTextId);
                }
                return;
            }
        }

        for (int i = 0; i < m_GetItemNames.Length; ++i)
        {
            window.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true, true);
        }

        for (int i = 0; i < m_DeleteItemNames.Length; ++i)
        {
            window.DeleteItem(m_DeleteItemNames[i]);
        }

        m_Value = OpenState.Open;

        // Both methods run the same all-three-flags test. While any UseM2Chain flag is unset,
        // neither changes the scene and no hint chat plays.
        Complete();
        Complete2();
    }


    public override void Complete()
    {
        base.Complete();
        if (GameDataManager.GetOpreationData("UseM2Chain1") && GameDataManager.GetOpreationData("UseM2Chain2") && GameDataManager.GetOpreationData("UseM2Chain3"))
        {
            for (int i = 0; i < m_OtherImageShow.Length; ++i)
            {
                m_OtherImageShow[i].gameObject.SetActive(true);
                m_OtherImageShow[i].Show();
            }
            // Fast rotation to 20 degrees on Z over half a second.
            m_RotateImage.transform.DORotate(new Vector3(0, 0, 20f), 0.5f, RotateMode.Fast);
            // Loops forever (-1 loops), fading alpha toward 0.3 and back over 1.5 seconds each
            // way.
            m_Candle.DOFade(0.3f, 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            m_ConffinImage.gameObject.SetActive(false);
            m_TipsImage.gameObject.SetActive(false);


        }
    }


    void Complete2()
    {
        if (GameDataManager.GetOpreationData("UseM2Chain1") && GameDataManager.GetOpreationData("UseM2Chain2") && GameDataManager.GetOpreationData("UseM2Chain3"))
        {
            for (int i = 0; i < m_OtherImageShow.Length; ++i)
            {
                m_OtherImageShow[i].gameObject.SetActive(true);
                m_OtherImageShow[i].Show();
            }
            m_RotateImage.transform.DORotate(new Vector3(0, 0, 20f), 0.5f, RotateMode.Fast);
            m_Candle.DOFade(0.3f, 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            m_ConffinImage.gameObject.SetActive(false);
            m_TipsImage.gameObject.SetActive(false);

            // 添加暗示
            Window_Chat.StartChat("5025", true);

            SoundManager.Instance.PlayEffect(SoundName.guancai);
        }
    }
}
