/*
 * Base behaviour shared by the UI windows. Init records the window's identifier and Open activates
 * the object and brings it to the front. Close deactivates it, and the close button plays a click
 * sound before calling Close.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public Depth m_Depth;
    public WindowName m_WindowName { get; private set; }

    /// <summary>
    /// 界面初始化
    /// </summary>
    /// <param name="Name">窗口名</param>
    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    public virtual void Open()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        // Moving the window to the last sibling makes it draw above its siblings, so a window that
        // is already open still comes to the front when it is opened again.
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public virtual void Close()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 关闭窗口-按钮
    /// </summary>
    public void Btn_CloseWindow()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
    }
}
