/*
 * Provides the title screen, with a carousel for picking a mission, lock display, save deletion,
 * language refresh and links to the store and settings. The carousel index 0 to 2 stands for
 * missions 1 to 3. Each mission's unlock state is read from the setting "Mission" plus its number,
 * but index 0 always counts as playable. Opening the mission panel sends the player to the
 * preface, mission 0 or mission 1, or to the selection panel, depending on the progress flags. The
 * last three methods wipe saved progress, show the on-screen log, or write unlock and gold
 * settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{
    public Image m_MissionImage;

    public Image m_MissionLock;

    public Image m_MoreGameTrigger;

    public Text m_RestoreText;

    public Sprite[] m_MissionSprites;
    public Sprite[] m_LevelSprites;

    public RectTransform m_BgTrans;

    public RectTransform m_MaskTrans;

    public RectTransform m_RestoreBgTrans;

    public GameObject m_MissionSelectPanel;

    public PrefaceScript m_Preface;

    public Image m_LevelImage;

    public UGUISpriteAnimation m_LockClickAin;

    private int m_SelectIndex;

    private int m_NowLanguage;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // A negative LastMission (set after a save is deleted) keeps index 0. The sprite arrays
        // must have an entry for whatever index is used.
        if (GameDataManager.LastMission >= 0)
        {
            m_SelectIndex = GameDataManager.LastMission;
        }
        m_MissionImage.sprite = m_MissionSprites[m_SelectIndex];
        m_LevelImage.sprite = m_LevelSprites[m_SelectIndex];

        m_MaskTrans.localScale = UIRoot.Instance.m_FullScreenScale;
        m_RestoreBgTrans.gameObject.SetActive(false);
    }

    public override void Open()
    {
        base.Open();

        RefreshLanguage();

        // This only ever enables the trigger. It stays as it was when either condition is false.
        if (GameDataManager.ServerBackInfo && GameDataManager.IsShowAd)
        {
            m_MoreGameTrigger.enabled = true;
        }
        SoundManager.Instance.PlayBGM(SoundName.mainMisuc);
    }

    public void RefreshLanguage()
    {
        if (m_NowLanguage == GameDataManager.Language)
        {
            return;
        }

        m_RestoreText.SetText(TextID.BtnRestorePurchase);
        m_RestoreBgTrans.sizeDelta = new Vector2(m_RestoreText.preferredWidth + 50, m_RestoreBgTrans.sizeDelta.y);

        m_NowLanguage = GameDataManager.Language;
    }

    public void DeleteSave()
    {
        // Carousel index 0 clears mission 1's data. Setting LastMission to -1 makes the next Init
        // fall back to index 0.
        GameDataManager.ClearMissionDatas(m_SelectIndex + 1);
        MissionManager.Instance.ClearAll();
        GameDataManager.LastMission = -1;
    }

    public void RefreshMission(int index)
    {
        m_SelectIndex = index;
        Debug.Log(index);
        m_MissionImage.sprite = m_MissionSprites[index];
        m_LevelImage.sprite = m_LevelSprites[index];

        // Indexes above 2 keep missionNum at 0 and check the "Mission0" flag.
        int missionNum = 0;
        if (m_SelectIndex == 0)
        {
            missionNum = 1;
        }
        else if (m_SelectIndex == 1)
        {
            missionNum = 2;
        }
        else if (m_SelectIndex == 2)
        {
            missionNum = 3;
        }
        if (GameDataManager.GetSetttingData("Mission" + missionNum, false))
        {
            m_MissionLock.gameObject.SetActive(false);
            this.enabled = false;
        }
        else
        {
            m_MissionLock.enabled = true;
            m_MissionLock.gameObject.SetActive(true);
            // Index 0 shows the lock and then hides it again, so the first mission is never shown
            // as locked.
            if (m_SelectIndex == 0)
            {
                m_MissionLock.gameObject.SetActive(false);
                this.enabled = false;
            }
        }
    }

    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.LikeUrl);
    }

    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.MoreGameUrl);
    }

    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }

    public void Btn_SettingClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(false);
    }

    public void Btn_Achieve()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }
    public void Btn_Restore()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        IAPManager.Instance.RestoreTransaction();
    }

    public void Btn_MissionNext(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Adding the length before the modulo keeps the result non-negative. With 3 missions,
        // moving back from 0 gives (0 - 1 + 3) % 3 = 2.
        m_SelectIndex = (m_SelectIndex + value + m_MissionSprites.Length) % m_MissionSprites.Length;
        RefreshMission(m_SelectIndex);
    }

    public void Btn_MissionClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Mirrors the mapping in RefreshMission. An index above 2 is passed through unchanged as
        // the mission number.
        int index = m_SelectIndex;
        if (m_SelectIndex == 0)
        {
            index = 1;
        }
        else if (m_SelectIndex == 1)
        {
            index = 2;
        }
        else if (m_SelectIndex == 2)
        {
            index = 3;
        }
        if (GameDataManager.GetSetttingData("Mission" + index, false))
        {
            GameManager.Instance.StartMission(index);
        }
        else
        {
            // A locked mission plays the lock animation. Index 0 still starts mission 1, matching
            // the lock display.
            m_LockClickAin.play();
            if (m_SelectIndex == 0)
            {
                GameManager.Instance.StartMission(index);
            }
        }
    }


    public void Btn_DeleteMissionInfo()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowDeleteSave(this);
    }



    public void Btn_OpenMissionPanel()
    {
        // Tip data is loaded before any mission can start, so Window_Common.Open finds it.
        GameDataManager.InitTipData();
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Once Mission2Finish is set, the player picks from the panel. Before that, a finished
        // preface leads to mission 1 if Mission1Finish is set and to mission 0 otherwise, and an
        // unfinished preface plays it.
        if (GameDataManager.GetSetttingData("Mission2Finish", false))
        {
            m_MissionSelectPanel.SetActive(true);
        }
        else
        {
            if (GameDataManager.GetSetttingData("PrefaceOver", false))
            {
                if (GameDataManager.GetSetttingData("Mission1Finish", false))
                {
                    GameManager.Instance.StartMission(1);
                }
                else
                {
                    GameManager.Instance.StartMission(0);
                }

            }
            else
            {
                m_Preface.ShowPreface();
                
            }
        }
    }

    public void Btn_CloseMissionPanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_MissionSelectPanel.SetActive(false);
    }
    public void Btn_DeleteInfos()
    {
        // The sound preference is saved before the settings file and dictionary are wiped, then
        // written back, so it survives the reset.
        bool isOpenMusic = GameDataManager.IsOpenSound;
        FileManager.DeleteFile("Setting");
        // Clears the stored data for every MissionName value, not just the selected one.
        int[] missionArray = (int[])System.Enum.GetValues(typeof(MissionName));
        for (int i = 0; i < missionArray.Length; i++)
        {
            GameDataManager.ClearMissionDatas(missionArray[i]);
        }
        GameDataManager.m_SettingDic.Clear();
        MissionManager.Instance.ClearAll();
        GameDataManager.IsOpenSound = isOpenMusic;
        GameDataManager.LastMission = -1;
        m_SelectIndex = 0;
        // 清除关卡提示
        FileManager.DeleteFile("TipConsume");
    }
    /// <summary>
    /// Turns on the LogToScreen window on the object named "Debug", if both exist.
    /// </summary>
    public void Btn_OpenConsolo() {
        GameObject go = GameObject.Find("Debug");
        if (go != null) {
            LogToScreen logToScreen = go.GetComponent<LogToScreen>();
            if (logToScreen != null) {
                logToScreen.m_DrawWindow = true;
            }
        }
    }
    /// <summary>
    /// Writes settings for 1000 gold, unlock flags Mission0 to Mission4, and finish flags for
    /// missions 2 to 4. Mission2Finish makes Btn_OpenMissionPanel go straight to the selection
    /// panel.
    /// </summary>
    public void Btn_OpenAllLevel() {
        GameDataManager.SaveSetting("Gold", "1000");
        

        GameDataManager.SaveSetting("Mission0", "1");
        GameDataManager.SaveSetting("Mission1", "1");
        GameDataManager.SaveSetting("Mission2", "1");
        GameDataManager.SaveSetting("Mission3", "1");
        GameDataManager.SaveSetting("Mission4", "1");

        GameDataManager.SaveSetting("Mission2Finish", "1");
        GameDataManager.SaveSetting("Mission3Finish", "1");
        GameDataManager.SaveSetting("Mission4Finish", "1");
    }
}
