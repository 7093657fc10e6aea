// Stand-in for the TalkingData game analytics SDK: each event is printed as "[talkingdata] ...".
using System;

/// <summary>
/// Unlike the TalkingData SDK, which reports events to its analytics service, nothing here leaves
/// the process.
/// </summary>
public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Console.WriteLine("[talkingdata] OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        Console.WriteLine("[talkingdata] OnChargeSuccess " + orderId);
    }

    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        Console.WriteLine("[talkingdata] OnReward " + virtualCurrencyAmount + " " + reason);
    }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        Console.WriteLine("[talkingdata] OnPurchase " + item + " " + itemNumber + " " + priceInVirtualCurrency);
    }
}
