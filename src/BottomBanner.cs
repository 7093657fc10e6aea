/*
 * Shows a random banner sprite and, on click, opens a store link chosen by that sprite's index.
 * ShowBanner stores the index in bannerIndex for Btn_AdClick to read, so it must run before a
 * click. HiddenBanner also turns off the image's raycast target, so the hidden banner stops taking
 * clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomBanner : MonoBehaviour 
{
    private static BottomBanner m_Instance;

    public static BottomBanner getInstance{ get; private set; }

    public Image m_BannerImage;
    public Sprite[] m_BannerSprite;

    private int bannerIndex;

    private void Awake()
    {
        getInstance = this;
    }

    public void ShowBanner()
    {
        // Next's upper bound is exclusive, so with three sprites the index is 0, 1 or 2, matching
        // the three links in Btn_AdClick.
        int index = new System.Random().Next(0, m_BannerSprite.Length);
        m_BannerImage.raycastTarget = true;
        m_BannerImage.Visiable();
        m_BannerImage.sprite = m_BannerSprite[index];
        bannerIndex = index;
    }

    public void HiddenBanner()
    {
        m_BannerImage.raycastTarget = false;
        m_BannerImage.InVisiable();
    }

    public void Btn_AdClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        string url = string.Empty;
        if (bannerIndex == 0)
        {
            url = "https://play.google.com/store/apps/details?id=com.norvario.room17.ggplay";
        }
        else if (bannerIndex == 1)
        {
            url = "https://play.google.com/store/apps/details?id=com.norvario.room14.ggplay";
        }
        else if (bannerIndex == 2)
        {
            url = "https://play.google.com/store/apps/details?id=com.norvario.room12.ggplay";
        }
        Application.OpenURL(url);
    }
}
