/// <summary>
/// 内购商品ID 值为购买获得的金币数
/// </summary>
public enum ProductName
{
    r15_removead = 0,
    r15_giftcoin = 20,
    r15_coin1 = 12,
    r15_coin2 = 28,
    r15_coin3 = 54,
    r15_coin4 = 80,
}
