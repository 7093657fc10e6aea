/// <summary>
/// 窗口名 也是窗口预设的名字
/// </summary>
public enum WindowName
{
    /// <summary>
    /// Window_Start has the underlying value 0, and each member after it counts up by one.
    /// </summary>
    Window_Start,
    Window_Common,
    Window_Bag,
    Window_Chat,
    Window_CW,
    Window_Store,
    Window_Setting,
    Window_Tips,
    Window_Pause,
    Window_AlreadyBuyTip,
    Window_Aprise,
}
