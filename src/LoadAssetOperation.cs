/*
 * Wraps an AssetBundleRequest as a LoadOperationBase so a coroutine can yield on it until it is
 * done. IsDown reports completion and hands the loaded asset to the optional callback.
 */
using UnityEngine;

public partial class LoadAssetOperation : LoadAssetOperationBase
{
    #region 字段
    protected AssetBundleRequest m_Request;
    protected LoadFinishCallBack m_CallBack;
    #endregion
    #region 构造函数
    public LoadAssetOperation(AssetBundleRequest Request)
    {
        m_Request = Request;
    }
    public LoadAssetOperation(AssetBundleRequest Request, LoadFinishCallBack CallBack)
    {
        m_Request = Request;
        m_CallBack = CallBack;
    }
    #endregion

    #region 方法
    public override float GetPrograss()
    {
        return m_Request.progress;
    }

    /// <summary>
    /// Each call after completion invokes the callback again; a coroutine yielding on the operation
    /// stops asking after the first true.
    /// </summary>
    public override bool IsDown()
    {
        if (m_Request.isDone)
        {
            if (m_CallBack != null)
            {
                m_CallBack(m_Request.asset);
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
