/*
 * Types a chat paragraph into a text box line by line and, when the player taps after the last
 * line, closes it and restores the bag and common windows. ShowPreface records the paragraph as
 * watched, looks up its line ids and starts typing after a short delay. SetContentText appends
 * each localized line and chains itself from the tween's completion until the ids run out. Taps
 * are ignored until BgMoveOk has set m_CanTouch and the first line has begun.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class M1ExcessiveText : MonoBehaviour
{
    public Text m_Text;

    public Image m_MaskImage;

    public EventTrigger m_EndCallBack;

    private bool m_CanTouch = false;

    private bool m_IsBegin = false;

    private bool m_IsTypeWord = false;

    private string m_ParagraphId;

    private string[] m_TextsId;

    private int m_NowIndex;

    public bool m_ShowBag = true;

    private int m_LastSide = 1;

    /// <summary>
    /// Everything typed so far; each line is appended so earlier lines stay on screen.
    /// </summary>
    private string m_textStr = string.Empty;

    public void ShowPreface(string ParagraphId)
    {
        GameDataManager.SaveOperationData("WatchChat" + ParagraphId);

        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);

        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);

        Window_Common window_comm = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        if (window_comm)
        {
            window_comm.HiddeHelpBtn();
            window_comm.hiddeInfoBnt();
        }

        gameObject.SetActive(true);
        Image img = gameObject.GetComponent<Image>();
        img.Show();

        m_Text.Show();
        m_Text.text = string.Empty;

        string[] texts;

        // An unknown paragraph leaves the emptied text box showing with nothing typed.
        if (!GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out texts))
        {
            return;
        }

        m_ParagraphId = ParagraphId;
        m_TextsId = texts;

        StartCoroutine(DelayStart());
    }

    private void SetContentText()
    {

        int id = GameDataManager.m_ChatManDic[m_TextsId[m_NowIndex]];

        string text = LanguageManager.Instance.GetText(m_TextsId[m_NowIndex]);

        m_textStr += text;

        // Animates the whole accumulated string at 0.05 s per character of the new line only, so a
        // 20-character line takes 1 second.
        m_Text.DOText(m_textStr, 0.05f * text.Length, true, ScrambleMode.None, null).OnComplete(() =>
        {
            m_IsTypeWord = false;
            if (m_NowIndex >= m_TextsId.Length)
            {
                return;
            }

            SetContentText();
        });

        m_IsTypeWord = true;
        // The index advances before the tween ends, so the completion check already compares
        // against the next line.
        m_NowIndex++;
    }

    private IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(0.5f);

        SetContentText();

        m_IsBegin = true;
    }

    public void Btn_ContentClick()
    {

        if (!m_CanTouch)
        {
            return;
        }
        if (!m_IsBegin)
        {
            return;
        }



        if (m_IsTypeWord)
        {
            // Jumps the typing tween to its end instead of advancing, so this tap only finishes
            // the current line.
            m_Text.DOComplete(false);

            return;
        }
        // Once all lines have been shown, a tap closes only when an end callback is set; otherwise
        // it does nothing.
        if (m_NowIndex >= m_TextsId.Length)
        {
            if (m_EndCallBack != null)
            {
                Close();
            }

            return;
        }

        SetContentText();

        SoundManager.Instance.PlayEffect(SoundName.button);
    }

    public void Close()
    {
        m_Text.text = string.Empty;
        if (m_MaskImage != null)
        {

            // Fades the mask to full opacity over 3 seconds before running the end callback and
            // reopening windows.
            this.m_MaskImage.DOFade(1, 3).OnComplete(() =>
            {
                if (m_EndCallBack != null)
                {
                    m_EndCallBack.m_CallBackEvent.Invoke();
                    // Cleared after invoking so a second Close cannot run it again.
                    m_EndCallBack = null;
                }

                if (m_ShowBag)
                {
                    WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
                    WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);

                    Window_Common window_comm = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                    if (window_comm)
                    {
                        window_comm.ShowmHelpBtn();
                    }
                }
            });
        }
        else
        {
            if (m_EndCallBack != null)
            {
                m_EndCallBack.m_CallBackEvent.Invoke();
                m_EndCallBack = null;
            }

            if (m_ShowBag)
            {
                WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
                WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);

                Window_Common window_comm = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                if (window_comm)
                {
                    window_comm.ShowmHelpBtn();
                }
            }
        }
    }

    public void BgMoveOk()
    {
        m_CanTouch = true;
    }

    public void PlayBGMis(string soundName)
    {
        // Enum.Parse throws if soundName matches no SoundName member.
        SoundName tempSound = (SoundName)System.Enum.Parse(typeof(SoundName), soundName);

        SoundManager.Instance.PlayBGM();
        SoundManager.Instance.PlayBGM (tempSound);
    }
}
