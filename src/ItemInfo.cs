/*
 * Serializable inventory item: a name, an ItemType defaulting to Normal, and a small and a big
 * sprite. The name-only constructor leaves both sprites null, and the other leaves the big sprite
 * null unless one is given.
 */
using System;
using UnityEngine;
[Serializable]
public class ItemInfo {
    public string m_ItemName;

    public ItemType m_ItemType;
    public Sprite m_Sprite;
    public Sprite m_BigSprite;

    public ItemInfo(string name, ItemType type = ItemType.Normal)
    {
        m_ItemName = name;
        m_ItemType = type;
    }

    public ItemInfo(string name, Sprite sprite, ItemType type = ItemType.Normal,Sprite bigSprite = null)
    {
        this.m_ItemName = name;
        this.m_Sprite = sprite;
        this.m_ItemType = type;
        this.m_BigSprite = bigSprite;
    }
}
