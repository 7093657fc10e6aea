// Stand-in for the AiBei billing SDK: no payment can be made, every purchase answers unpaid.
using System;

public static class AiBei_IAP
{
    /// <summary>Asks to buy a product; the callback gets (paid, result), here always unpaid.</summary>
    public static void BuyProduct(int productId, Action<bool, string> callBack)
    {
        if (callBack != null) callBack(false, "unpaid");
    }
}
