using System;

/// <summary>
/// 数据表 gamedatas包中的json
/// </summary>
[Serializable]
public class GameDatas
{
    public GameDataInfo[] Infos;
}
