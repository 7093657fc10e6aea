/*
 * Adds typed access to the loaded asset on top of the progress and completion contract of
 * LoadOperationBase.
 */
using UnityEngine;

public abstract class LoadAssetOperationBase : LoadOperationBase
{
    /// <summary>
    /// 获取加载的资源
    /// </summary>
    public abstract T GetAsset<T>() where T : Object;
}
