/*
 * A box of planks that must be removed in a fixed order. The solved state is saved under
 * m_OperationName. onBattenTouch maps a tap index to 5 - index and accepts it only when that is
 * one below the last accepted value; any other tap is ignored. When no plank is left active, the
 * value 1 is saved and the follow-up images become clickable. Init rebuilds that state by
 * deactivating every plank.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelGloveBox : PanelBase
{
    public int m_Value
    {
        get
        {
            return GameDataManager.GetMissionData(m_OperationName, 0);
        }
        set
        {
            GameDataManager.SaveMissionData(m_OperationName, value.ToString());
        }
    }

    public string m_OperationName;
    public Image[] m_BattenImages;

    public Image[] m_RayCastTrueImages;

    /// <summary>
    /// Starting at 6 means the first accepted tap is index 0 (5 - 0 = 5), then index 1 (4), and so
    /// on up to index 5 (0).
    /// </summary>
    int lastActiveIndex = 6;

    public override void Init()
    {
        base.Init();
        if (m_Value >= 1)
        {
            for (int i = 0; i < m_BattenImages.Length; i++)
            {
                m_BattenImages[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
        }
    }

    public void onBattenTouch(int index)
    {
        int currentActiveIndex =  5 - index;

        //check who is on action!
        if (lastActiveIndex - currentActiveIndex == 1)
        {
            lastActiveIndex = currentActiveIndex;
            // Assumes six planks at indices 0 to 5; this is the same element as
            // currentActiveIndex.
            m_BattenImages[5 - index].gameObject.SetActive(false);
            bool check = true;
            for (int i = 0; i < m_BattenImages.Length; i++)
            {
                if (m_BattenImages[i].gameObject.activeSelf)
                {
                    check = false;
                }
            }

            if (check)
            {
                m_Value = 1;
                for (int i = 0; i < m_RayCastTrueImages.Length; i++)
                {
                    m_RayCastTrueImages[i].raycastTarget = true;
                }
            }
        }
    }
}
