/*
 * Serves as one reusable confirmation dialog. Each Show method fills in the message, resets or
 * relabels the yes button, and stores the actions for the yes and cancel buttons. The callers
 * shown open the window first and then call one Show method on it, because Open puts back the
 * plain yes button that ShowSkipConfirm swaps out. Both buttons close the dialog and then run
 * whatever callback the last Show method left; a null callback just closes. Several of the flows
 * change GameDataManager.Gold and copy the new total into the store or tips window when that
 * window exists.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_CW : WindowBase
{
    public Text m_CWContent;

    public Text m_CWYesText;

    public Text m_YesTextGlod;

    public GameObject m_YesGlodBtnObj;

    public GameObject m_YesBtnObj;

    public RectTransform m_MaskTrans;

    private Action m_YesCallback;

    private Action m_CancelCallback;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
    }

    /// <summary>
    /// Runs before the Show method on each opening, so a dialog that earlier displayed the
    /// gold-cost button goes back to the ordinary yes button.
    /// </summary>
    public override void Open()
    {
        base.Open();
        m_YesGlodBtnObj.SetActive(false);
        m_YesBtnObj.SetActive(true);
    }

    /// <summary>
    /// The dialog is closed before the callback runs. A callback that opens a window therefore does
    /// so after this one has closed; ShowSkipConfirm's gold-shortfall path reopens this same dialog
    /// in that way.
    /// </summary>
    public void Btn_CWYes()
    {
        Debug.Log("Btn_CWYes");

        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
        if (m_YesCallback != null)
        {
            m_YesCallback.Invoke();
        }
    }

    public void Btn_CWCancel()
    {
        Debug.Log("Btn_CWCancel");

        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
        if (m_CancelCallback != null)
        {
            m_CancelCallback.Invoke();
        }
    }

    /// <summary>
    /// Resets the yes label and clears both callbacks so that actions from an earlier message
    /// cannot fire on this one. Every Show method that sets callbacks does so after calling this or
    /// OpenCWYesNo, never before.
    /// </summary>
    private void OpenCWOk()
    {
        Debug.Log("OpenCWOk");

        m_CWYesText.SetText(TextID.BtnYes);
        m_YesCallback = m_CancelCallback = null;
    }

    private void OpenCWYesNo()
    {
        Debug.Log("OpenCWYesNo");

        m_CWYesText.SetText(TextID.BtnYes);
        m_YesCallback = m_CancelCallback = null;
    }

    /// <summary>
    /// Leaves both callbacks null, so either button only dismisses the message.
    /// </summary>
    public void ShowConnectionFailed()
    {
        Debug.Log("ShowConnectionFailed");

        m_CWContent.SetText(TextID.ConnectionFailedContent);
        UIRoot.Instance.CloseLoading(false);
        OpenCWOk();
    }

    /// <summary>
    /// The delegates run in the order they were combined. Cancel goes back to start and then runs
    /// the caller's callback. Yes opens the like page first and then runs the same two cancel
    /// steps.
    /// </summary>
    public void ShowCongratulation(Action m_SelectFinishCallBack)
    {
        Debug.Log("ShowCongratulation");

        m_CWContent.SetText(TextID.CongratulationContent);
        OpenCWYesNo();
        m_YesCallback = () => 
        {
            Application.OpenURL(AppConst.LikeUrl);
        };
        m_CancelCallback = () =>
        {
            GameManager.Instance.BackToStart();
        };
        
        m_CancelCallback += m_SelectFinishCallBack;
        m_YesCallback += m_CancelCallback;
    }

    /// <summary>
    /// The gold check happens when the dialog is shown. With 5 gold and a cost of 8, the not-enough
    /// message appears instead.
    /// </summary>
    public void ShowUseGoldConfirm(int ConsumeNum, System.Action YesCallback)
    {
        Debug.Log("ShowUseGoldConfirm");

        if (ConsumeNum > GameDataManager.Gold)
        {
            ShowGoldNotEnough();
        }
        else
        {
            m_CWContent.text = LanguageManager.Instance.GetText("105").Replace("[consume]", ConsumeNum.ToString());
            OpenCWYesNo();
            // Combining onto a null YesCallback still leaves the gold deduction as the yes action.
            // When the caller's callback is present, it runs before gold is deducted.
            m_YesCallback = YesCallback;
            m_YesCallback += () =>
            {
                GameDataManager.Gold -= ConsumeNum;
                Window_Tips tipWindow = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
                if (tipWindow != null)
                {
                    tipWindow.m_GoldText.text = GameDataManager.Gold.ToString();
                }
            };
        }
    }

    /// <summary>
    /// OpenCWOk resets the yes label, so the custom label has to be set after that call. Confirming
    /// closes the tips window if it is open and opens the store.
    /// </summary>
    public void ShowGoldNotEnough()
    {
        Debug.Log("ShowGoldNotEnough");

        m_CWContent.SetText(TextID.GoldNotEnough);
        OpenCWOk();
        m_CWYesText.SetText("206");
        m_YesCallback = () =>
        {
            Window_Tips tipWindow = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
            if (tipWindow != null)
            {
                tipWindow.Close();
            }
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        };
    }

    /// <summary>
    /// Gold is credited as soon as this message is shown, not when it is confirmed. The store's
    /// gold counter updates only if the store window exists.
    /// </summary>
    public void ShowRewardGold(int Num)
    {
        Debug.Log("ShowRewardGold");

        GameDataManager.Gold += Num;
        Window_Store mWindow = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
        if (mWindow)
        {
            mWindow.m_GoldCount.text = GameDataManager.Gold.ToString();
        }
        m_CWContent.text = LanguageManager.Instance.GetText("110").Replace("[num]", Num.ToString());
        OpenCWOk();
    }

    /// <summary>
    /// Confirming plays a rewarded ad. Only its completion callback grants the Num gold, increments
    /// AdCount, refreshes the store counter and, after 0.5 seconds, shows a floating reward text.
    /// </summary>
    public void ShowADConfirm(int Num)
    {
        Debug.Log("ShowADConfirm");

        m_CWContent.text = LanguageManager.Instance.GetText("106").Replace("[num]", Num.ToString());
        OpenCWYesNo();
        m_CWYesText.SetText("215");
        m_YesCallback = () =>
        {
            AdManager.Instance.ShowRewardAd(() => 
            {
                GameDataManager.Gold += Num;
                GameDataManager.AdCount++;
                WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();
                CoroutineManager.Instance.DelayStart(0.5f, () => 
                {
                    UIRoot.Instance.ShowFloatingText(LanguageManager.Instance.GetText("110").Replace("[num]", "1"), true);
                });
                // 统计
                TDGAVirtualCurrency.OnReward(1, "观看广告获得金币");
            });
        };
    }

    /// <summary>
    /// Confirming opens the like page, grants Num gold, and sets IsAppraise so the store's appraise
    /// entry stays hidden. The floating text and the statistics record then follow.
    /// </summary>
    public void ShowAppraiseConfirm(int Num)
    {
        Debug.Log("ShowAppraiseConfirm");

        m_CWContent.text = LanguageManager.Instance.GetText("216");
        OpenCWYesNo();
        m_YesCallback = () =>
        {
            Application.OpenURL(AppConst.LikeUrl);
            GameDataManager.Gold += Num;
            GameDataManager.IsAppraise = true;
            var window = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
            window.m_GoldCount.text = GameDataManager.Gold.ToString();
            window.m_AppraiseGo.SetActive(false);
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                UIRoot.Instance.ShowFloatingText(LanguageManager.Instance.GetText("110").Replace("[num]", "2"), true);
            });

            // 统计
            TDGAVirtualCurrency.OnReward(Num, "评价获得金币");
        };
    }

    public void ShowAdEnough()
    {
        Debug.Log("ShowAdEnough");

        m_CWContent.SetText(TextID.AdEnough);
        OpenCWOk();
    }

    public void ShowAdNotReady()
    {
        Debug.Log("ShowAdNotReady");

        m_CWContent.SetText(TextID.AdNotReady);
        OpenCWOk();
    }

    public void ShowDeleteSave(Window_Start Window)
    {
        Debug.Log("ShowDeleteSave");

        m_CWContent.SetText(TextID.DeleteSaveContent);
        OpenCWYesNo();
        m_YesCallback = () =>
        {
            Window.DeleteSave();
        };
    }

    /// <summary>
    /// This flow does not call OpenCWYesNo. It clears the cancel callback itself and swaps in the
    /// gold button, which shows the cost.
    /// </summary>
    public void ShowSkipConfirm(int ConsumeNum, System.Action YesCallback)
    {
        Debug.Log("ShowSkipConfirm");

        m_CWContent.text = LanguageManager.Instance.GetText("109").Replace("[consume]", ConsumeNum.ToString());
        m_YesBtnObj.SetActive(false);
        m_YesGlodBtnObj.SetActive(true);
        m_YesTextGlod.text = ConsumeNum.ToString();
        m_CancelCallback = null;
        m_YesCallback = () =>
        {
            // Gold is checked again when the player clicks, not only when the dialog is shown. A
            // shortfall reopens this dialog with the not-enough message, which has its own store
            // action.
            if (GameDataManager.Gold < ConsumeNum)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
            }
            else
            {
                YesCallback.Invoke();
                GameDataManager.Gold -= ConsumeNum;
            }
        };
    }

    /// <summary>
    /// The text is assigned before OpenCWYesNo, which clears both callbacks and leaves only a
    /// dismiss.
    /// </summary>
    public void ShowContentText(string text)
    {
        this.m_CWContent.text = text;
        OpenCWYesNo();
    }
}
