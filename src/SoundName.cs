/// <summary>
/// 音效名 也是sounds包中音频的名字 Null不播放
/// </summary>
public enum SoundName
{
    /// <summary>
    /// Null is 0, the enum default. Each later member takes the next integer, so inserting a name
    /// shifts the values of all that follow.
    /// </summary>
    Null = 0,
    button,
    chelun,
    guancai,
    gunshot,
    handShow,
    heartbeat,
    jianciru,
    jiaobu,
    lastBoos,
    lingdang,
    m1Misuc,
    m2Misuc,
    m3Misuc,
    m4Guodu,
    m4attactClick,
    mainMisuc,
    mumendakai,
    pickup,
    qiaodiban,
    runesblink,
    shengshui,
    witchBeattack,
    witchDie,
    witchattack,
    wolfattack,
}
