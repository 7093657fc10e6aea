/*
 * Manages the game's UI layers from a MonoBehaviour singleton that attaches itself to
 * GameManager's object on first access. Missions run one at a time: OpenMission closes the current
 * one, then reuses a cached screen or instantiates one from a cached or bundle-loaded prefab. Main
 * panels go on a stack and close in reverse order, optionally behind a black fade. Pop-ups,
 * including bag pop-ups loaded by name, sit in an ordered open list whose last entry is the top,
 * and every open or close recomputes the shared backdrop. Init must run first so the parent panels
 * are known.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 整个游戏Ui界面的管理
/// </summary>
public class MissionManager : MonoBehaviour
{
    #region 变量 Variable
    private static MissionManager m_Instance;
    /// <summary>
    /// 脚本单例
    /// </summary>
    public static MissionManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Attaching to GameManager's object ties this component to that object's lifetime
                // and lets it run coroutines.
                m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 当前任务界面
    /// </summary>
    public MissionBase m_MissionNow { get; private set; }

    private Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();

    /// <summary>
    /// 弹窗存储字典 已经加载过的窗口
    /// </summary>
    private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();
    /// <summary>
    /// 关卡储存字典 已经加载过的任务
    /// </summary>
    private Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();

    /// <summary>
    /// 游戏物体存储 只包括已经读取到内存中的物体
    /// </summary>
    private Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// 主界面栈
    /// </summary>
    private Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();

    /// <summary>
    /// 当前打开的所有弹窗 唯一值 如果重复打开直接提前到最后
    /// </summary>
    private List<PopBase> m_OpenedPops = new List<PopBase>();

    /// <summary>
    /// 主要显示层
    /// </summary>
    public RectTransform m_MissionPanel { get; private set; }
    public RectTransform m_PopPanel { get; private set; }
    public int m_MissionNowInt;
    #endregion

    #region 公用方法 Public Method
    /// <summary>
    /// 管理类初始化 以便玩家可以快速切换窗口
    /// </summary>
    public void Init()
    {
        // Takes the parent transforms from UIRoot, which must already be set up, then starts one
        // async load per MissionName so later OpenMission calls can skip the synchronous bundle
        // load.
        m_MissionPanel = UIRoot.Instance.m_MissionPanel;
        m_PopPanel = UIRoot.Instance.m_PopPanel;

        //加载全部窗口存储
        LoadFinishCallBack tempLoadFinishCallBack = (asset) =>
        {
            // Names already present are skipped, because OpenMission may have loaded the same
            // prefab synchronously before this callback ran.
            lock (m_MissionPrefabDic)
            {
                if (m_MissionPrefabDic.ContainsKey(asset.name))
                    return;
                m_MissionPrefabDic.Add(asset.name, asset as GameObject);
            }
        };
        //加载所有窗口
        string[] tempMissionNames = Enum.GetNames(typeof(MissionName));

        for (int i = 0; i < tempMissionNames.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, tempMissionNames[i], tempLoadFinishCallBack));
        }
    }

    /// <summary>
    /// 游戏界面退出的时候 需要摧毁所有的gameobj 避免游戏再次开始的时候 保留部分的物体还使用前面的数据
    /// </summary>
    public void ClearAll()
    {
        // Only instantiated objects are destroyed; loaded prefabs stay in m_MissionPrefabDic for
        // reuse.
        foreach (var item in m_BagPopDic)
        {
            Destroy(item.Value.gameObject);
        }
        foreach (var item in m_MissionDic)
        {
            Destroy(item.Value.gameObject);
        }
        foreach (var item in m_PopDic)
        {
            Destroy(item.Value.gameObject);
        }

        m_BagPopDic.Clear();
        m_MissionDic.Clear();
        m_PopDic.Clear();
    }
    #region Window窗口操作

    /// <summary>
    /// 打开任务
    /// </summary>
    public void OpenMission(MissionName Name)
    {
        UIRoot.Instance.ShowLoading(true);
        if (m_MissionNow != null)
        {
            CloseMissionNow();
        }
        MissionBase tempMission;
        if (!m_MissionDic.TryGetValue(Name, out tempMission))
        {
            //字典中没有
            //    取在物体内存找
            GameObject tempGameObj;
            // If the async load from Init has not finished, the prefab is loaded synchronously and
            // cached here; the later async callback finds the name and skips it.
            lock (m_MissionPrefabDic)
                if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out tempGameObj))
                {
                    //再从AssetBundle中找
                    tempGameObj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_MissionPrefabDic.Add(Name.ToString(), tempGameObj);
                }
            Debug.Log("====================>" + tempGameObj);
            tempMission = Instantiate(tempGameObj).GetComponent<MissionBase>();
            tempMission.transform.SetParent(m_MissionPanel, false);
            // Init runs once per instance, when it is created; reopening a cached mission calls
            // only Open.
            tempMission.Init(Name);
            m_MissionDic.Add(Name, tempMission);
        }
        m_MissionNow = tempMission;
        tempMission.Open();
    }

    /// <summary>
    /// 关闭当前任务界面
    /// </summary>
    public void CloseMissionNow()
    {
        m_MissionNow.Close();
        // Missions flagged m_CloseDestroy are destroyed and dropped from the cache so the next
        // OpenMission builds a fresh one; all others stay cached.
        if (m_MissionNow.m_CloseDestroy)
        {
            m_MissionDic.Remove(m_MissionNow.m_MissionName);
            Destroy(m_MissionNow.gameObject);
        }
        m_MissionNow = null;
    }
    #endregion

    #region Panel主界面

    /// <summary>
    /// 打开主界面
    /// </summary>
    public void OpenPanel(PanelBase PanelBase)
    {
        //主界面管理 推进栈
        m_PanelCloseStacks.Push(PanelBase);

        // m_IsDrakOpenClose[0] selects the fade: the panel opens inside the ShowBlack callback,
        // followed by HideBlack; otherwise it opens at once.
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Open();
                UIRoot.Instance.HideBlack();
            });
        }
        else
        {
            PanelBase.Open();
        }

    }

    /// <summary>
    ///  关闭主界面 
    /// </summary>
    public void ClosePanel()
    {
        // Pops the most recently opened panel; Stack.Pop throws if the stack is empty.
        PanelBase tempPanel = m_PanelCloseStacks.Pop();

        if (tempPanel.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                tempPanel.Close();
                UIRoot.Instance.HideBlack();
            });
        }
        else
        {
            tempPanel.Close();
        }

    }

    /// <summary>
    /// 直接关闭所有面板 主要用于退出游戏
    /// </summary>
    public void CloseAllPanel()
    {
        while (m_PanelCloseStacks.Count > 0)
        {
            PanelBase tempPanel = m_PanelCloseStacks.Pop();
            // Sound is switched off for each panel and no fade is used, so every stacked panel
            // closes at once.
            tempPanel.m_ClosePlaySound = false;
            tempPanel.Close();
        }
    }
    #endregion

    #region PopUp弹窗

    public void OpenPop(PopBase PopBase)
    {
        // A pop-up is registered by GameObject name and reparented under m_PopPanel the first
        // time; later opens reuse the entry.
        if (!m_PopDic.ContainsKey(PopBase.name))
        {
            m_PopDic.Add(PopBase.name, PopBase);
            PopBase.transform.SetParent(m_PopPanel, false);
        }
        m_PopPanel.anchoredPosition = new Vector2(-50, 0);
        // Remove then Add keeps each pop-up in the list once and moves a reopened one to the top.
        // The backdrop flag is the OR of m_ShowFg over all open pop-ups, sized from the new top:
        // opening A (m_ShowFg true) then B (false) still shows it, because A is open.
        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);
        bool tempShowFg = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            tempShowFg |= m_OpenedPops[i].m_ShowFg;
        }
        UIRoot.Instance.ShowPops(tempShowFg, PopBase.GetComponent<RectTransform>().sizeDelta);
        PopBase.Open();
    }

    public void OpenBagPop(string BagPopName)
    {
        BagPopBase tempBagPop;

        if (!m_BagPopDic.TryGetValue(BagPopName, out tempBagPop))
        {
            var tempGo = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, BagPopName);
            tempBagPop = Instantiate(tempGo).GetComponent<BagPopBase>();
            m_BagPopDic.Add(BagPopName, tempBagPop);
            tempBagPop.Init(BagPopName);
            tempBagPop.transform.SetParent(m_PopPanel, false);
        }
        m_OpenedPops.Remove(tempBagPop);
        m_OpenedPops.Add(tempBagPop);
        bool tempShowFg = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            tempShowFg |= m_OpenedPops[i].m_ShowFg;
        }
        UIRoot.Instance.ShowPops(tempShowFg, tempBagPop.GetComponent<RectTransform>().sizeDelta);
        tempBagPop.Open();
    }

    public void ClosePop()
    {
        // The top pop-up is closed and removed, so the list must not be empty. Afterwards either
        // all pop-up UI is hidden or the backdrop is recomputed for the remaining pop-ups and
        // sized to the new top.
        m_OpenedPops[m_OpenedPops.Count - 1].Close();
        m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
        if (m_OpenedPops.Count <= 0)
            UIRoot.Instance.HidePops();
        else
        {
            bool tempShowFg = false;
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                tempShowFg |= m_OpenedPops[i].m_ShowFg;
            }
            UIRoot.Instance.ShowPops(tempShowFg, m_OpenedPops[m_OpenedPops.Count - 1].GetComponent<RectTransform>().sizeDelta);
        }
    }

    public void CloseAllPop()
    {
        // Pop-ups close in opening order; instances stay cached in m_PopDic and m_BagPopDic.
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            m_OpenedPops[i].Close();
        }
        m_OpenedPops.Clear();
        UIRoot.Instance.HidePops();
    }

    /// <summary>
    /// 摧毁背包弹窗
    /// </summary>
    public void DestroyBagPop(string Name)
    {
        // Removing the cache entry makes the next OpenBagPop with this name instantiate a new
        // copy; m_OpenedPops is left unchanged.
        if (m_BagPopDic.ContainsKey(Name))
        {
            Destroy(m_BagPopDic[Name].gameObject);
            m_BagPopDic.Remove(Name);
        }
    }

    #endregion


    #endregion
}
