/*
 * Pop-up bound to one bag item: Init takes the item name from its first argument and initializes
 * each configured operation, and Close checks those operations to decide whether the item is used
 * up (removed from the bag window and its pop destroyed through MissionManager) or its pop is only
 * closed.
 */
using UnityEngine;

public class BagPopBase : PopBase
{
    public OperationBase[] m_Operations;
    protected bool m_IsDelete = false;

    public string m_BagItemName { get; protected set; }

    public override void Init(params string[] paramter)
    {
        base.Init(paramter);
        if (paramter.Length > 0)
            m_BagItemName = paramter[0];
        for (int i = 0; i < m_Operations.Length; i++)
        {
            m_Operations[i].Init();
        }
    }

    public override void Close()
    {
        base.Close();
        ChargeDelete();
        if (!string.IsNullOrEmpty(m_BagItemName))
        {
            if (m_IsDelete)
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(m_BagItemName);
                MissionManager.Instance.DestroyBagPop(m_BagItemName);
            }
            else
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(m_BagItemName);
            }
        }
            
    }

    public virtual void ChargeDelete()
    {
        // With no operations the item is never consumed, and a single operation that is not yet
        // Open also leaves m_IsDelete as it was.
        if (m_Operations == null || m_Operations.Length <= 0)
            return;

        for (int i = 0; i < m_Operations.Length; i++)
        {
            if (m_Operations[i].m_Value != OpenState.Open)
                return;
        }

        m_IsDelete = true;
    }
}
