/*
 * Chooses and shows ads from AdMob, Unity Ads, Vungle and the GDTAdsMgr wrapper, switching
 * provider priority on whether the system language is Simplified Chinese. Init starts every SDK
 * and preloads the AdMob banners and interstitial, and the load callbacks set the readiness flags
 * that the show methods check. Update runs an interstitial cooldown that raises interstitialOK,
 * and ShowAd restarts it. Reward ads store the caller's callback in handleFinished and pause game
 * time; the Unity Ads or Vungle completion callbacks run it once and resume time.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Seconds left before interstitialOK is raised; Update counts it down and ShowAd resets it to
    /// AppConst.NormalAdCd.
    /// </summary>
    public float attackTimer = AppConst.NormalAdCd;
    /// <summary>
    /// Raised in Update when the cooldown runs out; ShowInterAd clears it after it starts an ad.
    /// </summary>
    public bool interstitialOK = false;
    /// <summary>
    /// Set once the AdMob bottom banner has loaded; every AdMob bottom banner show is gated on it.
    /// </summary>
    public bool bannerViewInitOk = false;

    static AdManager m_Instance;
    public static AdManager Instance
    {
        get
        {
            // Created lazily as a component on the GameManager object on first access, so
            // GameManager.Instance must already exist.
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Reward callback of the current reward request; ShowAd clears it so an interstitial finish
    /// grants nothing, and each completion handler clears it after running it.
    /// </summary>
    private System.Action handleFinished;
    /// <summary>
    /// Fallback run when a Unity Ads reward video fails; only the Unity Ads path of ShowRewardAd
    /// sets it.
    /// </summary>
    private System.Action handleFailed;

    private void Update()
    {
        // Once ads are bought or turned off by the server the cooldown stops, and interstitialOK
        // keeps its current value.
        if (GameDataManager.IsBuyAd || !GameDataManager.IsShowAd)
        {
            return;
        }
        if (attackTimer > 0)
            attackTimer -= Time.deltaTime;

        // Clamp at zero so the flag is raised once; e.g. 0.01 s left and a 0.016 s frame give
        // -0.006, which becomes 0 with interstitialOK true.
        if (attackTimer < 0)
        {
            attackTimer = 0;
            interstitialOK = true;
        }
    }
    public void Init()
    {
        // Unity Ads starts only on supported platforms outside the editor; the second argument
        // turns test mode off.
        if (Advertisement.isSupported && !Application.isEditor)
        {
            Advertisement.Initialize(AppConst.UnityAdId, false);
            Debug.Log("UnityAd 初始化");
        }
        // 初始化AdMob.
        MobileAds.Initialize("ca-app-pub-0000000000000000~0000000000");
        // Screen.dpi / 160 gives the density factor, with 1 when the dpi is reported as 0. A
        // canvas scale of 1.5 at 480 dpi gives density 3, so the rect banner becomes 600*1.5/3 =
        // 300 by 500*1.5/3 = 250.
        float dpi = Screen.dpi > 0 ? Screen.dpi / 160 : 1;
        // Must be set before LoadAdmobRectBanner, which builds the view at this size; UIRoot's
        // canvas has to exist by now.
        m_MobRectSize = new AdSize((int)(600 * UIRoot.Instance.m_Canvas.scaleFactor / dpi), (int)(500 * UIRoot.Instance.m_Canvas.scaleFactor / dpi));

        LoadAdmobRectBanner();
        LoadAdmobInter();
        LoadAdmobBanner();

        // Subscribed before Vungle init so no finish event is missed; this one handler serves both
        // Vungle placements.
        Vungle.onAdFinishedEvent += onVungleInterFinishedEvent;
        Vungle.init(AppConst.VungleId, AppConst.VungleAdIds);

        Vungle.loadAd(AppConst.VungleAdIds[0]);//插屏
        Vungle.loadAd(AppConst.VungleAdIds[1]);//奖励视频

        GDTAdsMgr.Instance.Init();
    }

    #region  AdMob
    /// <summary>
    /// Event kinds that the AdMob reward callbacks record in m_AdmobInfos.
    /// </summary>
    private enum ADMobInfo
    {
        InterClosed,
        RewardClosed,
        Reward,
        RectBannerLoaded,
        RectBannerFailedToLoad
    }

    /// <summary>
    /// Starting size only; Init recomputes it from the canvas scale and screen density.
    /// </summary>
    AdSize m_MobRectSize = new AdSize(600, 500);
    Queue<ADMobInfo> m_AdmobInfos = new Queue<ADMobInfo>();

    private InterstitialAd m_MobInterstitial;
    internal BannerView m_MobRectBanner;
    internal BannerView m_MobBannerView;
    internal bool m_MobRectLoaded = false;

    /// <summary>
    /// Whole seconds since startup at which the AdMob interstitial last closed or failed to load.
    /// </summary>
    int m_Timer;
    #endregion
    #region 展示方法
    /// <summary>
    /// Used on pause: shows the centered rect ad from whichever provider is ready, then opens the
    /// pause window.
    /// </summary>
    public void ShowRectBanner()
    {
        Debug.Log("Pause Show Rect Banner IsBuyAd:" + GameDataManager.IsBuyAd + " ServerShowAd:" + GameDataManager.IsShowAd + " MobRectBannerLoaded:" + m_MobRectLoaded);
        ShowCenterRectBanner();
        WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
    }
    /// <summary>
    /// Every AdMob load uses a request built here, which registers the simulator and two devices as
    /// test devices.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice("00000000000000000000000000000001")
                .AddTestDevice("00000000000000000000000000000002")
                .Build();
    }
    #region 初始化Admob
    /// <summary>
    /// Public so the rect banner can be reloaded; it clears the loaded flag, replaces any earlier
    /// view, and hides the new one so it stays invisible until ShowRectAd.
    /// </summary>
    public void LoadAdmobRectBanner()
    {
        Debug.Log("AdMob 方形banner 初始化加载 Size Width:" + m_MobRectSize.Width + " Height:" + m_MobRectSize.Height);
        m_MobRectLoaded = false;
        if (m_MobRectBanner != null)
        {
            m_MobRectBanner.Destroy();
        }
        m_MobRectBanner = new BannerView(AppConst.MobRectBannderId, m_MobRectSize, AdPosition.Center);
        m_MobRectBanner.OnAdLoaded += OnMobRectBannerLoaded;
        m_MobRectBanner.OnAdFailedToLoad += OnMobRectBannerFailedToLoad;
        m_MobRectBanner.LoadAd(CreateAdRequest());
        m_MobRectBanner.Hide();
    }

    /// <summary>
    /// Also run five seconds after each close or load failure, so the earlier interstitial is
    /// destroyed before a fresh one is created and loaded.
    /// </summary>
    private void LoadAdmobInter()
    {
        Debug.Log("AdMob 插页 初始化加载");

        if (m_MobInterstitial != null)
        {
            m_MobInterstitial.Destroy();
        }

        m_MobInterstitial = new InterstitialAd(AppConst.MobInterstitialId);
        m_MobInterstitial.OnAdClosed += OnMobInterClosed;
        m_MobInterstitial.OnAdFailedToLoad += OnMobInterFailed;
        m_MobInterstitial.OnAdLoaded += OnMobInterLoaded;

        m_MobInterstitial.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Builds the standard bottom banner from Init; it is hidden at once and is shown only through
    /// ShowBAd.
    /// </summary>
    private void LoadAdmobBanner()
    {
        Debug.Log("AdMob 普通banner 初始化加载");

        m_MobBannerView = new BannerView(AppConst.MobBannderId, AdSize.Banner, AdPosition.Bottom);
        m_MobBannerView.OnAdLoaded += OnMobBannerLoaded;
        m_MobBannerView.OnAdFailedToLoad += OnMobBannerFailedToLoad;
        m_MobBannerView.LoadAd(CreateAdRequest());
        m_MobBannerView.Hide();
    }
    #endregion

    /// <summary>
    /// True when either the AdMob bottom banner or the GDTAdsMgr banner is ready.
    /// </summary>
    public bool IsBannerAdReady()
    {
        bool bAdReady = false;
        if (bannerViewInitOk)
        {
            bAdReady = true;

        }
        if (GDTAdsMgr.Instance.IsBannerLoadReady())
        {
            bAdReady = true;

        }

        return bAdReady;
    }
    /// <summary>
    /// Same check for the centered rect ad: the AdMob rect banner or the GDTAdsMgr cube ad.
    /// </summary>
    public bool IsCubeAdReady()
    {
        bool bAdReady = false;
        if (m_MobRectLoaded)
        {

            bAdReady = true;
        }
        if (GDTAdsMgr.Instance.IsCubeAdLoadReady())
        {

            bAdReady = true;
        }
        return bAdReady;

    }

    private void ShowBAd()
    {
        if (bannerViewInitOk)
        {
            m_MobBannerView.Show();
        }
    
    }

    /// <summary>
    /// Simplified Chinese prefers the GDTAdsMgr banner and falls back to AdMob; every other
    /// language prefers AdMob and falls back to GDTAdsMgr. With neither ready, nothing is shown.
    /// </summary>
    public void ShowBottomBanner()
    {
        
        bool isChinese = (Application.systemLanguage == SystemLanguage.ChineseSimplified);
        if (isChinese)// 如果手机语言是简体中文
        {
            if (GDTAdsMgr.Instance.IsBannerLoadReady())
            {

                GDTAdsMgr.Instance.ShowBannerAd();
            }
            else
            {
                if (bannerViewInitOk)
                {
                    ShowBAd();
                }
            }
            return;        
        }
        else
        {

            if (bannerViewInitOk)
            {
                ShowBAd();
            }
            else if (GDTAdsMgr.Instance.IsBannerLoadReady())
            {

                GDTAdsMgr.Instance.ShowBannerAd();
            }
        }
    

    }
   /// <summary>
   /// Hides the bottom banner of both providers; the null check covers calls made before Init.
   /// </summary>
   public void HiddenBottomBanner()
   {
        if (m_MobBannerView != null)
        {
            m_MobBannerView.Hide();
        }
        GDTAdsMgr.Instance.HideBannerAd();
   }
    /// <summary>
    /// Hides both bottom banners first so they don't sit under the centered AdMob rect; without a
    /// loaded rect banner it only keeps that view hidden.
    /// </summary>
    private void ShowRectAd()
    {
        if (m_MobRectLoaded)
        {
            m_MobBannerView.Hide();
            GDTAdsMgr.Instance.HideBannerAd();
            m_MobRectBanner.Show();
        }
        else
        {
            m_MobRectBanner.Hide();
        }
    }
    /// <summary>
    /// Clears the centered rect ad of both providers plus the GDTAdsMgr bottom banner; the AdMob
    /// bottom banner is left as it is.
    /// </summary>
    public void HideRectAd()
    {
        GDTAdsMgr.Instance.HideBannerAd();
        m_MobRectBanner.Hide();
        GDTAdsMgr.Instance.HideCubeAd();
    }

    /// <summary>
    /// Same language rule as ShowBottomBanner, applied to the GDTAdsMgr cube ad and the AdMob rect
    /// banner.
    /// </summary>
    public void ShowCenterRectBanner()
    {

        
        bool isChinese = (Application.systemLanguage == SystemLanguage.ChineseSimplified);
        if (isChinese)// 如果手机语言是简体中文
        {
            if (GDTAdsMgr.Instance.IsCubeAdLoadReady())
            {

                GDTAdsMgr.Instance.ShowCubeAd();
            }
            else
            {
                if (m_MobRectLoaded)
                {
                    ShowRectAd();
                }

            }
            return;

        }
        else
        {

            if (m_MobRectLoaded)
            {
                ShowRectAd();
            }

            else if (GDTAdsMgr.Instance.IsCubeAdLoadReady())
            {

                GDTAdsMgr.Instance.ShowCubeAd();
            }
        }
     

    }
    /// <summary>
    /// Shows the first ready provider: for Simplified Chinese GDTAdsMgr, AdMob, Unity Ads, then
    /// Vungle placement 0; otherwise AdMob, Unity Ads, Vungle, then GDTAdsMgr. In the second order
    /// the GDTAdsMgr branch returns before interstitialOK is cleared.
    /// </summary>
    private void ShowInterAd()
    {
        Debug.Log("-----------显示插页广告-------------");

        bool isChinese = (Application.systemLanguage == SystemLanguage.ChineseSimplified);
        if (isChinese)// 如果手机语言是简体中文
        {
            if (GDTAdsMgr.Instance.IsInterstitialLoadReady())
            {
                GDTAdsMgr.Instance.ShowIntertertalAd();

            }
            else if (m_MobInterstitial.IsLoaded())
            {
                m_MobInterstitial.Show();
              
            }
            else if (Advertisement.IsReady())
            {
                // Shows the default Unity Ads placement; since ShowAd cleared both callbacks,
                // HandleShowResult only resumes time for it.
                Advertisement.Show(new ShowOptions() { resultCallback = HandleShowResult });
            }
            else if (Vungle.isAdvertAvailable(AppConst.VungleAdIds[0]))
            {
                Vungle.playAd(AppConst.VungleAdIds[0]);
            }
            else
            {
                Debug.Log("插页全部未准备好");
                return;
            }
            interstitialOK = false;
            return;

        }
        else
        {

            if (m_MobInterstitial.IsLoaded())
            {
                m_MobInterstitial.Show();
            }
            else if (Advertisement.IsReady())
            {
                Advertisement.Show(new ShowOptions() { resultCallback = HandleShowResult });
            }
            else if (Vungle.isAdvertAvailable(AppConst.VungleAdIds[0]))
            {
                Vungle.playAd(AppConst.VungleAdIds[0]);
            }
            else if (GDTAdsMgr.Instance.IsInterstitialLoadReady())
            {
                GDTAdsMgr.Instance.ShowIntertertalAd();
                Debug.Log("插页全部未准备好 -- 显示广点通广告");
                return;
            }
            else
            {
                Debug.Log("插页全部未准备好");
                return;
            }
            interstitialOK = false;
        }
    }

    /// <summary>
    /// Skips when ads are bought, clears leftover reward callbacks, and restarts the cooldown
    /// whether or not an ad was shown; it doesn't check interstitialOK itself.
    /// </summary>
    public void ShowAd()
    {
        if (GameDataManager.IsBuyAd)
            return;
        handleFinished = null;
        handleFailed = null;
        ShowInterAd();
        attackTimer = AppConst.NormalAdCd;
    }

    /// <summary>
    /// Stores Finished for the completion callbacks and pauses game time while a video plays; the
    /// Unity Ads reward placement is tried first, then Vungle placement 1.
    /// </summary>
    public void ShowRewardAd(System.Action Finished)
    {
        handleFinished = Finished;
        handleFailed = null;
        bool isChinese = (Application.systemLanguage == SystemLanguage.ChineseSimplified);
        if (isChinese)// 如果手机语言是简体中文
        {
            if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
            {
                ShowOptions opt = new ShowOptions();
                opt.resultCallback = HandleShowResult;
                // If Unity Ads reports failure, HandleShowResult runs this to try Vungle or tell
                // the player no ad is ready.
                handleFailed = () => { RewardUnityFailed(); };
                Advertisement.Show(AppConst.UnityRewardPlaceId, opt);
                //设置时间流速
                GameManager.Instance.GameTimeScale(0);
            }
            else if (Vungle.isAdvertAvailable(AppConst.VungleAdIds[1]))
            {
                Vungle.playAd(AppConst.VungleAdIds[1]);
                GameManager.Instance.GameTimeScale(0);
            }
            else if (handleFinished != null)
            {
                // With no video ready in Simplified Chinese, the reward is granted at once.
                handleFinished();               
            }
            return;

        }
        else
        {
            if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
            {
                ShowOptions opt = new ShowOptions();
                opt.resultCallback = HandleShowResult;
                handleFailed = () => { RewardUnityFailed(); };
                Advertisement.Show(AppConst.UnityRewardPlaceId, opt);
                GameManager.Instance.GameTimeScale(0);
            }
            else if (Vungle.isAdvertAvailable(AppConst.VungleAdIds[1]))
            {
                Vungle.playAd(AppConst.VungleAdIds[1]);
                GameManager.Instance.GameTimeScale(0);
            }
            else if (!RewardUnityFailed())
            {
                return;
            }
        }
    }

    /// <summary>
    /// Plays Vungle placement 1 and pauses time when it is available and returns true; otherwise
    /// opens the not-ready window and returns false.
    /// </summary>
    private bool RewardUnityFailed()
    {
        if (Vungle.isAdvertAvailable(AppConst.VungleAdIds[1]))
        {
            Vungle.playAd(AppConst.VungleAdIds[1]);
            GameManager.Instance.GameTimeScale(0);
            return true;
        }
        else
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady();
            return false;
        }
    }

    #endregion

    #region Unity
    /// <summary>
    /// Handles Unity Ads results for both interstitial and reward shows, and every result restores
    /// time scale 1. Only Finished runs the reward and only Failed runs the fallback, each cleared
    /// after running so it fires once.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (handleFinished != null)
                {
                    handleFinished();
                }
                handleFinished = null;
                GameManager.Instance.GameTimeScale(1);
                break;
            case ShowResult.Skipped:
                GameManager.Instance.GameTimeScale(1);
                break;
            case ShowResult.Failed:
                GameManager.Instance.GameTimeScale(1);
                if (handleFailed != null)
                {
                    handleFailed();
                }
                handleFailed = null;
                break;
        }
    }
    #endregion

    #region  AdMob 回调

    #region Inter Callback
    //插屏回调
    public void OnMobInterLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("admob插页加载成功");
        GameManager.Instance.GameTimeScale(1);
    }
    public void OnMobInterClosed(object sender, System.EventArgs args)
    {
        Debug.Log("admob插页关闭");
        // Stores the close time in whole seconds since startup, then resumes the game.
        m_Timer = (int)Time.realtimeSinceStartup;
        GameManager.Instance.GameTimeScale(1);
        //加载下一条
        CoroutineManager.Instance.DelayStart(5.0f, () => {
            // The float DelayStart overload waits 5 seconds of scaled game time, then loads the
            // next interstitial, which replaces this one.
            LoadAdmobInter();
        });
    }
    public void OnMobInterFailed(object sender, System.EventArgs args)
    {
        Debug.Log("admob插页加载失败");
        m_Timer = (int)Time.realtimeSinceStartup;
        GameManager.Instance.GameTimeScale(1);
        //加载下一条
        CoroutineManager.Instance.DelayStart(5.0f, () => {
            // Retries after the same 5-second delay, repeating for as long as loads keep failing.
            LoadAdmobInter();
        });
    }
    #endregion
    //视频广告回调
    #region Reward Callback

    public void OnMobRewardClosed(object sender, System.EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            // Reward events are queued under a lock on the queue rather than acted on here.
            m_AdmobInfos.Enqueue(ADMobInfo.RewardClosed);
        }
        GameManager.Instance.GameTimeScale(1);
    }
    public void OnMobReward(object sender, System.EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(ADMobInfo.Reward);
        }
        GameManager.Instance.GameTimeScale(1);
    }
    #endregion
    //方形banner
    #region RectBanner Callback
    public void OnMobRectBannerLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("admob方形banner加载成功");
        // The flag makes IsCubeAdReady and ShowCenterRectBanner pick AdMob; the view is hidden so
        // a finished load never shows it by itself.
        m_MobRectLoaded = true;
        m_MobRectBanner.Hide();
    }

    public void OnMobRectBannerFailedToLoad(object sender, System.EventArgs args)
    {
        // m_MobRectLoaded stays false, so the show methods use the GDTAdsMgr cube ad if it is
        // ready.
        m_MobRectBanner.Hide();
        Debug.Log("admob方形banner加载失败");
    }
    #endregion
    //底部banner
    #region BOttom Callback

    public void OnMobBannerLoaded(object sender, System.EventArgs args)
    {
        // Enables AdMob for ShowBottomBanner and IsBannerAdReady; the banner stays hidden until it
        // is shown.
        bannerViewInitOk = true;
        m_MobBannerView.Hide();
        Debug.Log("admob  普通banner加载成功");
    }

    public void OnMobBannerFailedToLoad(object sender, System.EventArgs args)
    {
        // bannerViewInitOk stays false, so bottom banners come only from GDTAdsMgr.
        m_MobBannerView.Hide();
        Debug.Log("admob 普通banner加载失败");
    }
    #endregion

    #endregion

    #region VungleCallBack
    public void onVungleInterFinishedEvent(string placeId, AdFinishedEventArgs arg)
    {
        // Fires for both Vungle placements and runs handleFinished whatever IsCompletedView
        // reports; after ShowAd that callback is null. It then clears the callback and resumes
        // time.
        Debug.Log(placeId + " onVungleInterFinishedEvent event received." + "IsCompletedView:" + arg.IsCompletedView + "TimeWatched:" + arg.TimeWatched + "WasCallToActionClicked:" + arg.WasCallToActionClicked);
        if (handleFinished != null)
        {
            handleFinished();
        }
        handleFinished = null;
        GameManager.Instance.GameTimeScale(1);
    }
    #endregion

    public static string GetAdMobID()
    {
        // Android only: reads Settings.Secure android_id through JNI and returns its MD5 as
        // uppercase hex.
        AndroidJavaClass playerActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = playerActivity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaObject systemSecr = new AndroidJavaObject("android.provider.Settings$Secure");
        string android_id = systemSecr.CallStatic<string>("getString", contentResolver, "android_id");
        return Md5Sum(android_id).ToUpper();
    }

    //MD5（小写十六进制）
    public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        // Convert the hash bytes to a string (base 16)
        string hashString = string.Empty;
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes base-16 text padded to two digits, e.g. 10 gives "a" and then
            // "0a", so the 16 hash bytes give 32 characters.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return hashString.PadLeft(32, '0');
    }
}
