/*
 * Central static settings: store links chosen by channel, payment keys, an ad interval value, ad
 * server URLs and ad identifiers. Every field is static and read-only, so nothing here changes at
 * run time, and the MonoBehaviour base adds no behaviour.
 */
using UnityEngine;
public class AppConst : MonoBehaviour
{
    /// <summary>
    /// Channel_2 gets its own link and any other channel falls back to the first URL; because
    /// channel is fixed to Channel_2 below, the second URL is the one returned.
    /// </summary>
    public static string LikeUrl
    {
        get
        {
            string url = "https://apps.example/details?id=com.example.game";
            if (AppConst.channel == ChannelEnum.Channel_2)
            {
                url = "https://games.example/app/1";
            }
            return url;
        }
    }

    public static string MoreGameUrl
    {
        get
        {
            string url = "https://apps.example/developer?id=ExampleStudio";
            if (AppConst.channel == ChannelEnum.Channel_2)
            {
                url = "https://games.example/developer/1";
            }
            return url;
        }
    }

    /// <summary>
    /// Selects the branch in both LikeUrl and MoreGameUrl, so changing it switches both links
    /// together.
    /// </summary>
    public static readonly ChannelEnum channel = ChannelEnum.Channel_2;
    /// <summary>
    /// These three AiBei values belong together: an app ID with its private and public key.
    /// </summary>
    public static readonly string AiBei_appID = "YOUR_AIBEI_APP_ID";
    public static readonly string AiBei_privateKey = "YOUR_AIBEI_PRIVATE_KEY";
    public static readonly string AiBei_publicKey = "YOUR_AIBEI_PUBLIC_KEY";
    public static readonly int NormalAdCd = 300;

    public static readonly string UnityRewardPlaceId = "rewardedVideo";
    public static readonly string AdUrlCN = "http://api-cn.example/littlegametime.php?gameid=81&time=true";
    public static readonly string AdUrl = "http://api.example/littlegametime.php?gameid=81&time=true";

    public static readonly string UnityAdId = "YOUR_UNITY_ADS_GAME_ID";

    public static readonly string MobBannderId = "YOUR_ADMOB_BANNER_ID";
    public static readonly string MobRectBannderId = "YOUR_ADMOB_RECT_BANNER_ID";
    public static readonly string MobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";

    public static readonly string VungleId = "YOUR_VUNGLE_APP_ID";
    public static readonly string[] VungleAdIds = new string[] { "YOUR_VUNGLE_DEFAULT_PLACEMENT_ID", "YOUR_VUNGLE_REWARD_PLACEMENT_ID" };

    public static readonly string GDT_AppId = "YOUR_GDT_APP_ID";
    public static readonly string GDT_BannerAdId = "YOUR_GDT_BANNER_ID";
    public static readonly string GDT_CubeAdId = "YOUR_GDT_CUBE_ID";
    public static readonly string GDT_InterestitialId = "YOUR_GDT_INTERSTITIAL_ID";

}
