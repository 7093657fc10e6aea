/*
 * Loads AssetBundles from StreamingAssets/AssetBundles/<platform>/, either at once or
 * asynchronously, and keeps each loaded bundle keyed by its AssetBundleNames value. Async requests
 * wait in m_AssetBundleRequests until Update moves each finished one into m_LoadedAssetBundles,
 * and asset and scene loads work only for bundles in that loaded set. Init must run first, since
 * it sets the folder path and reads the manifest bundle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleManager : MonoBehaviour
{
    static AssetBundleManager m_Instance;
    public static AssetBundleManager Instance
    {
        get
        {
            // Created lazily on the GameManager object, like the other managers.
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
            }
            return m_Instance;
        }
    }
    public bool IsLoadAseetBundle
    {
        get
        {
            // True while any asynchronous bundle load is still pending.
            return m_AssetBundleRequests.Count > 0;
        }
    }
    #region 字段
    public const string AssetBundlesFodlerName = "AssetBundles";
    /// <summary>
    /// Folder path with a trailing slash; a bundle's file is this path plus its enum name.
    /// </summary>
    string m_LoadingAssetPath;
    AssetBundleManifest m_AssetBundleManifest;
    Dictionary<AssetBundleNames, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<AssetBundleNames, LoadedAssetBundle>();
    Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();
    #endregion

    /// <summary>
    /// Names the per-platform bundle folder; the editor and any unlisted platform fall back to
    /// Android.
    /// </summary>
    public static string GetPlatformName()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
                return "OSX";
            default:
                return "Android";
        }
    }

    /// <summary>
    /// Returns false with a null bundle when the name has not finished loading.
    /// </summary>
    public bool GetLoadedAssetBundle(AssetBundleNames AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
    {
        LoadedAssetBundle = null;
        if (!m_LoadedAssetBundles.TryGetValue(AssetBundleName, out LoadedAssetBundle))
        {
            return false;
        }
        return true;
    }

    public void Init()
    {
        // On Android, for example, this yields <streamingAssetsPath>/AssetBundles/Android/, and
        // the manifest is read from the bundle file named Android inside it.
        m_LoadingAssetPath = System.IO.Path.Combine(Application.streamingAssetsPath, AssetBundlesFodlerName);
        m_LoadingAssetPath = System.IO.Path.Combine(m_LoadingAssetPath, GetPlatformName()) + "/";
        m_AssetBundleManifest = AssetBundle.LoadFromFile(m_LoadingAssetPath + AssetBundleManager.GetPlatformName()).LoadAsset<AssetBundleManifest>("AssetBundleManifest");
    }

    /// <summary>
    /// Returns null when the bundle is already loaded and the pending request when one exists, so a
    /// bundle is never requested twice; callers must allow for null.
    /// </summary>
    public AssetBundleCreateRequest LoadAssetBundleAsync(AssetBundleNames assetBundleName)
    {
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return null;
        }
        AssetBundleCreateRequest request;
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
        {
            return request;
        }
        // Concatenating the enum writes its member name, which must match the bundle file name.
        request = AssetBundle.LoadFromFileAsync(m_LoadingAssetPath + assetBundleName);
        m_AssetBundleRequests.Add(assetBundleName, request);
        return request;
    }

    /// <summary>
    /// Loads synchronously, but if an async request is pending it returns at once, and the bundle
    /// becomes usable only after Update moves it.
    /// </summary>
    public void LoadAssetBundle(AssetBundleNames assetBundleName)
    {
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return;
        }
        AssetBundleCreateRequest request;
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
        {
            return;
        }
        var bundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName);
        m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(bundle));
    }

    void Update()
    {
        // Finished keys are collected and removed after the loop because a Dictionary can't be
        // changed while it is being enumerated.
        List<AssetBundleNames> aKeys = new List<AssetBundleNames>();
        foreach (var item in m_AssetBundleRequests)
        {
            if (item.Value.isDone)
            {
                m_LoadedAssetBundles.Add(item.Key, new LoadedAssetBundle(item.Value.assetBundle));
                aKeys.Add(item.Key);
            }
        }
        for (int i = 0; i < aKeys.Count; i++)
        {
            m_AssetBundleRequests.Remove(aKeys[i]);
        }
    }

    /// <summary>
    /// Needs the bundle already loaded; otherwise it logs an error and returns null.
    /// </summary>
    public T LoadAsset<T>(AssetBundleNames AssetBundleName, string AssetName) where T : Object
    {
        LoadedAssetBundle assetBundle;
        if (GetLoadedAssetBundle(AssetBundleName, out assetBundle))
        {
            return assetBundle.m_AssetBundle.LoadAsset<T>(AssetName);
        }
        Debug.LogError("There is no asset with name \"" + AssetName + "\" in loadedAssetBundle " + AssetBundleName);
        return null;
    }

    /// <summary>
    /// Returns null when the bundle isn't loaded; otherwise the operation can be yielded, and
    /// CallBack gets the asset when IsDown sees the request done.
    /// </summary>
    public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames AssetBundleName, string AssetName, LoadFinishCallBack CallBack = null) where T : Object
    {
        LoadAssetOperationBase loadOpertion = null;
        LoadedAssetBundle assetBundle;
        if (GetLoadedAssetBundle(AssetBundleName, out assetBundle))
        {
            loadOpertion = new LoadAssetOperation(assetBundle.m_AssetBundle.LoadAssetAsync<T>(AssetName), CallBack);
        }
        return loadOpertion;
    }

    /// <summary>
    /// The bundle only has to be loaded; the scene itself is loaded by name through SceneManager.
    /// </summary>
    public void LoadLevel(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single)
    {
        if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
        {
            SceneManager.LoadScene(LevelName, LoadMode);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
        }
    }
    /// <summary>
    /// Returns null when the bundle isn't loaded; otherwise the scene load starts as the operation
    /// is constructed.
    /// </summary>
    public LoadOperationBase LoadLevelAsync(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single, System.Action CallBack = null)
    {
        LoadOperationBase loadOpertion = null;
        if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
        {
            loadOpertion = new LoadLevelOperation(LevelName, LoadMode, CallBack);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
        }
        return loadOpertion;
    }
}
