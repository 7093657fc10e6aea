/*
 * Loads localized strings into a lazily created singleton: Init picks the system language when
 * none is saved, then GetLanguageInfo reads two JSON text assets from the gamedatas bundle into
 * one id-to-text dictionary. In each record, Texts[0] is the id and Texts[Language] is the text
 * for the chosen language, so the saved language number doubles as a column index. The chat
 * records also pass a per-id number to GameDataManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏语言管理 
/// </summary>
public class LanguageManager
{
    private static LanguageManager m_Instance;
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }


    private Dictionary<string, string> m_TextDic = new Dictionary<string, string>();
    private Dictionary<string, string> m_SpriteDic = new Dictionary<string, string>();
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // -1 marks an unset language; a saved choice is kept.
        if (GameDataManager.Language == -1)
        {
            GameDataManager.Language = GetNowLanguage();
        }
        //将文本读到内存中
        GetLanguageInfo();
    }

    /// <summary>
    /// 获取文本并加载 在json中找到当前ID对应的值，放到内存
    /// </summary>
    public void GetLanguageInfo()
    {
        //读取文本索引
        m_SpriteDic.Clear();
        // Clearing both dictionaries first lets this run again after a language change instead of
        // failing on duplicate keys.
        m_TextDic.Clear();

        TextAsset tempAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "LanguageText");

        GameDatas tempGameData1 = JsonUtility.FromJson<GameDatas>(tempAsset.text);

        for (int i = 0; i < tempGameData1.Infos.Length; i++)
        {
            // Dictionary.Add throws if an id repeats, including across the two files, since both
            // fill m_TextDic.
            m_TextDic.Add(tempGameData1.Infos[i].Texts[0], tempGameData1.Infos[i].Texts[GameDataManager.Language]);
        }

        tempAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "ChatTexts");
        GameDatas tempGameData2 = JsonUtility.FromJson<GameDatas>(tempAsset.text);
        var dic = new Dictionary<string, int>();
        for (int i = 0; i < tempGameData2.Infos.Length; i++)
        {
            m_TextDic.Add(tempGameData2.Infos[i].Texts[0], tempGameData2.Infos[i].Texts[GameDataManager.Language]);
            Debug.Log(tempGameData2.Infos[i].Texts[0]+"===="+i);
            // Column 8 of each chat record must parse as an int; the id-to-number map goes to
            // InitChatsManData.
            dic.Add(tempGameData2.Infos[i].Texts[0], int.Parse(tempGameData2.Infos[i].Texts[8]));
        }    
        GameDataManager.InitChatsManData(dic);
    }

    /// <summary>
    /// 获取文本
    /// </summary>
    public string GetText(string id)
    {
        string tempStr = string.Empty;
        // A missing id logs an error and returns null, because TryGetValue sets the out value to
        // its default.
        if (!m_TextDic.TryGetValue(id, out tempStr))
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        return tempStr;
    }

    /// <summary>
    /// 获取图片文字资源
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Sprite GetSpriteText(string id)
    {
        string name;
        if (!m_SpriteDic.TryGetValue(id, out name))
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        Sprite tempSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, name);
        return tempSprite;
    }

    /// <summary>
    /// 获取当前本机系统语言
    /// </summary>
    /// <returns></returns>
    public int GetNowLanguage()
    {
        // The returned number is the Texts column used by GetLanguageInfo: 1 for any Chinese, 2 to
        // 7 for English, German, Russian, French, Japanese and Korean, and 2 for every other
        // language.
        switch (Application.systemLanguage)
        {
            //中文
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return 1;
            case SystemLanguage.English:
                return 2;
            case SystemLanguage.German:
                return 3;
            case SystemLanguage.Russian:
                return 4;
            case SystemLanguage.French:
                return 5;
            case SystemLanguage.Japanese:
                return 6;
            case SystemLanguage.Korean:
                return 7;
            default:
                return 2;
        }
    }
}
