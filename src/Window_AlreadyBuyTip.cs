/*
 * Browses the tip pictures unlocked for the current mission. Open takes the M1, M2 or M3 tip list
 * by mission number, collects the unlocked picture names, shows the last one and sets the previous
 * and next buttons; when nothing is unlocked, the window closes. Previous and next step through
 * the names. Stepping past the last one, when CheckBuy reports a tip and locked tips remain, opens
 * the tips window, or the gold-shortage window if gold is below 1. Close resets the browsing
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Window_AlreadyBuyTip : WindowBase
{
    public Image m_TipImage;
    public RectTransform m_TipImageConent;
    /// <summary>上一张</summary>
    public Image m_BtnPreImage;
    public Image m_BtnNextImage;
    public Text m_PicName;
    public Image m_MaskImage;

    private AspectRatioFitter m_AspectRatioFitter;

    /// <summary>
    /// Tip data, fetched again on every Open.
    /// </summary>
    private TipData info;
    /// <summary>
    /// Names of unlocked tips in list order; nowIndex indexes this list.
    /// </summary>
    private List<string> imageStrList = new List<string>();
    //当前的序列
    private int nowIndex;
    private TipsInfo[] nowTipsInfo;
    /// <summary>
    /// Total tips for the mission, locked ones included; a count above the unlocked count means
    /// some remain to buy.
    /// </summary>
    private int infoCount;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_AspectRatioFitter = m_TipImage.GetComponent<AspectRatioFitter>();
        info = GameDataManager.tipData;
    }

    public override void Close()
    {
        base.Close();
        nowIndex = 0;
        infoCount = 0;
        nowTipsInfo = null;
        imageStrList.Clear();
        info = null;
    }

    public override void Open()
    {
        base.Open();
        info = GameDataManager.tipData;
        infoCount = 0;
        imageStrList.Clear();

        // Mission numbers other than 1 to 3 leave the list empty, so the window closes itself.
        int nowMissionNum = MissionManager.Instance.m_MissionNowInt;
        TipsInfo[] nowInfos = null;
        if (nowMissionNum == 1)
        {
            nowInfos = info.M1.info;
        }
        else if(nowMissionNum == 2)
        {
            nowInfos = info.M2.info;
        }
        else if(nowMissionNum == 3)
        {
            nowInfos = info.M3.info;
        }
        nowTipsInfo = nowInfos;

        if (nowInfos != null)
        {
            for (int i = 0; i < nowInfos.Length; i++)
            {
                if (nowInfos[i].unlock)
                {
                    imageStrList.Add(nowInfos[i].picName);
                }
            }
            infoCount = nowInfos.Length;
        }

        if (imageStrList.Count > 0)
        {
            // A single picture hides the previous button but keeps next, which leads to the
            // purchase step; with more, next is hidden unless CheckBuy reports a tip.
            if (imageStrList.Count == 1)
            {
                m_BtnPreImage.gameObject.SetActive(false);
                m_BtnNextImage.gameObject.SetActive(true);
            }
            else
            {
                m_BtnPreImage.gameObject.SetActive(true);
                m_BtnNextImage.gameObject.SetActive(true);
                if (!CheckBuy())
                {
                    m_BtnNextImage.gameObject.SetActive(false);
                }
            }
            ShowLastImage();
        }
        else
        {
            Window_AlreadyBuyTip windowTips = WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
            if (windowTips != null)
            {
                windowTips.Close();
            }
        }
    }

    /// <summary> 显示这张图片</summary>
    public void ShowLastImage()
    {
        // Browsing starts at the newest unlocked picture.
        nowIndex = imageStrList.Count - 1;

        ShowImage(nowIndex);
        Color color = m_MaskImage.color;
        color.a = 0.39215687f;
        m_MaskImage.color = color;
    }

    /// <summary>显示提示图片 </summary>
    private void ShowImage(int index)
    {
        // An out-of-range index leaves the current picture in place.
        if (imageStrList.Count > 0 && index > -1 && index < imageStrList.Count)
        {
            string imageStr = imageStrList[index];
            Sprite tSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, imageStr);
            m_TipImage.sprite = tSprite;
            // An 800 by 400 texture gives a ratio of 2, which the fitter uses to size the image;
            // the content is then moved back to its anchored origin.
            m_AspectRatioFitter.aspectRatio = tSprite.textureRect.width / tSprite.textureRect.height;
            m_TipImageConent.anchoredPosition = Vector2.zero;
            m_PicName.text = imageStr;
        }
        else
        {
            //设计上应该不会出现这种情况。
        }
    }

    public void OnBtnPreTouch()
    {
        // The previous button is hidden at index 0, so this normally runs from 1 upward.
        nowIndex--;
        if (nowIndex >= 0)
        {
            m_BtnNextImage.gameObject.SetActive(true);
            ShowImage(nowIndex);
            if (nowIndex == 0)
            {
                m_BtnPreImage.gameObject.SetActive(false);
            }
        }
    }
    public void OnBtnNextTouch()
    {
        nowIndex++;

        if(imageStrList.Count> 1)
        {
            m_BtnPreImage.gameObject.SetActive(true);
        }

        // Reaching the last picture hides next unless CheckBuy still reports a tip.
        if (nowIndex < imageStrList.Count)
        {
            ShowImage(nowIndex);
            if (nowIndex + 1 == imageStrList.Count)
            {
                bool isNeed = CheckBuy();
                if (!isNeed)
                {
                    m_BtnNextImage.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // An index past the end is the purchase position.
            bool isNeed = CheckBuy();
            if (isNeed)
            {
                if (imageStrList.Count < infoCount)
                {
                    // Without gold, this window closes before the gold-shortage window opens; with
                    // gold, the mask is hidden and the tips window opens above.
                    if(GameDataManager.Gold < 1)
                    {
                        Window_AlreadyBuyTip windowTips = WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
                        if (windowTips != null)
                        {
                            windowTips.Close();
                        }
                        Window_CW window_CW = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                        window_CW.ShowGoldNotEnough();
                    }
                    else
                    {
                        m_MaskImage.InVisiable();
                        WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
                    }
                }
            }
            else
            {
                m_BtnNextImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns true when the current mission's tips include a locked one whose comma-separated
    /// operation conditions are not all recorded, stopping at the first such tip. For example,
    /// conditions A,B with only A recorded make a locked tip count. The mission number here comes
    /// from the mission's name cast to int, not from m_MissionNowInt.
    /// </summary>
    private bool CheckBuy()
    {
        TipsInfo tipsInfo = null;
        int temp = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
        TipsInfo[] nowInfos = null;
        if (temp == 1)
        {
            nowInfos = info.M1.info;
        }
        else if (temp == 2)
        {
            nowInfos = info.M2.info;
        }
        else if (temp == 3)
        {
            nowInfos = info.M3.info;
        }

        if(nowInfos != null)
        {
            for (int i = 0; i < nowInfos.Length; i++)
            {
                string[] strs = nowInfos[i].condition.Split(new char[] { ',' });
                bool isNeed = true;
                for (int j = 0; j < strs.Length; j++)
                {
                    if (GameDataManager.GetOpreationData(strs[j]) == false)
                    {
                        isNeed = false;
                        break;
                    }
                }
                if (nowInfos[i].unlock == false && isNeed == false)
                {
                    tipsInfo = nowInfos[i];
                    break;
                }
            }
        }
        if (tipsInfo != null)
        {
            return true;
        }
        return false;
    }
}
