using System;

/// <summary>
/// 数据表的一行
/// </summary>
[Serializable]
public class GameDataInfo
{
    public string[] Texts;
}
