/*
 * Returns the request's asset cast with as, so asking for the wrong type gives null.
 */
using UnityEngine;

public partial class LoadAssetOperation
{
    public override T GetAsset<T>()
    {
        return m_Request.asset as T;
    }
}
