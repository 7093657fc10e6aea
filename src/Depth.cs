/// <summary>
/// 窗口层级 UIRoot.m_WindowPanels的下标
/// </summary>
public enum Depth
{
    Bottom = 0,
    Middle = 1,
    Top = 2,
}
