/*
 * Runs a puzzle where parts are moved between columns: CloseInit computes each column's screen
 * rectangle, ChargeMove drops a released part into the column whose rectangle holds it and keeps
 * only each column's top part clickable, and ChargeCorrect opens the lock once every column
 * matches its m_Key order. OpenInit instead lays the parts out in that solved order, all
 * unclickable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LockHanoiTowerBase : LockBase
{

    public LockHaoiTowerInfo[] m_Infos;

    public HanoiTowerPart[] m_Parts;

    RectTransform m_Trans;

    protected override void OpenInit()
    {

        for (int i = 0; i < m_Parts.Length; i++)
        {
            m_Parts[i].Init();
            m_Parts[i].m_Trigger.raycastTarget = false;
        }

        // Parenting in m_Key order rebuilds the exact arrangement that ChargeCorrect checks for.
        for (int i = 0; i < m_Infos.Length; i++)
        {
            LockHaoiTowerInfo Info = m_Infos[i];
            for (int j = 0; j < Info.m_Key.Length; j++)
            {
                m_Parts[Info.m_Key[j]].m_trans.SetParent(Info.m_VerticalLayout);
            }
        }

        base.OpenInit();
    }


    protected override void CloseInit()
    {
        m_Trans = GetComponent<RectTransform>();

        Vector2 Scale=UIRoot.Instance.transform.localScale;

        for (int i = 0; i < m_Infos.Length; i++)
        {
            // The rectangle spans half the width and three quarters of the height either side of
            // the column, scaled by the UI root because position is in world units; e.g. sizeDelta
            // (200, 400), scale 1 and position (500, 300) give min (400, 0) and max (600, 600).
            Vector2 Pos=m_Infos[i].m_VerticalLayout.position;
            Vector2 Size=new Vector2(m_Infos[i].m_VerticalLayout.sizeDelta.x*Scale.x*0.5f,m_Infos[i].m_VerticalLayout.sizeDelta.y*Scale.y*0.75f);
            m_Infos[i].m_MinPos = Pos - Size;
            m_Infos[i].m_MaxPos = Pos + Size;

            for (int j = 0; j < m_Infos[i].m_MyKey.Count; j++)
            {
                m_Infos[i].m_MyKey[j].Init();
            }
        }
        base.CloseInit();
    }

    public override void LockOpen()
    {
        for (int i = 0; i < m_Parts.Length; i++)
        {
            m_Parts[i].m_Trigger.raycastTarget = false;
        }
        base.LockOpen();
    }

    public void ChargeMove(HanoiTowerPart Item)
    {

        Vector2 SelectPos = Item.m_trans.position;

        int temp1 = -1;

        // The scan stops at the first column whose rectangle starts right of the part, so m_Infos
        // must run left to right; if rectangles overlap, the last match wins.
        for (int i = 0; i < m_Infos.Length; i++)
        {
            if (SelectPos.x < m_Infos[i].m_MinPos.x)
            {
                break;
            }
            else if (SelectPos.x > m_Infos[i].m_MaxPos.x)
            {
                continue;
            }
            temp1 = i;
        }

        if (temp1 == -1)
        {
            return;
        }
        if (SelectPos.y < m_Infos[temp1].m_MinPos.y || SelectPos.y > m_Infos[temp1].m_MaxPos.y)
        {
            return;
        }

        int lastIndex = Item.m_ColIndex;
        m_Infos[lastIndex].m_MyKey.Remove(Item);
        // The old column's new last entry is now its top part, so it becomes clickable again.
        if (m_Infos[lastIndex].m_MyKey.Count > 0)
        {
            m_Infos[lastIndex].m_MyKey[m_Infos[lastIndex].m_MyKey.Count - 1].m_Trigger.raycastTarget = true;
        }
        m_Infos[temp1].m_MyKey.Add(Item);
        Item.m_ColIndex = temp1;

        Item.m_trans.SetParent(m_Infos[temp1].m_VerticalLayout);
        // The newest part becomes the layout's first child, and the part it now covers stops
        // taking clicks.
        Item.m_trans.SetAsFirstSibling();

        if (m_Infos[temp1].m_MyKey.Count >= 2)
        {
            m_Infos[temp1].m_MyKey[m_Infos[temp1].m_MyKey.Count - 2].m_Trigger.raycastTarget = false;
        }

        ChargeCorrect();

    }


    public void ChargeCorrect()
    {
        for (int i = 0; i < m_Infos.Length; i++)
        {

            if (m_Infos[i].m_Key.Length != m_Infos[i].m_MyKey.Count)
            {
                return;
            }

            for (int k = 0; k < m_Infos[i].m_Key.Length; k++)
            {
                if (m_Infos[i].m_Key[k] != m_Infos[i].m_MyKey[k].m_Key)
                {
                    return;
                }
            }
        }
        LockOpen();
    }
}
