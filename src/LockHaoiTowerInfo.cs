/*
 * Serializable data for one tower: its vertical layout, target key and current parts.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LockHaoiTowerInfo
{
    public RectTransform m_VerticalLayout;
    public int[] m_Key;
    public List<HanoiTowerPart> m_MyKey;

    internal Vector2 m_MaxPos;
    internal Vector2 m_MinPos;
}
