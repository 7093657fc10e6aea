/*
 * Holds a loaded AssetBundle so AssetBundleManager can store it per bundle name.
 */
using UnityEngine;

public class LoadedAssetBundle
{
    public LoadedAssetBundle(AssetBundle AssetBundle)
    {
        m_AssetBundle = AssetBundle;
    }

    public AssetBundle m_AssetBundle
    {
        get;
        set;
    }
}
