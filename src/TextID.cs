/// <summary>
/// 界面文本ID 值为LanguageText中的文本ID
/// </summary>
public enum TextID
{
    /// <summary>
    /// Values are explicit, so member order does not matter. They run 301 to 322 with no gaps, and
    /// a new member needs its own explicit ID.
    /// </summary>
    BtnYes = 301,
    BtnCancel = 302,
    BtnSkip = 303,
    BtnRestry = 304,
    BtnAppraise = 305,
    BtnFreeGold = 306,
    BtnRemoveAd = 307,
    BtnRestorePurchase = 308,
    StoreTitle = 309,
    SettingTitle = 310,
    SoundTitle = 311,
    LanguageTitle = 312,
    Language = 313,
    AdEnough = 314,
    AdNotReady = 315,
    GoldNotEnough = 316,
    NoTipShow = 317,
    RestoreSuccess = 318,
    RestoreFailed = 319,
    CongratulationContent = 320,
    ConnectionFailedContent = 321,
    DeleteSaveContent = 322,
}
