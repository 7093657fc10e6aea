// Store, billing, ads and the ad-time server (J9-J13, J23-J25, J27), played through the game's windows.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class StoreTests : LevelTest
{
    /// <summary>
    /// Unix seconds, the unit that ServerTime and InstallTime are compared in.
    /// </summary>
    static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }
    static string Label(string path) { return Get<Text>(path).text; }
    static Window_Store Store() { return Get<Window_Store>("Window_Store"); }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused loopback port; the listener stops at once, so
        // nothing listens there unless a test starts a server on it.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Boots with the game's web requests sent through HTTP_PROXY at that port of this machine.</summary>
    void BootThrough(int port)
    {
        // The previous HTTP_PROXY is restored in finally, so later boots in the same process are
        // not sent through this port, even if Boot throws.
        string old = Environment.GetEnvironmentVariable("HTTP_PROXY");
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
        try { Boot(); } finally { Environment.SetEnvironmentVariable("HTTP_PROXY", old); }
    }

    /// <summary>A store answer that was paid: made here, among the tests (the billing stand-in never pays).</summary>
    static void Paid(string id)
    {
        var product = new Product(new ProductDefinition(id), new ProductMetadata(1));
        ((IStoreListener)IAPManager.Instance).ProcessPurchase(new PurchaseEventArgs(product));
    }

    void ReopenStore()
    {
        // Closing and reopening rebuilds the store, so it reads the settings and ServerTime that
        // the test has just changed.
        Click("Window_Store/Bg/Btn_CloseWindow");
        Click("Btn_Store");
    }

    [Fact]
    public void StoreWithoutServerHasNoOfferAndAnUnpaidBuyGrantsNothing()
    {
        // Nothing listens on the free port, so the time request fails and ServerBackInfo stays
        // false.
        BootThrough(FreePort());
        Player.Wait(1, true);
        Assert.False(GameDataManager.ServerBackInfo);
        Assert.False(Player.Click("Btn_MoreGame"));
        Click("Btn_Store");
        string store = Show("Window_Store");
        Assert.Contains("Title \"首冲大礼包4金币\"", store);
        Assert.Contains("Price \"1元\"", store);
        Assert.Contains("Title \"购买80个金币\"", store);
        Assert.DoesNotContain("Btn_BuyProduct1", store);
        // This buy is never paid: gold stays 0, the first-buy button stays, and no confirmation or
        // analytics line appears.
        Click("Btn_BuyFirst");
        Assert.Equal(0, GameDataManager.Gold);
        Assert.False(GameDataManager.IsFirstBuy);
        Assert.True(Active("Btn_BuyFirst"));
        Assert.False(Active("Window_CW"));
        Assert.DoesNotContain("[talkingdata]", Printed);
        // the purchasing flag is cleared: coming back to the app pauses it again
        Player.PauseAndResume();
        Assert.True(Active("Window_Pause"));
    }

    [Fact]
    public void OfferCountsDownForEightHoursFromInstallWhileBoughtFewerThanTwice()
    {
        Boot();
        // Boot saves InstallTime in Unix seconds; the offer runs for eight hours from that time.
        long install = long.Parse(GameDataManager.GetSetttingData("InstallTime", ""));
        GameDataManager.ServerBackInfo = true;
        // One hour after install leaves about seven hours, minus the seconds since startup, hence
        // the range from 6h 59m 50s to 7h.
        GameDataManager.ServerTime = install + 3600;
        Click("Btn_Store");
        TimeSpan left = TimeSpan.Parse(Label("Btn_BuyProduct1/Time"));
        Assert.InRange(left.TotalSeconds, 6 * 3600 + 3590, 7 * 3600);
        Player.Wait(2);
        // The label counts down in real seconds: two seconds later it shows exactly two seconds
        // less.
        Assert.Equal(left.TotalSeconds - 2, TimeSpan.Parse(Label("Btn_BuyProduct1/Time")).TotalSeconds);

        // One earlier purchase keeps the offer; two hide it.
        GameDataManager.SaveSetting("BuyPromotion", "1");
        ReopenStore();
        Assert.True(Active("Btn_BuyProduct1"));
        GameDataManager.SaveSetting("BuyPromotion", "2");
        ReopenStore();
        Assert.False(Active("Btn_BuyProduct1"));

        GameDataManager.SaveSetting("BuyPromotion", "0");
        GameDataManager.ServerTime = install + 8 * 3600 + 1;
        ReopenStore();
        Assert.False(Active("Btn_BuyProduct1"));
        // the last seconds run out while the store is open
        GameDataManager.ServerTime = install + 8 * 3600 - 3 - (long)Time.realtimeSinceStartup;
        ReopenStore();
        Assert.True(Active("Btn_BuyProduct1"));
        Player.Wait(4);
        Assert.False(Active("Btn_BuyProduct1"));

        // a paid offer grants its gold and ends the offer
        ReopenStore();
        // The gift product grants 20 gold, updates the store's gold label and hides the offer.
        Paid("r15_giftcoin");
        Assert.Equal(20, GameDataManager.Gold);
        Assert.Equal("20", Label("Window_Store/Bg/Gold/Text"));
        Assert.False(Active("Btn_BuyProduct1"));
    }

    [Fact]
    public void FreeGoldWatchesARewardAdUpToTenADay()
    {
        Boot();
        GameDataManager.ServerTime = 0;
        Click("Btn_Store");
        Store().Btn_FreeGold(); // channel 2 hides the button; its handler is the game's own
        Assert.Contains("Watch a video to get 1 gold?", Show("Window_CW"));
        // After one second the ad has been watched: one gold, AdCount 1, a floating message, and
        // timeScale back at 1.
        Click("Btn_CWYes", 1);
        Assert.Equal(1, GameDataManager.Gold);
        Assert.Equal(1, GameDataManager.AdCount);
        Assert.Equal("1", Label("Window_Store/Bg/Gold/Text"));
        Assert.Equal("You got 1 gold!", Label("Floating/Text"));
        Assert.Equal(1, Time.timeScale);

        // Ten is the daily limit, so the next offer is refused.
        GameDataManager.AdCount = 10;
        Store().Btn_FreeGold();
        Assert.Contains("No more videos today.", Show("Window_CW"));
        Click("Btn_CWYes");
        // a day after the count began (server time) it starts again
        GameDataManager.ServerTime = Now;
        Store().Btn_FreeGold();
        Assert.Equal(0, GameDataManager.AdCount);

        // no ad to show: "not ready" and nothing given; on a Chinese system the reward comes at once
        typeof(Advertisement).GetField("s_Initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Click("Btn_CWYes");
        Assert.Contains("The video is not ready.", Show("Window_CW"));
        Assert.Equal(1, GameDataManager.Gold);
        Click("Btn_CWYes");
        string lang = Environment.GetEnvironmentVariable("LANG");
        // LANG is restored in finally so a failure here cannot change the language for later
        // tests.
        Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
        try
        {
            Store().Btn_FreeGold();
            Click("Btn_CWYes");
        }
        finally { Environment.SetEnvironmentVariable("LANG", lang); }
        // On the Chinese system the gold arrives without an ad, and it still counts against the
        // daily limit (AdCount 1).
        Assert.Equal(2, GameDataManager.Gold);
        Assert.Equal(1, GameDataManager.AdCount);
    }

    [Fact]
    public void AppraiseOpensTheLinkAndGrantsTwoGold()
    {
        Boot();
        Click("Btn_Store");
        Store().Btn_Appraise();
        Assert.Contains("Rate us 5 stars", Show("Window_CW"));
        // One second after Yes, the rating link is opened, 2 gold is granted, IsAppraise is saved,
        // and the appraise button is hidden.
        Click("Btn_CWYes", 1);
        Assert.Contains("[url] https://games.example/app/1", Printed);
        Assert.Equal(2, GameDataManager.Gold);
        Assert.Contains("IsAppraise\t1", File.ReadAllText(Path.Combine(SaveDir, "Setting")));
        Assert.False(Store().m_AppraiseGo.activeSelf);
        Assert.Equal("You got 2 gold!", Label("Floating/Text"));
    }

    [Fact]
    public void RestoreFailsWithFloatingTextAndClosesTheLoading()
    {
        Boot();
        Click("Btn_Restore");
        Assert.Equal("Restore failed.", Label("Floating/Text"));
        Assert.DoesNotContain("ray", Show("Loading"));
        // Waits beyond thirty seconds to check that no window appears later.
        Player.Wait(31);
        Assert.False(Active("Window_CW"));
    }

    [Fact]
    public void LikeLinkOnTheStartWindow()
    {
        Boot();
        Click("Btn_Like");
        Assert.Contains("[url] https://games.example/app/1", Printed);
    }

    [Fact]
    public void ComingBackShowsThePauseWindowWithOwnBannerUnlessBuying()
    {
        Boot();
        Click("Btn_Restore");
        // A pause and resume just after Restore shows no pause window; 3.5 seconds later the same
        // steps show it and set timeScale to 0.
        Player.PauseAndResume();
        Assert.False(Active("Window_Pause"));
        Player.Wait(3.5f);
        Player.PauseAndResume();
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Btn_AdClick [sprite=Banner", Show("Window_Pause"));
        Click("Btn_AdClick");
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=", Printed);
        // Closing the pause window sets timeScale back to 1.
        Click("Window_Pause/Btn_CloseWindow");
        Assert.False(Active("Window_Pause"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PopShowsOwnBannerAndItsCloseShowsTheDueInterstitial()
    {
        Level("StorePop.json", 1);
        GameDataManager.IsShowAd = true;
        AdManager ads = AdManager.Instance;
        // The interstitial is not ready one second before NormalAdCd and is ready one second after
        // it.
        Player.Wait(AppConst.NormalAdCd - 1);
        Assert.False(ads.interstitialOK);
        Player.Wait(2);
        Assert.True(ads.interstitialOK);

        Click("PopBtn");
        Assert.Contains("BottomBanner [sprite=Banner", Show("BottomBanner"));
        Assert.Contains("a=1 ray]", Show("BottomBanner"));
        Click("BottomBanner");
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=", Printed);
        // Closing the pop shows the due interstitial, which clears the ready flag and restarts
        // attackTimer near NormalAdCd.
        Click("PopCloseMask");
        Assert.False(ads.interstitialOK);
        Assert.InRange(ads.attackTimer, AppConst.NormalAdCd - 1, AppConst.NormalAdCd);
        Assert.DoesNotContain("ray", Show("BottomBanner"));

        // ads removed (paid): the timer stands still
        Paid("r15_removead");
        // Once ads are removed, the timer keeps the same value across five seconds.
        float timer = ads.attackTimer;
        Player.Wait(5);
        Assert.Equal(timer, ads.attackTimer);
    }

    [Fact]
    public void ServerTimeAndAdFlagComeFromTheAdTimeServer()
    {
        int port = FreePort();
        // The ad-time server runs on a background thread so it cannot keep the test process alive.
        new Thread(() => Program.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
        // Tries to connect up to 100 times, 50 ms apart (about five seconds), until the server
        // accepts.
        for (int i = 0; i < 100; i++)
            try { using (new TcpClient("127.0.0.1", port)) break; } catch (SocketException) { Thread.Sleep(50); }
        BootThrough(port);
        // Steps frames under the same bound until both the server answer and the ad flag have
        // arrived.
        for (int i = 0; i < 100 && !(GameDataManager.ServerBackInfo && Printed.Contains("showad")); i++)
        {
            Thread.Sleep(50);
            Player.Frame();
        }
        Assert.True(GameDataManager.ServerBackInfo);
        // The server time is within ten seconds of this machine's clock.
        Assert.InRange(GameDataManager.ServerTime, Now - 10, Now);
        Assert.True(GameDataManager.IsShowAd);
        Assert.Contains("GET http://api.example/littlegametime.php?gameid=81&time=true", Printed);
        Click("Btn_MoreGame");
        Assert.Contains("[url] https://games.example/developer/1", Printed);
        Click("Btn_Store");
        // A new install with live server time leaves just under eight hours, so the label reads
        // 07:59 and some seconds.
        Assert.Matches("^07:59:[0-5][0-9]$", Label("Btn_BuyProduct1/Time"));
    }
}
