/// <summary>
/// 动画类型
/// </summary>
public enum AnimType
{
    Move,
    PunchRotate,
    Rotate,
    Jump,
    Fade,
}
