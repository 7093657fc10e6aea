/*
 * Lock whose slots each cycle through animated prefabs when clicked; once every slot's index
 * equals m_Key, the lock opens and the optional parent panel closes.
 */
using UnityEngine;

public class LockAinmation : LockBase
{
    public GameObject[] m_Prefabs;
    public int[] m_Key;
    int[] m_MyKey;

    public GameObject m_ParentPanel;

    protected override void OpenInit()
    {
        base.OpenInit();
    }

    protected override void CloseInit()
    {
        // Every slot starts at index 0, and the array is allocated before base.CloseInit wires up
        // the clicks that write into it.
        m_MyKey = new int[m_Key.Length];
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button, 1);
        // Pre-increment then wrap: with three prefabs a slot goes 0, 1, 2, then back to 0, and the
        // result also picks which prefab is shown.
        m_MyKey[index] = (++m_MyKey[index]) % m_Prefabs.Length;
        for (int i = m_Triggers[index].transform.childCount - 1; i >= 0; i--)
        {
            Destroy(m_Triggers[index].transform.GetChild(i).gameObject);
        }
        UGUISpriteAnimation anim = Instantiate(m_Prefabs[m_MyKey[index]]).GetComponent<UGUISpriteAnimation>();
        anim.transform.SetParent(m_Triggers[index].transform, false);
        anim.AutoPlay = true;
        anim.Play();
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
                return;
        }
        LockOpen();

        if (m_ParentPanel != null)
        {
            PanelBase panel = m_ParentPanel.GetComponent<PanelBase>();
            panel.Close();
        }
    }
}
