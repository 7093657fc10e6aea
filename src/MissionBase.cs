/*
 * Sets up a mission screen: Init fetches the common and chat windows and initialises its pops and
 * panels, and Open brings the mission to the front after catching up the locks and operation data
 * of the chapters reached so far. Close hides it along with all panels and pops.
 */
using UnityEngine;


public class MissionBase : MonoBehaviour
{


    public MissionName m_MissionName { get; private set; }

    public Window_Common m_Common { get; private set; }

    public Window_Chat m_Chat { get; protected set; }

    [HideInInspector]
    public ChapterOperationDatas[] m_OperationDatas;

    [HideInInspector]
    public ChapterLocks[] m_ChapterLocks;


    public bool m_CloseDestroy;

    public PopBase[] m_Pops;

    public PanelBase[] m_Panels;

    int m_ChapterIndex;

    public virtual void Init(MissionName Name)
    {
        m_MissionName = Name;

        m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);

        m_Chat = WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
        // If the chat window is not open yet, it is opened and then hidden.
        if (m_Chat == null)
        {
            m_Chat = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
            m_Chat.gameObject.SetActive(false);
        }

        for (int i = 0; i < m_Pops.Length; i++)
        {
            m_Pops[i].Init();
        }

        for (int i = 0; i < m_Panels.Length; i++)
        {
            m_Panels[i].Init();
        }
    }

    public virtual void InitOperation(int ChapterIndex)
    {

        // Initialises only chapters from the last index handled up to ChapterIndex, capped by
        // m_OperationDatas, and m_ChapterLocks needs at least as many entries: starting from 0,
        // chapter 2 runs indices 0 and 1, and a later chapter 3 runs only index 2.
        for (int i = m_ChapterIndex; i < m_OperationDatas.Length && i < ChapterIndex; i++)
        {
            for (int j = 0; j < m_ChapterLocks[i].m_Locks.Length; j++)
            {
                m_ChapterLocks[i].m_Locks[j].Init();
            }

            for (int j = 0; j < m_OperationDatas[i].m_ChapterOperationDatas.Length; j++)
            {
                m_OperationDatas[i].m_ChapterOperationDatas[j].Init();
            }
        }
        m_ChapterIndex = ChapterIndex;
    }

    public virtual void Open()
    {
        // The saved chapter defaults to 1.
        int Chapter = GameDataManager.GetMissionData("Chapter", 1);
        if (m_ChapterIndex != Chapter)
        {
            InitOperation(Chapter);
        }



      transform.SetAsLastSibling();
        gameObject.SetActive(true);
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).RefreshName(this);
        UIRoot.Instance.CloseLoading(true);

    }


    public virtual void Close()
    {
        gameObject.SetActive(false);
        MissionManager.Instance.CloseAllPanel();
        MissionManager.Instance.CloseAllPop();
    }


    public void Btn_ClosePanel()
    {
        MissionManager.Instance.ClosePanel();
        // An interstitial ad is shown on closing a panel whenever one is ready.
        if (AdManager.Instance.interstitialOK)
        {
            AdManager.Instance.ShowAd();
        }
    }


    public void Btn_GoToMission(int Missionindex)
    {
        GameManager.Instance.GoTo(Missionindex,true);
    }

}
