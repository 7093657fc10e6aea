// Stand-in for the Tencent GDT ads SDK bridge: loads fail, so no ad is ever ready.
public static class GDTAD
{
    public static void init(string appId, string bannerId, string cubeId, string interstitialId) { }
    public static void LoadBannerAd() { }
    public static void ShowBannerAd() { }
    public static void HideBannerAd() { }
    public static void LoadInterteristalAd() { }
    public static void ShowIntertertalAd() { }
    public static void LoadCubeAd() { }
    public static void ShowCubeAd() { }
    public static void HideCubeAd() { }
    public static bool IsBannerLoadReady() { return false; }
    public static bool IsInterstitialLoadReady() { return false; }
    public static bool IsCubeAdLoadReady() { return false; }
}
