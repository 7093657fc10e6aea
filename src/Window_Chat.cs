/*
 * Plays a two-speaker dialogue paragraph with a typewriter effect. Static entry points look up the
 * paragraph's line ids, skip paragraphs already marked as watched, open the window and call the
 * private StartChat, which waits a frame before showing the first line. Each tap either finishes
 * the current typing or advances a line. After the last line the window closes, or a one-shot
 * chat-finished callback runs instead. Close marks the paragraph watched when saving is on and
 * fires the one-shot finish callbacks, which are static so they can be registered before the
 * window opens.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Window_Chat : WindowBase
{
	public Image m_MaskImage;

	public Image[] m_ChImages;

	public Text[] m_ChNameTexts;

	public Text m_ContentText;

	public RectTransform m_CursorTrans;

	public RectTransform[] m_ChNameBgTrans;

	public Image m_ContentBg;

	public Image m_Content;

	public Mask m_Mask;

	public Image m_ImageMask;

	public Sprite[] m_ChSprites;

	/// <summary>
	/// Display names of the two speakers, indexed 0 and 1 to match the portrait and name arrays.
	/// </summary>
	private string[] m_ChNames;

	/// <summary>
	/// The mask sprite from the prefab, restored by entry points that are not given a background
	/// sprite.
	/// </summary>
	private Sprite m_DefaultMaskSprite;

	/// <summary>
	/// Seconds per character; a 40-character line types in 2 seconds.
	/// </summary>
	private float m_PerWordSpeed = 0.05f;

	private string m_ParagraphId;

	private string[] m_TextsId;

	/// <summary>
	/// Index of the next line to show; it advances as each line starts.
	/// </summary>
	private int m_NowIndex;

	private bool m_IsTypeWord;

	/// <summary>
	/// Ignores taps until the first line has started.
	/// </summary>
	private bool m_IsBegin;

	private bool m_IsSave;

	private int m_LastSide;

	/// <summary>
	/// One-shot: it is invoked and cleared on Close, or at once when the public StartChat gets an
	/// already-watched paragraph.
	/// </summary>
	private static Action m_FinishedCallBack;

	/// <summary>
	/// One-shot: when set, it runs after the last line in place of closing the window.
	/// </summary>
	private static Action m_ChatFinishedCallBack;

	public override void Init(WindowName Name)
	{
		base.Init(Name);
		// The cursor bob tween is built paused and kept alive so DelayStart and Close can replay
		// and pause the same tween.
		m_CursorTrans.DOAnchorPosY(-50f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo)
			.SetAutoKill(false)
			.Pause();
		m_MaskImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
		m_ChNames = new string[]
		{
		    LanguageManager.Instance.GetText("4001"),
		    LanguageManager.Instance.GetText("4002")
		};
		m_DefaultMaskSprite = m_MaskImage.sprite;
	}

	/// <summary>
	/// Returns false if the paragraph was already watched or has no lines. In the watched case the
	/// finish callback still fires so waiting code can continue. On success, places the content box
	/// offset with the mask enabled.
	/// </summary>
	public static bool StartChat(string ParagraphId, bool isSave = true)
	{
		if (GameDataManager.GetOpreationData("WatchChat" + ParagraphId))
		{
			if (m_FinishedCallBack != null)
			{
				// The field is cleared before the call so a callback registered from inside it is
				// kept for the next time.
				Action finishedCallBack = m_FinishedCallBack;
				m_FinishedCallBack = null;
				finishedCallBack();
			}
			return false;
		}
		string[] chatTextsId;
		bool isFound = GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out chatTextsId);
		if (!isFound)
		{
			Debug.LogWarning("没有对应的聊天内容");
			return false;
		}
		Window_Chat window_Chat = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
		window_Chat.m_MaskImage.sprite = window_Chat.m_DefaultMaskSprite;
		window_Chat.m_MaskImage.color = new Color(0f, 0f, 0f, 0.4f);
		window_Chat.StartChat(ParagraphId, chatTextsId, isSave);
		window_Chat.m_ContentBg.gameObject.transform.localPosition = new Vector3(-64f, -213.1f, 0f);
		window_Chat.m_Content.rectTransform.sizeDelta = new Vector2(1006.3f, 214f);
		window_Chat.m_ImageMask.Visiable();
		window_Chat.m_Mask.enabled = true;
		return true;
	}

	/// <summary>
	/// Widens and centres the content box and turns the mask off; it can follow StartChat to
	/// override that layout.
	/// </summary>
	public static void SetCenter()
	{
		Window_Chat window_Chat = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
		window_Chat.m_ContentBg.gameObject.transform.localPosition = new Vector3(0f, -213.1f, 0f);
		window_Chat.m_Content.rectTransform.sizeDelta = new Vector2(1400f, 214f);
		window_Chat.m_ImageMask.InVisiable();
		window_Chat.m_Mask.enabled = false;
	}

	/// <summary>
	/// Same lookup as StartChat, but an already-watched paragraph does not fire the finish
	/// callback, and the content layout is left unchanged.
	/// </summary>
	public static bool ChargeStartChat(string ParagraphId, bool IsSave = true)
	{
		if (GameDataManager.GetOpreationData("WatchChat" + ParagraphId))
		{
			return false;
		}
		string[] chatTextsId;
		bool isFound = GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out chatTextsId);
		if (!isFound)
		{
			return false;
		}
		Window_Chat window_Chat = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
		window_Chat.m_MaskImage.sprite = window_Chat.m_DefaultMaskSprite;
		window_Chat.m_MaskImage.color = new Color(0f, 0f, 0f, 0.4f);
		window_Chat.StartChat(ParagraphId, chatTextsId, IsSave);
		return true;
	}

	/// <summary>
	/// Shows BgSprite untinted as the background in place of the translucent black mask.
	/// </summary>
	public static bool ChargeStartChat(string ParagraphId, Sprite BgSprite, bool IsSave = true)
	{
		if (GameDataManager.GetOpreationData("WatchChat" + ParagraphId))
		{
			return false;
		}
		string[] chatTextsId;
		bool isFound = GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out chatTextsId);
		if (!isFound)
		{
			return false;
		}
		Window_Chat window_Chat = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
		window_Chat.m_MaskImage.sprite = BgSprite;
		window_Chat.m_MaskImage.color = Color.white;
		window_Chat.StartChat(ParagraphId, chatTextsId, IsSave);
		return true;
	}

	/// <summary>
	/// Combines delegates so every callback registered before the next Close runs once.
	/// </summary>
	public static void SetFinishCallBack(Action FinishedCallBack)
	{
		if (m_FinishedCallBack == null)
		{
			m_FinishedCallBack = FinishedCallBack;
		}
		else
		{
			m_FinishedCallBack += FinishedCallBack;
		}
	}

	public static void SetChatFinishCallBack(Action ChatFinishedCallBack)
	{
		if (m_ChatFinishedCallBack == null)
		{
			m_ChatFinishedCallBack = ChatFinishedCallBack;
		}
		else
		{
			m_ChatFinishedCallBack += ChatFinishedCallBack;
		}
	}

	private void StartChat(string ParagraphId, string[] ChatTextsId, bool IsSave)
	{
		m_ParagraphId = ParagraphId;
		m_TextsId = ChatTextsId;
		m_IsSave = IsSave;
		m_NowIndex = 0;
		m_LastSide = 1;
		StartCoroutine(DelayStart());
	}

	private void SetContentText()
	{
		if (GameDataManager.m_ChatManDic == null)
		{
			Close();
			return;
		}
		// Speaker index comes from the line's id minus 4001, so 4001 gives 0 and 4002 gives 1.
		int chIndex = GameDataManager.m_ChatManDic[m_TextsId[m_NowIndex]];
		chIndex -= 4001;
		m_ChNames[0] = LanguageManager.Instance.GetText("4001");
		m_ChNames[1] = LanguageManager.Instance.GetText("4002");
		string chName = m_ChNames[chIndex];
		string chatText = LanguageManager.Instance.GetText(m_TextsId[m_NowIndex]);
		int paragraphNum = int.Parse(m_ParagraphId);
		// Picks which sprite portrait 0 uses from the paragraph number; only ids above 5008 that
		// are not in the listed set get the second sprite.
		if (paragraphNum > 5008 && paragraphNum != 5023 && paragraphNum != 5025 && paragraphNum != 5024 && paragraphNum != 5031 && paragraphNum != 5032)
		{
			m_ChImages[0].sprite = m_ChSprites[1];
			m_ChImages[0].SetNativeSize();
		}
		else
		{
			m_ChImages[0].sprite = m_ChSprites[0];
			m_ChImages[0].SetNativeSize();
		}
		// The other speaker is greyed unless fully transparent, and its name is cleared with its
		// background shrunk to zero width.
		if (chIndex == 0)
		{
			float alpha = m_ChImages[chIndex + 1].color.a;
			if (!(alpha >= -float.Epsilon && alpha <= float.Epsilon))
			{
				m_ChImages[chIndex + 1].color = Color.grey;
			}
			m_ChNameTexts[chIndex + 1].text = string.Empty;
			m_ChNameBgTrans[chIndex + 1].DOSizeDelta(new Vector2(0f, 62f), 0.25f);
		}
		else if (chIndex == 1)
		{
			float alpha = m_ChImages[chIndex - 1].color.a;
			if (!(alpha >= -float.Epsilon && alpha <= float.Epsilon))
			{
				m_ChImages[chIndex - 1].color = Color.grey;
			}
			m_ChNameTexts[chIndex - 1].text = string.Empty;
			m_ChNameBgTrans[chIndex - 1].DOSizeDelta(new Vector2(0f, 62f), 0.25f);
		}
		// The name background is resized to text width plus 60 only when the name changes, so
		// consecutive lines by one speaker do not re-animate it.
		if (m_ChNameTexts[chIndex].text != m_ChNames[chIndex])
		{
			m_ChNameTexts[chIndex].text = m_ChNames[chIndex];
			m_ChNameBgTrans[chIndex].DOSizeDelta(new Vector2(m_ChNameTexts[chIndex].preferredWidth + 60f, m_ChNameBgTrans[chIndex].sizeDelta.y), 0.25f);
		}
		m_ChImages[chIndex].color = Color.white;
		m_ContentText.text = string.Empty;
		m_ContentText.DOText(chatText, m_PerWordSpeed * chatText.Length).OnComplete(delegate
		{
			m_IsTypeWord = false;
		});
		m_IsTypeWord = true;
		m_NowIndex++;
	}

	public override void Open()
	{
		base.Open();
		Debug.Log("Window_Chat Open");
	}

	/// <summary>
	/// Resets portraits to transparent, clears names and text, and kills name tweens so the next
	/// paragraph starts from a blank state.
	/// </summary>
	public override void Close()
	{
		if (m_IsSave)
		{
			GameDataManager.SaveOperationData("WatchChat" + m_ParagraphId);
		}
		m_IsBegin = false;
		m_CursorTrans.DOPause();
		for (int i = 0; i < m_ChImages.Length; i++)
		{
			m_ChImages[i].color = Color.clear;
		}
		m_ContentText.text = m_ChNameTexts[1].text = m_ChNameTexts[0].text = string.Empty;
		m_ChNameBgTrans[1].sizeDelta = m_ChNameBgTrans[0].sizeDelta = new Vector2(0f, m_ChNameBgTrans[1].sizeDelta.y);
		for (int j = 0; j < m_ChNameBgTrans.Length; j++)
		{
			m_ChNameBgTrans[j].DOKill();
		}
		if (m_FinishedCallBack != null)
		{
			Action finishedCallBack = m_FinishedCallBack;
			m_FinishedCallBack = null;
			finishedCallBack();
		}
		base.Close();
	}

	public void Btn_ContentClick()
	{
		if (m_IsBegin)
		{
			if (m_IsTypeWord)
			{
				// A tap during typing completes the text at once instead of advancing.
				m_ContentText.DOComplete();
				SoundManager.Instance.PlayEffect(SoundName.button, 1);
			}
			else
			{
				if (m_NowIndex >= m_TextsId.Length)
				{
					if (m_ChatFinishedCallBack == null)
					{
						Close();
					}
					else
					{
						// The callback runs and is cleared, but the window stays open.
						m_ChatFinishedCallBack();
						m_ChatFinishedCallBack = null;
					}
				}
				else
				{
					SetContentText();
				}
				SoundManager.Instance.PlayEffect(SoundName.button, 1);
			}
		}
	}

	/// <summary>
	/// Starts the cursor and waits one frame before the first line, so the layout set by the caller
	/// can take effect.
	/// </summary>
	private IEnumerator DelayStart()
	{
		m_CursorTrans.DOPlayForward();
		yield return 1;
		SetContentText();
		m_IsBegin = true;
	}
}
