/*
 * Shop window with two layouts chosen by AppConst.channel. Init shows or hides the remove-ad and
 * first-purchase entries from saved flags. Open fills in titles, prices, gold and visibility,
 * either with fixed Chinese texts or with localized texts and store prices. Both layouts compute
 * m_TimeLeft, the time left on a promotion that lasts eight hours from install, using server time.
 * Update then counts it down every frame. Purchase buttons go to IAPManager or to AiBei_IAP, and
 * the free-gold and appraise buttons open confirmation popups in Window_CW.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class Window_Store : WindowBase
{
    public Text m_TitleText;
    public Text m_TimeText;
    public Text m_GoldCount;
    public Text m_BtnAppraiseText;
    public Text m_BtnFreeGoldText;
    public Text[] m_ProductTitleText;
    public Text[] m_ProductPriceText;
    public RectTransform m_MaskTrans;
    public GameObject m_ProductRemoveAd;
    public GameObject m_ProductPromotion;
    public GameObject m_AppraiseGo;
    public RectTransform m_AppraiseGoTrans;
    public GameObject m_FreeGold;
    public GameObject m_FirstBuy;
    private int m_NowLanguage;
    private string[] m_ProductIDs;
    private float m_TimeLeft;

    private void Update()
    {
        // The countdown only runs while the promotion entry exists and is visible. Once it is
        // hidden, this frame work stops.
        if (m_ProductPromotion && m_ProductPromotion.activeInHierarchy)
        {
            // Remaining seconds are m_TimeLeft minus the seconds since startup. For example, 3700
            // minus 100 gives 3600, which shows as "01:00:00".
            int time = (int)(m_TimeLeft - Time.realtimeSinceStartup);
            if (time > 0)
            {
                // The four-argument constructor takes days, hours, minutes and seconds, so all of
                // time is seconds. The hh field only covers 0 to 23 hours, and the promotion is at
                // most 28800 seconds.
                TimeSpan span = new TimeSpan(0, 0, 0, time);
                m_TimeText.text = String.Format("{0:hh\\:mm\\:ss}", span);
            }
            else
            {
                // When the countdown reaches zero or goes negative, the promotion is hidden for
                // the rest of this opening.
                m_ProductPromotion.SetActive(false);
            }
        }
    }

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // The remove-ad product is hidden once the remove-ad purchase has been recorded.
        if (GameDataManager.IsBuyAd)
        {
            m_ProductRemoveAd.SetActive(false);
        }
        else
        {
            m_ProductRemoveAd.SetActive(true);
        }

        // The first-purchase entry starts hidden. Only Channel_2 shows it, and only while
        // IsFirstBuy is still false.
        m_FirstBuy.SetActive(false);
        if (AppConst.channel == ChannelEnum.Channel_2)
        {
            if (GameDataManager.IsFirstBuy)
            {
                m_FirstBuy.SetActive(false);
            }
            else
            {
                m_FirstBuy.SetActive(true);
            }
        }

    }

    public override void Open()
    {
        base.Open();
        // Any other channel value gets only the base Open, with no shop content refreshed.
        if (AppConst.channel == ChannelEnum.Channel_1)
        {
            UniversalType();
        }
        else if (AppConst.channel == ChannelEnum.Channel_2)
        {
            DomesticType();
        }
    }

    /// <summary>
    /// 中文
    /// </summary>
    private void DomesticType()
    {
        // This layout hides free gold, appraise and remove-ad no matter what Init decided. Title
        // and price slots 0 and 4 are left untouched.
        m_FreeGold.SetActive(false);
        m_AppraiseGo.SetActive(false);
        m_ProductRemoveAd.SetActive(false);
        m_GoldCount.text = GameDataManager.Gold.ToString();
        m_ProductTitleText[6].text = "首冲大礼包4金币";
        m_ProductTitleText[1].text = "限时特惠36金币";
        m_ProductTitleText[2].text = "购买8个金币";
        m_ProductTitleText[3].text = "购买18个金币";
        m_ProductTitleText[5].text = "购买80个金币";
        m_ProductPriceText[6].text = "1元";
        m_ProductPriceText[1].text = "9元";
        m_ProductPriceText[2].text = "4元";
        m_ProductPriceText[3].text = "8元";
        m_ProductPriceText[5].text = "24元";

        if (GameDataManager.ServerBackInfo)
        {
            // startTime is the Unix epoch converted to local time. Ticks are 100 ns, so dividing
            // by 10,000,000 makes escapeTime the seconds since the epoch by the device clock. It
            // is used only as the default when no InstallTime is stored.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            long escapeTime = (DateTime.Now.Ticks - startTime.Ticks) / 10000000;
            string buyInstallTime = GameDataManager.GetSetttingData("InstallTime", escapeTime.ToString());
            long prodayInstallSecond = long.Parse(buyInstallTime);
            //以免玩家本机时间被修改(当前服务器时间-记录下来的下载时间(改动了本地时间也不会影响))=剩余的时间                                            
            m_TimeLeft = 8 * 3600 - (GameDataManager.ServerTime - prodayInstallSecond);

            Debug.Log((m_TimeLeft > 0) + "====" + !GameDataManager.GetSetttingData("BuyPromotion", false));
            // In this layout BuyPromotion is read as a purchase count string. TryParse leaves 0
            // when the text isn't a number. The promotion stays visible until two purchases,
            // matching the counter that Btn_BuyProduct increments.
            string buyt = GameDataManager.GetSetttingData("BuyPromotion", "0");
            int buytimes = 0;
            int.TryParse(buyt, out buytimes);
            if (buytimes < 2 && m_TimeLeft > 0)
            {
                m_ProductPromotion.SetActive(true);
            }
            else
            {
                m_ProductPromotion.SetActive(false);
            }
        }
        else
        {
            // Without server info the deadline can't be measured against server time, so the
            // promotion is hidden.
            Debug.Log(GameDataManager.ServerBackInfo);
            m_ProductPromotion.SetActive(false);
        }
    }

    /// <summary>
    /// 其它语言
    /// </summary>
    private void UniversalType()
    {
        // m_ProductIDs is only built here. Btn_BuyProduct on Channel_1 indexes it by button index,
        // so Open must have run before a purchase button is pressed.
        m_ProductIDs = new string[6];
        var enums = Enum.GetNames(typeof(ProductName));
        m_ProductIDs[0] = "r15_removead";
        m_ProductIDs[1] = "r15_giftcoin";
        m_ProductIDs[2] = "r15_coin1";
        m_ProductIDs[3] = "r15_coin2";
        m_ProductIDs[4] = "r15_coin3";
        m_ProductIDs[5] = "r15_coin4";
        m_GoldCount.text = GameDataManager.Gold.ToString();
        // RefreshLanguage returns early if the language hasn't changed since its last run.
        // RefreshPrice always reloads prices.
        RefreshLanguage();
        RefreshPrice();

        if (GameDataManager.ServerBackInfo)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            long escapeTime = (DateTime.Now.Ticks - startTime.Ticks) / 10000000;
            string buyInstallTime = GameDataManager.GetSetttingData("InstallTime", escapeTime.ToString());
            long prodayInstallSecond = long.Parse(buyInstallTime);
            //以免玩家本机时间被修改(当前服务器时间-记录下来的下载时间(改动了本地时间也不会影响))=剩余的时间                                            
            m_TimeLeft = 8 * 3600 - (GameDataManager.ServerTime - prodayInstallSecond);

            //展示评论按钮
            if (GameDataManager.IsShowAd && !GameDataManager.IsAppraise)
            {
                m_AppraiseGo.SetActive(true);
            }
            else
            {
                m_AppraiseGo.SetActive(false);
            }

            Debug.Log((m_TimeLeft > 0) + "====" + !GameDataManager.GetSetttingData("BuyPromotion", false));
            // Unlike the domestic layout, BuyPromotion is read here as a boolean, so a single
            // recorded purchase hides the promotion.
            if (!GameDataManager.GetSetttingData("BuyPromotion", false) && m_TimeLeft > 0)
            {
                m_ProductPromotion.SetActive(true);
            }
            else
            {
                m_ProductPromotion.SetActive(false);
            }
        }
        else
        {
            Debug.Log(GameDataManager.ServerBackInfo);
            m_AppraiseGo.SetActive(false);
            m_ProductPromotion.SetActive(false);
        }

        // The appraise button is placed at one of two fixed anchored positions, depending on
        // whether the free-gold button is shown.
        if (GameDataManager.GetSetttingData("Mission2Finish", false))
        {
            m_FreeGold.SetActive(false);

            m_AppraiseGoTrans.anchoredPosition = new Vector2(-141.9f, 132);
        }
        else
        {
            m_FreeGold.SetActive(true);

            m_AppraiseGoTrans.anchoredPosition = new Vector2(61.7f, 132);
        }
    }

    public void RefreshLanguage()
    {
        // Channel_2 uses the hard-coded texts set in DomesticType, so localization is skipped.
        if (AppConst.channel == ChannelEnum.Channel_2)
            return;

        // m_NowLanguage caches the language last applied, so the titles are only rebuilt when
        // GameDataManager.Language changes.
        if (m_NowLanguage == GameDataManager.Language) return;
        var enums = (int[])Enum.GetValues(typeof(ProductName));

        m_TitleText.SetText(TextID.StoreTitle);


        m_BtnFreeGoldText.SetText(TextID.BtnFreeGold);
        m_BtnAppraiseText.SetText(TextID.BtnAppraise);

        // 因为相同的 气球数量变化挺多的,此处没有使用对应的行 使用替换句子
        var supply = LanguageManager.Instance.GetText(204.ToString());

        m_ProductTitleText[0].SetText(TextID.BtnRemoveAd);
        // The shared template's "[num]" placeholder is filled with each row's amount. Row 1 gets
        // 20, and rows 2 to 5 get 12, 28, 54 and 80.
        m_ProductTitleText[1].text = supply.Replace("[num]", 20.ToString());

        m_ProductTitleText[2].text = supply.Replace("[num]", 12.ToString());
        m_ProductTitleText[3].text = supply.Replace("[num]", 28.ToString());
        m_ProductTitleText[4].text = supply.Replace("[num]", 54.ToString());
        m_ProductTitleText[5].text = supply.Replace("[num]", 80.ToString());


        // The language is recorded only after every text is set, so the next call with the same
        // language returns at the early check.
        m_NowLanguage = GameDataManager.Language;
    }

    public void RefreshPrice()
    {
        if (AppConst.channel == ChannelEnum.Channel_2)
            return;

        // Row i gets the price of the i-th ProductName name. Enum.GetNames returns names in order
        // of their values, so the enum order must match the row order.
        var names = Enum.GetNames(typeof(ProductName));
        for (int i = 0; i < m_ProductTitleText.Length; i++)
        {
            m_ProductPriceText[i].text = IAPManager.Instance.GetProdectPrice(names[i]);
        }
    }

    public void Btn_BuyProduct(int Index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        if (AppConst.channel == ChannelEnum.Channel_1)
        {
            // On Channel_1 the button index selects the store ID string, for example index 0 gives
            // "r15_removead".
            IAPManager.Instance.BuyProduct(m_ProductIDs[Index]);
        }
        else if (AppConst.channel == ChannelEnum.Channel_2)
        {
            // m_IsPurchasing is set before the asynchronous purchase starts and is cleared in both
            // the success and failure branches of the callback.
            IAPManager.Instance.m_IsPurchasing = true;
            var prodouctID = Index;
            // The button index is turned into a product number by adding one. Index 5 is first
            // lowered to 4, so indexes 0, 2, 3 and 5 give 1, 3, 4 and 5.
            if (Index == 5)
            {
                prodouctID = 4;
            }
            prodouctID += 1;
            AiBei_IAP.BuyProduct(prodouctID, (suc, result) =>
            {
                if (suc)
                {
                    int addGold = 0;
                    int rmb = 0;
                    if (prodouctID == 1)  //首充 
                    {
                        GameDataManager.IsFirstBuy = true;
                        m_FirstBuy.SetActive(false);
                        addGold = 4;
                        rmb = 1;
                    }
                    else if (prodouctID == 2)
                    {
                        // The promotion counter moves from "0" to "1", then to "2". At "2" the
                        // shop's promotion entry is hidden, which matches the fewer-than-two rule
                        // in DomesticType. Gold is added to the report in either case.
                        string hourseStr = GameDataManager.GetSetttingData("BuyPromotion", "0");
                        int hourseTime = 0;
                        int.TryParse(hourseStr, out hourseTime);
                        if (hourseTime == 0)
                        {
                            GameDataManager.SaveSetting("BuyPromotion", "1");
                        }
                        else if (hourseTime == 1)
                        {
                            GameDataManager.SaveSetting("BuyPromotion", "2");
                            WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_ProductPromotion.SetActive(false);
                        }
                        addGold = 36;
                        rmb = 9;
                    }
                    else if (prodouctID == 3)
                    {
                        addGold = 8;
                        rmb = 4;
                    }
                    else if (prodouctID == 4)
                    {
                        addGold = 18;
                        rmb = 8;
                    }
                    else if (prodouctID == 5)
                    {
                        addGold = 80;
                        rmb = 24;
                    }

                    //最好用货币购买ID
                    var id = Guid.NewGuid().ToString();
                    TDGAVirtualCurrency.OnChargeRequest(id, prodouctID.ToString(), rmb, "CNY", addGold, "AiBie_IAP");
                    TDGAVirtualCurrency.OnChargeSuccess(id);
                    // The popup receives the gold amount for the product, which is 0 if the
                    // product number matched no branch.
                    var window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                    window.ShowRewardGold(addGold);
                    IAPManager.Instance.m_IsPurchasing = false;
                }
                else
                {
                    IAPManager.Instance.m_IsPurchasing = false;
                }
            });
        }
    }

    public void Btn_FreeGold()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        //如果是新的一天,且广告数量到达上限(需要重置广告次数)
        int secondDif = (int)(GameDataManager.ServerTime + Time.realtimeSinceStartup - long.Parse(GameDataManager.GetSetttingData("ADTime", "0")));
        // After more than one day, which is 86400 seconds, the ad count resets to 0 and the
        // current time is stored as the new ADTime.
        if (secondDif > 86400)
        {
            GameDataManager.AdCount = 0;
            GameDataManager.SaveSetting("ADTime", ((long)(GameDataManager.ServerTime + Time.realtimeSinceStartup)).ToString());
        }
        else if (GameDataManager.AdCount > 9)
        {
            var wind = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            wind.ShowAdEnough();
            return;
        }

        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowADConfirm(1);
    }

    public void Btn_Appraise()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // The appraise confirmation is opened with argument 2, while the free-gold ad confirmation
        // uses 1.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm(2);
    }
}
