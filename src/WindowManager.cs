/*
 * Creates, caches and looks up UI windows by WindowName. Init starts asynchronous preloading of
 * every window prefab. OpenWindow instantiates a window the first time it is asked for, using a
 * preloaded prefab or loading one synchronously, parents it under the UIRoot panel for its depth,
 * initializes it, and then opens it on every call. Windows are never removed from the dictionary,
 * so closing keeps the instance for reuse and GetWindow still finds closed windows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI窗口管理
/// </summary>
public class WindowManager : MonoBehaviour
{
    /// <summary>
    /// 单例模式实例
    /// </summary>
    static WindowManager m_Instance;

    /// <summary>
    /// 窗口词典
    /// </summary>
    Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();

    /// <summary>
    /// 窗口预设词典
    /// </summary>
    Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// 单例模式实例获取
    /// </summary>
    static public WindowManager Instance
    {
        get
        {
            // Created on demand as a component on GameManager's object.
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        LoadFinishCallBack CallBack = (asset) =>
        {
            lock (m_WindowPrefabDic)
            {
                // A prefab that OpenWindow loaded synchronously before this callback arrives
                // already has its key, so the duplicate is skipped rather than making Add throw.
                if (m_WindowPrefabDic.ContainsKey(asset.name))
                    return;
                m_WindowPrefabDic.Add(asset.name, asset as GameObject);
            }
        };

        //预加载所有窗口Prefabs
        string[] WindowNames = System.Enum.GetNames(typeof(WindowName));
        for (int i = 0; i < WindowNames.Length; i++)
        {
            // Prefabs are looked up by enum member name, so each window's asset must carry its
            // WindowName's exact name.
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, WindowNames[i], CallBack));
        }
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <typeparam name="T">窗口继承类</typeparam>
    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        //存储该窗口
        WindowBase WindowClass;

        //如果窗口并未在所属队列
        if (!m_WindowDic.TryGetValue(Name, out WindowClass))
        {
            // 检查预设是否已经加载
            GameObject WindowInstanceObject = null;
            bool WindowPrefabLoaded;

            lock (m_WindowPrefabDic)
            {
                WindowPrefabLoaded = m_WindowPrefabDic.TryGetValue(Name.ToString(), out WindowInstanceObject);
                //若没加载过预设则加载存储
                if (!WindowPrefabLoaded)
                {
                    WindowInstanceObject = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_WindowPrefabDic.Add(Name.ToString(), WindowInstanceObject);
                }
            }

            WindowClass = GameObject.Instantiate<GameObject>(WindowInstanceObject).GetComponent<WindowBase>();
            //挂载Window并添加到词典
            WindowClass.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)WindowClass.m_Depth], false);
            m_WindowDic.Add(Name, WindowClass);
            //执行窗口自身初始化
            WindowClass.Init(Name);
        }

        //激活该窗口
        WindowClass.Open();
        // Throws InvalidCastException when T does not match the stored window's type.
        return (T)WindowClass;
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void CloseWindow(WindowName Name)
    {
        WindowBase WindowClass;
        if (!m_WindowDic.TryGetValue(Name, out WindowClass))
        {
            Debug.LogWarning("不存在可关闭窗口：" + Name.ToString());
            return;
        }
        WindowClass.Close();
    }

    /// <summary>
    /// 获取窗口
    /// </summary>
    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase WindowClass;
        if (!m_WindowDic.TryGetValue(Name, out WindowClass))
        {
            Debug.LogWarning("不存在已打开窗口：" + Name.ToString());
            // Callers get null for a window that was never opened.
            return null;
        }
        return (T)WindowClass;
    }
}
