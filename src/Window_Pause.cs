/*
 * Provides the pause popup, which shows either a platform rectangle banner ad or one of three
 * built-in promotion banners, depending on whether an ad is ready. Closing it removes the ad
 * banner, requests a new one when the mask image is enabled, and puts the game's time scale back
 * to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Pause : WindowBase
{
    public Image m_MaskImage;

    public Image m_BgImage;

    public RectTransform m_BgTrans;

    public Image m_SelfBannerImage;

    public Sprite[] m_BannerSprite;

    private int selfBannerIndex;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
    }
    
    public override void Open()
    {
        base.Open();
        // When an ad is ready, the background and mask objects are hidden so that the ad banner
        // stands alone; otherwise both are shown behind the built-in banner.
        if (AdManager.Instance.IsCubeAdReady())
        {
            AdManager.Instance.ShowCenterRectBanner();
            m_MaskImage.Visiable();
            m_BgImage.gameObject.SetActive(false);
            m_MaskImage.gameObject.SetActive(false);
        }
        else
        {
            AdManager.Instance.HideRectAd();
            m_MaskImage.InVisiable();
            ShowSelfBanner();
            m_BgImage.gameObject.SetActive(true);
            m_MaskImage.gameObject.SetActive(true);
        }
    }

    public override void Close()
    {
        base.Close();
        AdManager.Instance.HideRectAd();
        // The banner is destroyed on every close, and a new one is loaded only when the mask image
        // component is enabled.
        AdManager.Instance.m_MobRectBanner.Destroy();
        if (m_MaskImage.enabled)
        {
            AdManager.Instance.LoadAdmobRectBanner();
        }
        m_SelfBannerImage.gameObject.SetActive(false);

        GameManager.Instance.GameTimeScale(1);
    }

    private void ShowSelfBanner()
    {
        // Next(0, 3) returns 0, 1 or 2, so m_BannerSprite needs at least three sprites. The chosen
        // index is kept for Btn_AdClick.
        int index = new System.Random().Next(0, 3);
        m_SelfBannerImage.gameObject.SetActive(true);
        m_SelfBannerImage.sprite = m_BannerSprite[index];
        selfBannerIndex = index;
    }

    /// <summary>
    /// Each banner index maps to its own store page. An index outside 0 to 2 would leave the URL
    /// empty.
    /// </summary>
    public void Btn_AdClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        string Url = string.Empty;
        if (selfBannerIndex == 0)
        {
            Url = "https://play.google.com/store/apps/details?id=com.norvario.room17.ggplay";
        }
        else if (selfBannerIndex == 1)
        {
            Url = "https://play.google.com/store/apps/details?id=com.norvario.room14.ggplay";
        }
        else if (selfBannerIndex == 2)
        {
            Url = "https://play.google.com/store/apps/details?id=com.norvario.room12.ggplay";
        }
        Application.OpenURL(Url);
    }

}
