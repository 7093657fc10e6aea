using System;

/// <summary>
/// 一条提示 condition为逗号分隔的操作键
/// </summary>
[Serializable]
public class TipsInfo
{
    public string condition;
    public bool unlock;
    public int useGold;
    public string picName;
}
