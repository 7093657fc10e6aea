/*
 * Lets bag items be placed into slots: m_MyKey holds, per slot, the index in m_ItemNames of the
 * item placed there, or -1 when empty, and each slot is saved separately. With m_CanGet, any
 * listed item fits any slot and shows its sprite, and clicking a filled slot returns the item to
 * the bag; without it, a slot only takes its own item and its trigger then hides. The lock opens
 * once slot i holds item i for every slot.
 */
using UnityEngine;

public class LockSetItemBase : LockBase
{

    public string[] m_ItemNames;

    public Sprite[] m_ItemSprites;

    public bool m_CanGet;

    int[] m_MyKey;

    Window_Bag m_Bag;

    protected override void CloseInit()
    {

        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);



        m_MyKey = new int[m_Triggers.Length];

        for (int i = 0; i < m_MyKey.Length; i++)
        {
            // A slot with no saved value reads as -1, meaning empty.
            int temp1 = GameDataManager.GetMissionData(m_OpreationName + "Set" + i, -1);
            m_MyKey[i] = temp1;
        }

        if (m_CanGet)
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {

                if (m_MyKey[i] == -1)
                {
                    continue;
                }

                m_Triggers[i].sprite = m_ItemSprites[m_MyKey[i]];
                m_Triggers[i].SetNativeSize();
                m_Triggers[i].Visiable();
            }
        }
        else
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != -1)
                {
                    m_Triggers[i].Visiable(false);
                }


            }

        }



        base.CloseInit();
    }


    public override void Btn_TriggerClick(int index)
    {

        SoundManager.Instance.PlayEffect(SoundName.button);

        if (m_MyKey[index] == -1)
        {
            if (m_Bag.m_SelectedItem == null)
            {
                return;
            }
            string rItemName = m_Bag.m_SelectedItem.m_Info.m_ItemName;
            int Key = 0;
            bool OK = false;

            // Key ends as the index of the selected item's name; if nothing matches, the method
            // returns and the item stays in the bag.
            for (; Key < m_ItemNames.Length; Key++)
            {
                if (m_ItemNames[Key] == rItemName)
                {
                    OK = true;
                    break;
                }
            }

            if (OK == false)
            {
                return;
            }

            if (m_CanGet)
            {
                m_Triggers[index].sprite = m_ItemSprites[Key];
                m_Triggers[index].SetNativeSize();
                m_Triggers[index].Show();
            }
            else
            {
                // Without m_CanGet, slot 2 only accepts m_ItemNames[2].
                if (Key != index)
                {
                    return;
                }
                else
                {
                    m_Triggers[index].Show(false);
                }

            }

            GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, Key.ToString());
            m_Bag.UseItem(true);
            m_MyKey[index] = Key;

            // Solved only when each slot holds the item of the same index: with items {A, B},
            // placing B in slot 0 stores 1 there and the check fails.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != i)
                {
                    return;
                }
            }

            LockOpen();


        }
        else
        {

            // Taking an item back gives the bag its info, clears the saved slot and marks the slot
            // empty again.
            ItemInfo item1 = GameDataManager.GetItemInfo(m_ItemNames[m_MyKey[index]]);
            m_Bag.GetItem(item1);
            GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, string.Empty);
            m_MyKey[index] = -1;
            m_Triggers[index].Hide();
        }


    }
}
