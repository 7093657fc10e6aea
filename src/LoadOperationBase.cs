/*
 * Lets load operations be yielded from coroutines: MoveNext keeps the enumerator running until
 * IsDown returns true, and Current reports the progress.
 */
using System.Collections;

public abstract class LoadOperationBase : IEnumerator
{
    #region 方法
    public abstract bool IsDown();
    /// <summary>
    /// 加载进度
    /// </summary>
    public abstract float GetPrograss();

    public object Current
    {
        get
        {
            return GetPrograss();
        }
    }
    public virtual bool MoveNext()
    {
        return !IsDown();
    }

    public virtual void Reset()
    {
    }
    #endregion
}
