/*
 * Keeps game state in static dictionaries that mirror plain-text save files of "key<TAB>value"
 * lines. There is one "Setting" file for global options and one "Mission<n>" file per mission,
 * whose bag is a single comma-joined entry. Every save rewrites the whole file at once. Init and
 * LoadMissionData must run before the matching getters return stored values. Chat lookups are
 * built from a dictionary passed in. Item types and default tip data come from the gamedatas
 * bundle through AssetBundleManager, and item info is cached per name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 游戏数据管理 设置、任务存档、背包、对话、道具与提示
/// 存档为文本文件 每行 "键\t值"
/// </summary>
public static class GameDataManager
{
    #region 设置 Setting
    /// <summary>
    /// Init replaces this dictionary; each SaveSetting writes the whole dictionary back to the
    /// "Setting" file.
    /// </summary>
    public static Dictionary<string, string> m_SettingDic = new Dictionary<string, string>();

    public static bool ServerBackInfo { get; set; }
    public static long ServerTime { get; set; }
    public static bool IsShowAd { get; set; }

    /// <summary>
    /// Each get parses the stored text again, and each set writes to disk at once. A missing or
    /// unparseable value gives the default: a stored "abc" for Gold reads as 0.
    /// </summary>
    public static int Gold { get { return GetInt(m_SettingDic, "Gold", 0); } set { SaveSetting("Gold", value.ToString()); } }
    public static int Language { get { return GetInt(m_SettingDic, "Language", -1); } set { SaveSetting("Language", value.ToString()); } }
    public static int LastMission { get { return GetInt(m_SettingDic, "LastMission", -1); } set { SaveSetting("LastMission", value.ToString()); } }
    public static int AdCount { get { return GetInt(m_SettingDic, "AdCount", 0); } set { SaveSetting("AdCount", value.ToString()); } }
    /// <summary>
    /// Bools are stored as "1" or "0". Any other stored text reads as false; only a missing key
    /// gives the default.
    /// </summary>
    public static bool IsOpenSound { get { return GetSetttingData("IsOpenSound", true); } set { SaveSetting("IsOpenSound", value ? "1" : "0"); } }
    public static bool IsBuyAd { get { return GetSetttingData("IsBuyAd", false); } set { SaveSetting("IsBuyAd", value ? "1" : "0"); } }
    public static bool IsFirstBuy { get { return GetSetttingData("IsFirstBuy", false); } set { SaveSetting("IsFirstBuy", value ? "1" : "0"); } }
    public static bool IsAppraise { get { return GetSetttingData("IsAppraise", false); } set { SaveSetting("IsAppraise", value ? "1" : "0"); } }

    /// <summary>
    /// 读取设置 首次启动记录安装时间(Unix秒)
    /// </summary>
    public static void Init()
    {
        // Until this runs, the setting properties see the empty starting dictionary and return
        // their defaults.
        m_SettingDic = Read("Setting");
        // InstallTime is written only on the first run, because later runs find the key already
        // loaded.
        if (!m_SettingDic.ContainsKey("InstallTime"))
            SaveSetting("InstallTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
    }

    public static string GetSetttingData(string Key, string Default)
    {
        string value;
        return m_SettingDic.TryGetValue(Key, out value) ? value : Default;
    }

    public static bool GetSetttingData(string Key, bool Default)
    {
        string value;
        return m_SettingDic.TryGetValue(Key, out value) ? value == "1" : Default;
    }

    public static void SaveSetting(string Key, string Value)
    {
        m_SettingDic[Key] = Value;
        Write("Setting", m_SettingDic);
    }
    #endregion

    #region 任务存档 Mission
    /// <summary>
    /// Names the file that SaveMissionData writes, "Mission" plus this index. It stays 0 until
    /// LoadMissionData sets it.
    /// </summary>
    static int m_MissionIndex;
    static Dictionary<string, string> m_MissionDic = new Dictionary<string, string>();
    public static List<string> m_BagData = new List<string>();

    /// <summary>
    /// 读取任务存档 包括背包
    /// </summary>
    public static void LoadMissionData(int Mission)
    {
        m_MissionIndex = Mission;
        m_MissionDic = Read("Mission" + Mission);
        m_BagData = new List<string>();
        string bag;
        // An empty BagData value is skipped, because splitting "" would add one empty item to the
        // bag.
        if (m_MissionDic.TryGetValue("BagData", out bag) && bag.Length > 0)
            m_BagData.AddRange(bag.Split(','));
    }

    public static int GetMissionData(string Key, int Default = 0)
    {
        return GetInt(m_MissionDic, Key, Default);
    }

    public static void SaveMissionData(string Key, string Value)
    {
        m_MissionDic[Key] = Value;
        Write("Mission" + m_MissionIndex, m_MissionDic);
    }

    public static bool GetOpreationData(string Key)
    {
        return GetMissionData(Key) == 1;
    }

    public static void SaveOperationData(string Key)
    {
        SaveMissionData(Key, "1");
    }

    /// <summary>
    /// Names are joined with commas, so on reload a name that contains a comma comes back as
    /// separate entries.
    /// </summary>
    public static void SaveGetBagData(string ItemName)
    {
        m_BagData.Add(ItemName);
        SaveMissionData("BagData", string.Join(",", m_BagData));
    }

    public static void SaveUseBagData(string ItemName)
    {
        // List.Remove drops only the first match, so one of two equal items stays in the bag.
        m_BagData.Remove(ItemName);
        SaveMissionData("BagData", string.Join(",", m_BagData));
    }

    /// <summary>
    /// The file is deleted even for a mission that is not loaded. Memory is cleared only for the
    /// current one, and m_MissionIndex is kept, so a later save recreates that file.
    /// </summary>
    public static void ClearMissionDatas(int Mission)
    {
        FileManager.DeleteFile("Mission" + Mission);
        if (Mission == m_MissionIndex)
        {
            m_MissionDic.Clear();
            m_BagData.Clear();
        }
    }
    #endregion

    #region 对话 Chat
    /// <summary>
    /// 对话文本ID -> 说话人文本ID
    /// </summary>
    public static Dictionary<string, int> m_ChatManDic;
    /// <summary>
    /// 段落ID -> 段落内的对话文本ID 对话文本ID为段落ID加两位序号
    /// </summary>
    public static Dictionary<string, string[]> m_ChatParagraphDic = new Dictionary<string, string[]>();

    public static void InitChatsManData(Dictionary<string, int> Dic)
    {
        m_ChatManDic = Dic;
        var paragraphs = new Dictionary<string, List<string>>();
        foreach (var item in Dic)
        {
            // The paragraph ID is the key minus its last two characters: "10203" gives "102". A
            // one-character key makes Substring throw.
            string paragraph = item.Key.Substring(0, item.Key.Length - 2);
            List<string> texts;
            if (!paragraphs.TryGetValue(paragraph, out texts))
                paragraphs.Add(paragraph, texts = new List<string>());
            texts.Add(item.Key);
        }
        m_ChatParagraphDic = new Dictionary<string, string[]>();
        foreach (var item in paragraphs)
        {
            // An ordinal sort keeps the two-digit order inside a paragraph, so "10201" comes
            // before "10210".
            item.Value.Sort(string.CompareOrdinal);
            m_ChatParagraphDic.Add(item.Key, item.Value.ToArray());
        }
    }
    #endregion

    #region 道具 Item
    static Dictionary<string, ItemType> m_ItemTypeDic;
    static Dictionary<string, ItemInfo> m_ItemDic = new Dictionary<string, ItemInfo>();

    public static ItemInfo GetItemInfo(string Name)
    {
        ItemInfo info;
        if (m_ItemDic.TryGetValue(Name, out info))
            return info;
        // ItemTable is read only on the first cache miss. Column 0 is the item name and column 1
        // an ItemType name; Enum.Parse throws on a name the enum lacks.
        if (m_ItemTypeDic == null)
        {
            m_ItemTypeDic = new Dictionary<string, ItemType>();
            TextAsset asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "ItemTable");
            GameDatas datas = JsonUtility.FromJson<GameDatas>(asset.text);
            for (int i = 0; i < datas.Infos.Length; i++)
                m_ItemTypeDic[datas.Infos[i].Texts[0]] = (ItemType)Enum.Parse(typeof(ItemType), datas.Infos[i].Texts[1]);
        }
        ItemType type;
        // A name missing from the table leaves type at its default, Normal, so no big sprite is
        // loaded for it.
        m_ItemTypeDic.TryGetValue(Name, out type);
        Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Name);
        Sprite bigSprite = null;
        // Only Tip, Combi and Split items get a second sprite, named Name plus "Big".
        if (type == ItemType.Tip || type == ItemType.Combi || type == ItemType.Split)
            bigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Name + "Big");
        info = new ItemInfo(Name, sprite, type, bigSprite);
        // Later calls for the same name return this same ItemInfo without touching the bundles.
        m_ItemDic.Add(Name, info);
        return info;
    }
    #endregion

    #region 提示 Tip
    public static TipData tipData;

    /// <summary>
    /// 读取提示数据 有存档用存档 否则用默认数据
    /// </summary>
    public static void InitTipData()
    {
        // A saved "TipConsume" file wins over the bundled TipData. SaveTipData writes that file,
        // so after the first save the defaults are no longer read.
        string json = FileManager.ReadFile("TipConsume");
        if (json == null)
            json = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "TipData").text;
        tipData = JsonUtility.FromJson<TipData>(json);
    }

    public static void SaveTipData(TipData Data)
    {
        tipData = Data;
        FileManager.SaveFile("TipConsume", JsonUtility.ToJson(Data));
    }
    #endregion

    #region 文件 File
    static int GetInt(Dictionary<string, string> Dic, string Key, int Default)
    {
        string value;
        int result;
        if (Dic.TryGetValue(Key, out value) && int.TryParse(value, out result))
            return result;
        return Default;
    }

    static Dictionary<string, string> Read(string FileName)
    {
        var dic = new Dictionary<string, string>();
        string text = FileManager.ReadFile(FileName);
        if (text == null)
            return dic;
        foreach (string line in text.Split('\n'))
        {
            // Text is split at the first tab, so a value may contain tabs. A tab at index 0 or no
            // tab skips the line, as does the empty line after the final '\n'.
            int tab = line.IndexOf('\t');
            if (tab > 0)
                dic[line.Substring(0, tab)] = line.Substring(tab + 1);
        }
        return dic;
    }

    static void Write(string FileName, Dictionary<string, string> Dic)
    {
        StringBuilder builder = new StringBuilder();
        foreach (var item in Dic)
            builder.Append(item.Key).Append('\t').Append(item.Value).Append('\n');
        FileManager.SaveFile(FileName, builder.ToString());
    }
    #endregion
}
