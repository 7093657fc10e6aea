/// <summary>
/// 物品类型
/// </summary>
public enum ItemType
{
    Normal,
    Tip,
    Combi,
    Split,
    BagPop,
}
