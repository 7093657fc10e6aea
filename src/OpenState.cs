/// <summary>
/// 操作状态 与操作的整数值比较
/// </summary>
public static class OpenState
{
    public const int Open = 1;
}
