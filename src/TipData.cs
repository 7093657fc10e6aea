using System;

/// <summary>
/// 提示数据 M1~M3对应任务1~3
/// </summary>
[Serializable]
public class TipData
{
    public TipItem M1;
    public TipItem M2;
    public TipItem M3;
}
