using System;

/// <summary>
/// 一个任务的全部提示
/// </summary>
[Serializable]
public class TipItem
{
    public TipsInfo[] info;
}
