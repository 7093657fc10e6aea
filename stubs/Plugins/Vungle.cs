// Stand-in for the Vungle ads SDK: no advert is ever available.
using System;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView { get; }
    public double TimeWatched { get; }
    public bool WasCallToActionClicked { get; }
}

public static class Vungle
{
    /// <summary>
    /// Never raised here, since playAd does nothing; the SDK raises it when an ad ends.
    /// </summary>
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string appId, string[] placementIds) { }
    public static void loadAd(string placementId) { }
    public static bool isAdvertAvailable(string placementId) { return false; }
    public static void playAd(string placementId) { }
}
