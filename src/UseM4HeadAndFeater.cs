/*
 * A slot that takes two bag items, the head bone and the feather, saving each as mission data and
 * showing its image. Once both are saved, the two item images give way to the red image and the
 * red-liquid image becomes clickable. Init restores this from saved data and calls Complete; a
 * click that places the second item calls CompleteTween.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 放入头骨和羽毛，
/// 两者都放入之后显示红色液体
/// </summary>
public class UseM4HeadAndFeater : OperationBase, IPointerClickHandler
{
    public string[] m_NeedSelectItemNames;

    public Image m_ShowM4HeadBone;
    public Image m_ShowM4Feather;
    public Image m_RedImage;
    public Image m_GetM4RedliquidImage;

    public override void Init()
    {
        bool isAll = true;
        // Mission data defaults to 0 here, so any value above 0 means the item was placed.
        if (GameDataManager.GetMissionData("UseM4HeadBone", 0) > 0)
        {
            m_ShowM4HeadBone.Show();
        }
        else
        {
            isAll = false;
        }

        if (GameDataManager.GetMissionData("UseM4Feather", 0) > 0)
        {
            m_ShowM4Feather.Show();
        }
        else
        {
            isAll = false;
        }

        if (isAll)
        {
            m_ShowM4Feather.Hide();
            m_ShowM4HeadBone.Hide();
            m_RedImage.Show();
            m_GetM4RedliquidImage.raycastTarget = true;
            

            Complete();
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        string nowSelectItemName = null;
        // If several listed items report selected, the last one in the array is used.
        for (int i = 0; i < m_NeedSelectItemNames.Length; i++)
        {
            if (!string.IsNullOrEmpty(m_NeedSelectItemNames[i]) && bag.IsSelect(m_NeedSelectItemNames[i]))
            {
                nowSelectItemName = m_NeedSelectItemNames[i];
            }
        }
        if (string.IsNullOrEmpty(nowSelectItemName))
        {
            return;
        }
        // Any selected name other than M4HeadBone is treated as the feather.
        if (nowSelectItemName== "M4HeadBone")
        {
            GameDataManager.SaveMissionData("UseM4HeadBone", "1");
            m_ShowM4HeadBone.Show();
        }
        else
        {
            GameDataManager.SaveMissionData("UseM4Feather", "1");
            m_ShowM4Feather.Show();
        }
        bag.DeleteItem(nowSelectItemName);

        // Reading the saved data rather than only this click makes the placing order irrelevant.
        if (GameDataManager.GetMissionData("UseM4HeadBone", 0) > 0 && GameDataManager.GetMissionData("UseM4Feather", 0) > 0)
        {
            m_ShowM4Feather.Hide();
            m_ShowM4HeadBone.Hide();
            m_RedImage.Show();
            m_GetM4RedliquidImage.raycastTarget = true;

            CompleteTween();
        }
    }
}
