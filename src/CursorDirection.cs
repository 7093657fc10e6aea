/// <summary>
/// 指引光标移动方向
/// </summary>
public enum CursorDirection
{
    Down,
    Up,
    Left,
    Right,
    LeftDown,
}
