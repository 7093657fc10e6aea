/// <summary>
/// 图片文字ID
/// </summary>
public enum SpriteTextId
{
}
