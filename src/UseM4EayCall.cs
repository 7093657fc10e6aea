/*
 * When both the UseM4EayRight and UseM4EayLeft operations are recorded, OnUserM4EayCall shows one
 * group of images and hides another. It also turns raycast targeting on for one set and off for
 * another. If either operation is missing, nothing changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 刀具左侧，是否需要抗打脚本
/// </summary>
public class UseM4EayCall : MonoBehaviour
{
    public Image[] m_ShowImages;

    public Image[] m_RayCastTrueImages;

    public Image[] m_HiddenImage;

    public Image[] m_RayCastFaseImages;

    public void OnUserM4EayCall()
    {
        if (GameDataManager.GetOpreationData("UseM4EayRight") && GameDataManager.GetOpreationData("UseM4EayLeft"))
        {
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Show();
            }

            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }

            for (int i = 0; i < m_HiddenImage.Length; i++)
            {
                m_HiddenImage[i].Hide();
            }

            for (int i = 0; i < m_RayCastFaseImages.Length; i++)
            {
                m_RayCastFaseImages[i].raycastTarget = false;
            }
        }
    }
}
