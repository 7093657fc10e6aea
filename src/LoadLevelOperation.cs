/*
 * Starts an asynchronous scene load as soon as it is constructed and exposes it as a
 * LoadOperationBase. IsDown runs the optional callback once the load reports done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevelOperation : LoadOperationBase
{
    #region 字段
    protected AsyncOperation m_Request;
    protected System.Action m_CallBack;
    #endregion
    #region 构造函数
    public LoadLevelOperation(string LevelName, LoadSceneMode LoadMode, System.Action CallBack)
    {
        m_Request = SceneManager.LoadSceneAsync(LevelName, LoadMode);
        m_CallBack = CallBack;
    }
    #endregion

    #region 方法
    public override float GetPrograss()
    {
        return m_Request.progress;
    }

    /// <summary>
    /// Each call after completion runs the callback again, so polling should stop at the first
    /// true.
    /// </summary>
    public override bool IsDown()
    {
        if (m_Request.isDone)
        {
            if (m_CallBack != null)
            {
                m_CallBack();
            }
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion
}
