/*
 * Boots the game and switches between the start screen and missions. Start sets up, in order,
 * settings, every asset bundle, language, sound, the UIRoot prefab, windows, missions, purchases
 * and ads, then opens the start window. A server request runs beside this to set ad and time
 * flags. StartMission, GoTo and BackToStart move between the start screen and a mission's windows.
 * On return from the background, time is paused unless a purchase is running.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 游戏入口 挂在场景根物体上 负责启动与任务切换
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GameManager to wake is the one returned.
    /// </summary>
    public static GameManager Instance { get; private set; }

    [Serializable]
    class ServerInfo
    {
        public long time;
        public int showad;
    }

    void Awake()
    {
        Instance = this;
        // Keeps this object, and so Instance, alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        GameDataManager.Init();
        AssetBundleManager.Instance.Init();
        // Every AssetBundleNames value is loaded here before the UIRoot prefab is instantiated
        // from the prefabs bundle.
        foreach (AssetBundleNames name in Enum.GetValues(typeof(AssetBundleNames)))
        {
            AssetBundleManager.Instance.LoadAssetBundle(name);
        }
        LanguageManager.Instance.Init();
        SoundManager.Instance.Init();

        GameObject root = Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot"));
        root.GetComponent<UIRoot>().Init();

        WindowManager.Instance.Init();
        MissionManager.Instance.Init();
        IAPManager.Instance.Init();
        AdManager.Instance.Init();
        // The coroutine returns at its first yield, so Window_Start is opened before any reply,
        // and GetServerInfo can then look it up.
        StartCoroutine(GetServerInfo());

        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        UIRoot.Instance.CloseLoading(true);
    }

    /// <summary>
    /// 向服务器请求时间与是否显示广告 失败则不设置
    /// </summary>
    IEnumerator GetServerInfo()
    {
        // 系统语言为中文(1)时用国内地址
        bool chinese = LanguageManager.Instance.GetNowLanguage() == 1;
        using (UnityWebRequest request = UnityWebRequest.Get(chinese ? AppConst.AdUrlCN : AppConst.AdUrl))
        {
            yield return request.SendWebRequest();
            // On error the method stops early: ServerBackInfo stays false and IsShowAd keeps its
            // old value.
            if (!string.IsNullOrEmpty(request.error))
            {
                Debug.Log("Server info failed: " + request.error);
                yield break;
            }
            ServerInfo info = JsonUtility.FromJson<ServerInfo>(request.downloadHandler.text);
            GameDataManager.ServerTime = info.time;
            GameDataManager.IsShowAd = info.showad == 1;
            GameDataManager.ServerBackInfo = true;
            if (GameDataManager.IsShowAd)
                WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).m_MoreGameTrigger.enabled = true;
        }
    }

    /// <summary>
    /// 切回游戏时 不在购买中则暂停并打开暂停界面(方形banner)
    /// </summary>
    void OnApplicationPause(bool Pause)
    {
        // Unity passes true when going to the background and false on return, so the pause only
        // runs on return and is skipped during a purchase.
        if (Pause || IAPManager.Instance.m_IsPurchasing)
            return;
        GameTimeScale(0);
        AdManager.Instance.ShowRectBanner();
    }

    /// <summary>
    /// 开始任务
    /// </summary>
    public void StartMission(int MissionIndex)
    {
        MissionManager.Instance.m_MissionNowInt = MissionIndex;
        // The mission save is loaded before the common and bag windows open, so they open on the
        // new mission's data.
        GameDataManager.LoadMissionData(MissionIndex);
        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag).ResetBagInfo();
        // The index is cast straight to MissionName, so 0 opens Mission1.
        MissionManager.Instance.OpenMission((MissionName)MissionIndex);
    }

    /// <summary>
    /// 前往任务 Finish时记录完成并解锁
    /// </summary>
    public void GoTo(int MissionIndex, bool Finish)
    {
        if (Finish)
        {
            GameDataManager.SaveSetting("Mission" + MissionIndex + "Finish", "1");
            GameDataManager.SaveSetting("Mission" + MissionIndex, "1");
            // For GoTo(3, true) this saves Mission3Finish=1 and Mission3=1, sets LastMission to 2,
            // then starts mission 3.
            GameDataManager.LastMission = MissionIndex - 1;
        }
        StartMission(MissionIndex);
    }

    /// <summary>
    /// 回到开始界面
    /// </summary>
    public void BackToStart()
    {
        if (MissionManager.Instance.m_MissionNow != null)
            MissionManager.Instance.CloseMissionNow();
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Chat);
        UIRoot.Instance.m_Guide.gameObject.SetActive(false);
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    public void GameTimeScale(float Scale)
    {
        Time.timeScale = Scale;
    }
}
