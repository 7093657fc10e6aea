/*
 * Drives one slot of a bag window. Init caches the owning Window_Bag, the icon transform and the
 * outline, then Refresh fills the slot from an ItemInfo and Clear empties it. Clicks go through
 * Btn_ItemClick to the bag window, while Select and UnSelect switch the outline, scale and
 * background sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagItem : MonoBehaviour
{
    public Image m_Trigger;
    public Image m_Icon;

    public Sprite m_SelectImageBg;
    public Sprite m_DefaultImageBg;


    private Outline m_OutLine;

    public ItemInfo m_Info { private set; get; }
    public Window_Bag m_Window_Bag { private set; get; }
    public RectTransform m_IconTrans { private set; get; }

    public void Init(Window_Bag bag)
    {
        m_Window_Bag = bag;
        m_IconTrans = m_Icon.rectTransform;
        m_OutLine = m_Icon.GetComponent<Outline>();
    }


    public void Refresh(ItemInfo info)
    {
        m_Info = info;
        m_Icon.sprite = info.m_Sprite;
        m_Trigger.raycastTarget = true;
        if (gameObject.activeInHierarchy == false)
        {
            gameObject.SetActive(true);
        }
    }

    public void Clear()
    {
        m_Info = null;
        m_Icon.enabled = false;
        // With raycasts off, the trigger no longer catches clicks, so an empty slot cannot start a
        // selection.
        m_Trigger.raycastTarget = false;
        m_Trigger.sprite = m_DefaultImageBg;
    }

    public void UnSelect()
    {
        m_OutLine.enabled = false;
        m_IconTrans.localScale = new Vector3(1, 1, 1);
        m_Trigger.sprite = m_DefaultImageBg;
    }

    /// <summary>
    /// Needs Refresh first, because m_Info.m_ItemName is read for the top hint; the icon grows to
    /// 1.25 times its size and UnSelect sets it back to 1.
    /// </summary>
    public void Select()
    {
        m_OutLine.enabled = true;
        m_IconTrans.localScale = new Vector3(1.25f, 1.25f, 1.25f);
        UIRoot.Instance.ShowTop(m_Info.m_ItemName);

        m_Trigger.sprite = m_SelectImageBg;
    }

    public void Btn_ItemClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        if (m_Info == null)
        {
            return;
        }
        m_Window_Bag.SelectItem(this);
    }
}
