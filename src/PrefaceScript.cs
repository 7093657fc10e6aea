/*
 * ShowPreface activates the panel, clears the text and, after 1 s, types the text with id 3094 at
 * 0.05 s per character. When typing ends, the cursor appears and starts bobbing. Clicks are
 * ignored until typing has begun. A click during typing finishes the text at once. A click after
 * typing opens chat 5001. When that chat finishes, the panel is hidden 0.1 s later and mission 0
 * starts.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class PrefaceScript : MonoBehaviour
{

    public Image m_CursorsImage;
    public Text m_Text;

    public RectTransform m_CursorTrans;
    bool m_IsBegin;
    bool m_IsTypeWord;

    public void ShowPreface()
    {
        m_CursorsImage.Hide();
        // The tween is built paused and not auto-killed so that DOPlayForward on the cursor can
        // start it later. It moves to y -230 and back every 0.5 s without end.
        m_CursorTrans.DOAnchorPosY(-230, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();

        this.gameObject.SetActive(true);
        Image image = this.gameObject.GetComponent<Image>();
        image.Show();

        m_Text.Show();
        m_Text.text = string.Empty;

        StartCoroutine(DelayStart());
    }

    void SetContentText()
    {
        string s = LanguageManager.Instance.GetText("3094");
        // Duration grows with length, so a 40-character text types in 2 s.
        m_Text.DOText(s, 0.05f * s.Length, true).OnComplete(() =>
            {
                m_IsTypeWord = false;

                m_CursorsImage.Show();
                m_CursorTrans.DOPlayForward();

            });
        m_IsTypeWord = true;

    }

    IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(1);


        SetContentText();
        // m_IsBegin is only set once typing has started, so clicks during the first second are
        // ignored.
        m_IsBegin = true;
    }

    public void Btn_ContentClick()
    {
        if (!m_IsBegin)
        {
            return;
        }

        if (m_IsTypeWord)
        {
            // DOComplete jumps the text to its end and runs its OnComplete, which clears
            // m_IsTypeWord and starts the cursor.
            m_Text.DOComplete();
        }
        else
        {
            m_Text.Hide();
            m_CursorsImage.Hide();

            var chatWindow = WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
            // The chat window is opened only if it is not already open.
            if (chatWindow == null)
            {
                chatWindow = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);

            }

            Window_Chat.StartChat("5001", false);
            Window_Chat.SetCenter();
            Window_Chat.SetFinishCallBack(() =>
                {

                    CoroutineManager.Instance.DelayStart(0.1f, () =>
                        {
                            Image image = this.gameObject.GetComponent<Image>();
                            image.Hide();
                            this.gameObject.SetActive(false);

                            GameManager.Instance.StartMission(0);


                        });

                });


            // PrefaceOver is saved on this click, before the chat has finished.
            GameDataManager.SaveSetting("PrefaceOver", "1");
        }
    }
}
