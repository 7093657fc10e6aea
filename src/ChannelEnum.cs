/// <summary>
/// 发布渠道
/// </summary>
public enum ChannelEnum
{
    Channel_1,
    Channel_2,
}
