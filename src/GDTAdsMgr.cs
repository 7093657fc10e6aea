/*
 * Forwards banner, cube and interstitial ad calls to GDTAD behind a singleton whose static
 * constructor creates its own GameObject, kept across scene loads. Init passes the ids from
 * AppConst and one second later starts loading all three ad kinds. AdManager checks the load-ready
 * methods before each show.
 */
using System;
public class GDTAdsMgr : UnityEngine.MonoBehaviour
{
    static GDTAdsMgr()
    {
        // Runs once, on first use of the type; if creating the GameObject throws a UnityException,
        // m_Instance stays null.
        try
        {
            UnityEngine.GameObject go = new UnityEngine.GameObject("GDTAdsMgr");
            m_Instance = go.AddComponent<GDTAdsMgr>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        catch (UnityEngine.UnityException)
        {
            UnityEngine.Debug.LogWarning("It looks like you have the " +
               "GDTAdsMgr" + " on a GameObject in your scene. " +
               "Please remove the script from your scene.");
        }
    }
    public static GDTAdsMgr Instance
    {
        get
        {
            // After OnDestroy the instance is not recreated, since the static constructor runs
            // only once, so callers get null with a warning.
            if (m_Instance == null)
            {
                UnityEngine.Debug.LogWarning(" GDTAdsMgr is NUll");
            }
            return m_Instance;
        }
    }

    private static GDTAdsMgr m_Instance;

    private void OnDestroy()
    {
        m_Instance = null;
    }
    private void Start()
    {

    }
    public void Init()
    {
        GDTAD.init(
            AppConst.GDT_AppId,
            AppConst.GDT_BannerAdId,
            AppConst.GDT_CubeAdId,
            AppConst.GDT_InterestitialId
            );
        // The float overload waits one second of scaled time before the loads start.
        CoroutineManager.Instance.DelayStart(1.0f, () =>
        {
            LoadInterteristalAd();
            LoadCubeAd();
            LoadBannerAd();
        });

        return;
    }
    public void LoadBannerAd()
    {
        GDTAD.LoadBannerAd();
    }
    public void ShowBannerAd()
    {
        GDTAD.ShowBannerAd();
    }
    public void HideBannerAd()
    {
        GDTAD.HideBannerAd();
    }
    public void ShowIntertertalAd()
    {
        GDTAD.ShowIntertertalAd();
    }
    public void LoadInterteristalAd()
    {
        GDTAD.LoadInterteristalAd();
    }

    public void ShowCubeAd()
    {
        GDTAD.ShowCubeAd();
    }
    public void HideCubeAd()
    {
        GDTAD.HideCubeAd();
    }
    public void LoadCubeAd()
    {
        GDTAD.LoadCubeAd();
    }

    public bool IsBannerLoadReady()
    {
        return GDTAD.IsBannerLoadReady();
    }
    public bool IsInterstitialLoadReady()
    {
        return GDTAD.IsInterstitialLoadReady();
    }
    public bool IsCubeAdLoadReady()
    {
        return GDTAD.IsCubeAdLoadReady();
    }

    public Action OnInterestitialClose;
    private void InterstitialClose()
    {
        if (OnInterestitialClose != null)
        {
            OnInterestitialClose();
        }
    }
}
