/*
 * Lets bag items be placed as numbered jigsaw parts; the lock opens once every part reports
 * m_Complete.
 */
using UnityEngine;
using System;
public class LockJigsawBase : LockBase
{
    public JigsawPart[] m_Parts;

    public string m_PartName;

    public bool m_NeedSetAll;

    protected Window_Bag m_Bag;

    public override void Init(params string[] paramter)
    {
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_Parts.Length; i++)
        {
            m_Parts[i].Init();
        }
        base.Init(paramter);

    }

    public void Btn_SetPart()
    {
        if (m_Bag.m_SelectedItem != null && m_Bag.m_SelectedItem.m_Info.m_ItemName.StartsWith(m_PartName))
        {
            // The name after m_PartName is a 1-based part number: with m_PartName "Piece", item
            // "Piece3" maps to m_Parts[2].
            int temp1 = int.Parse(m_Bag.m_SelectedItem.m_Info.m_ItemName.Replace(m_PartName, string.Empty)) - 1;
            GameDataManager.SaveOperationData("Set" + gameObject.name + m_Parts[temp1]);
            m_Bag.UseItem(true);
            m_Parts[temp1].m_Trigger.Show(true);
            // Last sibling draws the placed part above the others.
            m_Parts[temp1].m_trans.SetAsLastSibling();
        }
    }


    public void ChargeCorrect()
    {
        // Any incomplete part returns early; otherwise the operation is saved before the lock
        // opens.
        for (int i = 0; i < m_Parts.Length; i++)
        {
            if (m_Parts[i].m_Complete == false)
            {
                return;
            }
        }
        GameDataManager.SaveOperationData(m_OpreationName);
        LockOpen();
    }
}
