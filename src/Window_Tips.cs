/*
 * Tip purchase window tied to the current mission. Open reloads the tip data and shows the buy
 * panel. EnterMission picks the first tip of the mission that is neither unlocked nor opened by
 * its conditions. If there is no such tip, this window closes and the already-bought window opens
 * instead. Buying deducts the tip's gold cost, marks the tip unlocked, saves the tip data and
 * shows the unlocked image, so Open must run before the buy button is used.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class TipConsume
{
    public int[] m_TipConsumes;
    public string[] m_TipNamesID;
}


public class Window_Tips : WindowBase
{

    public Image m_TipPic;
    public Text m_GoldText;
    public Text m_CountText;
    public Text m_BuyBtnText;
    public Text m_CancelBtnText;
    public Text m_NoTipConentText;

    public RectTransform m_TipPicContent;

    public GameObject m_TipBuyPanel;
    public GameObject m_TipShowUnlockPanel;
    public GameObject m_NOTipShowPanel;

    private AspectRatioFitter m_AspectRatioFitter;

    private List<TipItem> m_TipItemPool = new List<TipItem>();

    private TipData info;

    private TipsInfo showTipsInfo;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // The fitter is cached from m_TipPic once, at init.
        m_AspectRatioFitter = m_TipPic.GetComponent<AspectRatioFitter>();
        info = GameDataManager.tipData;
    }

    private void SaveTipData()
    {
        if (info != null)
        {
            GameDataManager.SaveTipData(info);
        }
    }

    public override void Open()
    {
        base.Open();
        // Tip data is reloaded on every opening because purchases in earlier openings change it.
        info = GameDataManager.tipData;

        m_TipBuyPanel.SetActive(true);
        m_TipShowUnlockPanel.SetActive(false);
        m_NOTipShowPanel.SetActive(false);
        RefreshLanguage();
        // EnterMission can close this window and open Window_AlreadyBuyTip, so the code after it
        // also runs in that case.
        EnterMission();

        m_GoldText.text = GameDataManager.Gold.ToString();

        // When a tip is pending but the player has no gold, the window is closed and a
        // not-enough-gold popup appears instead of the buy panel.
        if (GameDataManager.Gold < 1 && showTipsInfo != null)
        {
            var wind = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
            if (wind != null)
            {
                wind.Close();
            }

            var window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            window.ShowGoldNotEnough();
        }
    }

    /// <summary>
    /// 刷新文本
    /// </summary>
    public void RefreshLanguage()
    {
        m_CancelBtnText.SetText(TextID.BtnYes);
        m_NoTipConentText.SetText(TextID.NoTipShow);
    }

    public void EnterMission()
    {
        showTipsInfo = null;
        // Missions 1 to 3 map to M1 to M3. Any other mission leaves new_info null, which is
        // handled like having no tip left.
        var missionIndex = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
        TipsInfo[] new_info = null;
        if (missionIndex == 1)
        {
            new_info = info.M1.info;
        }
        else if (missionIndex == 2)
        {
            new_info = info.M2.info;
        }
        else if (missionIndex == 3)
        {
            new_info = info.M3.info;
        }

        if (new_info != null)
        {
            ////搜出来需要解锁的
            for (int i = 0; i < new_info.Length; i++)
            {
                string conditionStr = new_info[i].condition;
                // A condition is a comma-separated list of operation keys, and the tip counts as
                // opened only if every key is true. For example, "a,b" with b false fails.
                string[] arratStr = conditionStr.Split(new char[] { ',' });
                //是否因为条件可以默认解锁(解电影)
                bool isConditionEnough = true;
                for (int j = 0; j < arratStr.Length; j++)
                {
                    if (!GameDataManager.GetOpreationData(arratStr[j]))
                    {
                        isConditionEnough = false;
                        break;
                    }
                }

                //如果购买解锁和看电影都可以解锁 则显示可解锁图
                if (!new_info[i].unlock && !isConditionEnough)
                {
                    showTipsInfo = new_info[i];
                    break;
                }
            }
        }

        if (showTipsInfo != null)
        {
            var content = LanguageManager.Instance.GetText(105.ToString());
            // The "[consume]" placeholder in text 105 is replaced with the tip's gold cost.
            content = content.Replace("[consume]", showTipsInfo.useGold.ToString());
            m_CountText.text = content;
            m_BuyBtnText.text = showTipsInfo.useGold.ToString();
        }
        else
        {
            var wind = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
            if (wind != null)
            {
                wind.Close();
            }
            WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        }
    }

    private void OpenTip()
    {
        if (showTipsInfo != null)
        {
            // The unlock is saved before the windows switch, so it persists even if a later step
            // fails.
            showTipsInfo.unlock = true;
            SaveTipData();

            var window = WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
            window.ShowLastImage();
            var window_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            window_Common.showInfoBnt();

            var wind = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
            if (wind != null)
            {
                wind.Close();
            }
        }
    }

    public void OnBtnBuyPuzzles()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // This reads showTipsInfo directly, so it relies on EnterMission having found a pending
        // tip.
        int count = showTipsInfo.useGold;
        if (GameDataManager.Gold >= count)
        {
            // Both analytics events are sent before the deduction, so HaveGold reports the balance
            // before the purchase.
            Analytics.CustomEvent("BuyTips", new Dictionary<string, object>
                {
                    { "ID", showTipsInfo.picName },
                    { "HaveGold", GameDataManager.Gold }
                });
            TDGAItem.OnPurchase(showTipsInfo.picName, 1, showTipsInfo.useGold);

            // The new balance is written back through the Gold property, and then OpenTip unlocks
            // the tip.
            var gold = GameDataManager.Gold - count;
            GameDataManager.Gold = gold;

            OpenTip();
        }
        else
        {
            var window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            window.ShowGoldNotEnough();
        }

    }

    public void OnBtnOpenShop()
    {
        // The tips window is closed before the store opens, so the store is not stacked above it.
        var wind = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
        if (wind != null)
        {
            wind.Close();
        }

        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }
}
