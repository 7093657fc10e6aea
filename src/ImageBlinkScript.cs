/*
 * Runs a timed memory puzzle against a witch: five coloured images blink in an order, the player
 * repeats it on five buttons, and four correct rounds win. ShowChat starts it after a chat, once
 * four gem flags are set and the saved m_Value is still 0. GoImageBlink builds the colour tables,
 * ShowBlinkImage picks one and advances lastIndex, RandomBlink plays the chained blinks and
 * records m_nowKey, ShowMagicBtn reveals the buttons, and OnTouchBnt compares taps with m_nowKey.
 * A hit goes through WitchBeAttacked to the next round or GameSuc; a miss goes through GameFiled,
 * which resets the round state much as Close does.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ImageBlinkScript : MonoBehaviour
{

    public Image[] m_Image;
    public Image[] m_ImageFire;
    public Image[] m_ImageBtn;
    public Image[] m_MagicBtnAnimationImages;
    public UGUISpriteAnimation[] m_WitchAttackObj;
    public Image m_WhiteBlinkImage;
    public Image m_WitchImage;
    public PanelBase m_DiePanelBase;
    
    /// <summary>
    /// Progress stored under the mission key "ImageBlinkScript" and read with default 0. GameSuc
    /// writes 1, after which ShowChat hides the witch and fires instead of restarting the puzzle.
    /// </summary>
    public int m_Value { get { return GameDataManager.GetMissionData("ImageBlinkScript",0);} set { GameDataManager.SaveMissionData("ImageBlinkScript", value.ToString()); } }

    public MissionBase m_NowMissionBase;
    public Image m_ImageTextBtn;
    public M1ExcessiveText m_ExcessiveScript;
    public PanelBase m_GuoDuPanel;

    public void ShowChat()
    {
        // All four gem flags must be set; otherwise no chat starts and nothing changes.
        if (GameDataManager.GetOpreationData("UseM4Gem4") && GameDataManager.GetOpreationData("UseM4Gem1") && GameDataManager.GetOpreationData("UseM4Gem2") && GameDataManager.GetOpreationData("UseM4Gem3"))
        {
            Window_Chat.SetFinishCallBack(() => {

                if (m_Value == 0)
                {
                    m_WitchImage.Show();
                    // isClose is cleared only here, so after Close the blink chains resume only
                    // once this path runs again.
                    isClose = false;
                    GoImageBlink();
                    SoundManager.Instance.PlayBGM(SoundName.lastBoos);
                }
                else
                {
                    m_WitchImage.InVisiable();
                    for (int i = 0; i < m_ImageFire.Length; i++)
                    {
                        m_ImageFire[i].InVisiable();
                    }
                }

            });
            Window_Chat.StartChat("5020", true);
        }

      
    }

    /// <summary>
    /// Seven colour layouts, refilled on every GoImageBlink call. ShowBlinkImage uses entry 0 for
    /// the first round and a random entry from 1 to 6 after that.
    /// </summary>
    private BlinkInfo[] info = new BlinkInfo[7];
    /// <summary>
    /// Expected answer for the current round; RandomBlink overwrites it with the key digits in
    /// blink order.
    /// </summary>
    private string m_nowKey = "12345";
    public void GoImageBlink()
    {
        

        // The text button stays unclickable during the puzzle; only GameSuc turns its raycast back
        // on.
        m_ImageTextBtn.raycastTarget = false;

        // Every colour has alpha 0, so an image stays hidden until its fade tweens run.
        Color color1 = new Color(192.0f / 255, 67.0f / 255, 0.0f / 255,0);// 橙
        Color color2 = new Color(249.0f / 255, 67.0f / 255, 255.0f / 255, 0);//粉
        Color color3 = new Color(55.0f / 255, 205.0f / 255, 205.0f / 255, 0);//水蓝
        Color color4 = new Color(4.0f / 255, 255.0f / 255, 6.0f / 255, 0);//绿
        Color color5 = new Color(255.0f / 255, 255.0f / 255, 6.0f / 255, 0);//黄

        //1
        info[0] = new BlinkInfo();
        // In every entry key[i] is the number of the colour placed in colors[i] (1 orange, 2 pink,
        // 3 aqua, 4 green, 5 yellow). Pressing button n therefore answers a blink of colour n,
        // whichever image shows it, and any edit to the table must keep this pairing.
        info[0].colors[0] = color1;
        info[0].colors[1] = color2;
        info[0].colors[2] = color3;
        info[0].colors[3] = color4;
        info[0].colors[4] = color5;
        info[0].key = "12345";
        
        info[1] = new BlinkInfo();
        info[1].colors[0] = color3;
        info[1].colors[1] = color1;
        info[1].colors[2] = color2;
        info[1].colors[3] = color5;
        info[1].colors[4] = color4;
        info[1].key = "31254";

        info[2] = new BlinkInfo();
        info[2].colors[0] = color5;
        info[2].colors[1] = color2;
        info[2].colors[2] = color3;
        info[2].colors[3] = color1;
        info[2].colors[4] = color4;
        info[2].key = "52314";

        info[3] = new BlinkInfo();
        info[3].colors[0] = color4;
        info[3].colors[1] = color2;
        info[3].colors[2] = color5;
        info[3].colors[3] = color3;
        info[3].colors[4] = color1;
        info[3].key = "42531";

        info[4] = new BlinkInfo();
        info[4].colors[0] = color4;
        info[4].colors[1] = color1;
        info[4].colors[2] = color3;
        info[4].colors[3] = color2;
        info[4].colors[4] = color5;
        info[4].key = "41325";

        info[5] = new BlinkInfo();
        info[5].colors[0] = color2;
        info[5].colors[1] = color5;
        info[5].colors[2] = color4;
        info[5].colors[3] = color1;
        info[5].colors[4] = color3;
        info[5].key = "25413";

        info[6] = new BlinkInfo();
        info[6].colors[0] = color3;
        info[6].colors[1] = color2;
        info[6].colors[2] = color4;
        info[6].colors[3] = color5;
        info[6].colors[4] = color1;
        info[6].key = "32451";

        // After a recorded victory the puzzle is not started; the witch, fires and buttons are
        // only hidden.
        if (GameDataManager.GetOpreationData("victory"))
        {
            m_WitchImage.Hide();
            for (int i = 0; i < m_ImageFire.Length; i++)
            {
                m_ImageFire[i].Hide();
            }
            for (int i = 0; i < m_ImageBtn.Length; i++)
            {
                m_ImageBtn[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // startBlink stops repeated calls from starting a second round chain; GameFiled and
            // Close clear it.
            if (!startBlink)
            {
                for (int i = 0; i < m_ImageFire.Length; i++)
                {
                    m_ImageFire[i].Show();
                }
                ShowBlinkImage();
                startBlink = true;
            }
        }


    }

    private BlinkInfo m_nowBlinkInfo;

    /// <summary>
    /// Round counter: 0 before the first round, then 1 to 4 while round n plays, because
    /// ShowBlinkImage increments it before RandomBlink reads it.
    /// </summary>
    private int lastIndex = 0;
    private void ShowBlinkImage()
    {
        // Before each round the buttons are hidden with their Image components re-enabled, and
        // taps collected so far are dropped.
        for (int i = 0; i < m_ImageBtn.Length; i++)
        {
            m_ImageBtn[i].gameObject.SetActive(false);
            m_ImageBtn[i].enabled = true;
        }
        m_TempKey = string.Empty;
        // Stops reading past the seven entries of info.
        if (lastIndex>= info.Length)
        {
            return;
        }

        BlinkInfo tempInfo = info[lastIndex];
        if (lastIndex>0)
        {
            int index = lastIndex;
            // Redraws while the draw equals lastIndex, so entry 0 is never used after round 1. For
            // example, with lastIndex 2 a draw of 2 is rejected and 1, 3, 4, 5 or 6 is kept.
            do { index = new System.Random().Next(1, 7); } while (index == lastIndex);

            tempInfo = info[index];
            m_nowKey = tempInfo.key;
        }

        m_nowBlinkInfo = tempInfo;

        // colors[i] is read for each image, so m_Image must not hold more images than a layout has
        // colours.
        for (int i = 0; i < m_Image.Length; i++)
        {
            m_Image[i].InVisiable();
            m_Image[i].color = tempInfo.colors[i];
        }



        if (lastIndex==0)
        {

            // In the first round only, all images flash together in their colours: they fade in at
            // 0.5s over 0.1s and fade out at 2s over 0.5s, ending at 2.5s. The single blinks in
            // RandomBlink follow.
            Sequence sequence = DOTween.Sequence();
            sequence.SetAutoKill(false);
            sequence.Pause();
            for (int i = 0; i < m_Image.Length; i++)
            {
                sequence.Insert(0.5f, m_Image[i].DOFade(1, 0.1f));
                sequence.Insert(2, m_Image[i].DOFade(0, 0.5f));
            }
            sequence.OnComplete(() =>
            {

                RandomBlink();
            });
            sequence.PlayForward();

            // Incremented now, before the sequence completes, so RandomBlink sees lastIndex 1 and
            // plays the fixed order.
            lastIndex++;

        }
        else
        {
            lastIndex++;
            RandomBlink();
        }

    }


    private void RandomBlink()
    {

        // The blink step shortens each round: dt is 0.25s in round 1, 0.2s in round 2, 0.15s in
        // round 3 and 0.1s in round 4.
        float dt = 0.3f - lastIndex*0.05f;
        float offsetTime = 0.3f;
        List<int> indexs = new List<int>();
        // Round 1 blinks images 0 to 4 in order. Later rounds build a random permutation by
        // discarding repeated draws until all five values are present.
        if (lastIndex==1)
        {
            indexs.Add(0);
            indexs.Add(1);
            indexs.Add(2);
            indexs.Add(3);
            indexs.Add(4);
        }
        else
        {
            while (true)
            {
                int value = new System.Random().Next(0, 5);
                if (!indexs.Contains(value))
                {
                    indexs.Add(value);
                }
                if (indexs.Count == 5)
                {
                    break;
                }
            }       
        }


        List<Image> colorImages = new List<Image>();
        string sendKey = string.Empty;
        // sendKey lists each image's key digit in blink order. With key "31254" and order 2, 0, 4,
        // 1, 3 it becomes "23415".
        for (int i = 0; i < indexs.Count; i++)
        {
            int value = int.Parse(m_nowBlinkInfo.key[indexs[i]].ToString());
            sendKey += value.ToString();
            colorImages.Add(m_Image[indexs[i]]);

        }
        Debug.Log("===================>:" + sendKey);
        m_nowKey = sendKey;
        // The five sequences are built last to first so that each OnComplete can start the next,
        // already declared, one. An image fades in at offsetTime and out at dt + offsetTime, so
        // with dt 0.25 one step ends at 0.8s. The last image starts later, at dt + offsetTime.
        Sequence m_Tweener4 = DOTween.Sequence();
        m_Tweener4.SetAutoKill(false);
        m_Tweener4.Pause();
        m_Tweener4.Insert(dt * 1 + offsetTime, colorImages[4].DOFade(1, dt));
        m_Tweener4.Insert(dt * 2 + offsetTime, colorImages[4].DOFade(0, dt));
        m_Tweener4.OnComplete(() =>
        {
            // Input opens only after the last blink finishes, and the buttons appear only if Close
            // has not been called.
            canTouchBtn = true;
            if (!isClose)
            {
                ShowMagicBtn();
            }
        });
        Sequence m_Tweener3 = DOTween.Sequence();
        m_Tweener3.SetAutoKill(false);
        m_Tweener3.Pause();
        m_Tweener3.Insert(dt * 0 + offsetTime, colorImages[3].DOFade(1, dt));
        m_Tweener3.Insert(dt * 1 + offsetTime, colorImages[3].DOFade(0, dt));
        m_Tweener3.OnComplete(() =>
        {
            // Each blink sound is scheduled dt + offsetTime after a step ends. That is when the
            // next image finishes fading in, or, for the last image, when it starts fading in.
            CoroutineManager.Instance.DelayStart(dt+ offsetTime, () => {

                if (!isClose)
                {
                    SoundManager.Instance.PlayEffect(SoundName.runesblink, 1);
                }

            });
            // Every callback checks isClose, so Close halts the chain at the next step; sequences
            // already playing are not killed.
            if (!isClose)
            {
                m_Tweener4.PlayForward();
            }
        });
        Sequence m_Tweener2 = DOTween.Sequence();
        m_Tweener2.SetAutoKill(false);
        m_Tweener2.Pause();
        m_Tweener2.Insert(dt * 0 + offsetTime, colorImages[2].DOFade(1, dt));
        m_Tweener2.Insert(dt * 1 + offsetTime, colorImages[2].DOFade(0, dt));
        m_Tweener2.OnComplete(() =>
        {
            CoroutineManager.Instance.DelayStart(dt + offsetTime, () => {
                if (!isClose)
                {
                    SoundManager.Instance.PlayEffect(SoundName.runesblink, 1);
                }
                
            });
            if (!isClose)
            {
                m_Tweener3.PlayForward();
            }
        });

        Sequence m_Tweener1 = DOTween.Sequence();
        m_Tweener1.SetAutoKill(false);
        m_Tweener1.Pause();
        m_Tweener1.Insert(dt*0+ offsetTime, colorImages[1].DOFade(1, dt));
        m_Tweener1.Insert(dt*1+ offsetTime, colorImages[1].DOFade(0, dt));
        m_Tweener1.OnComplete(() =>
        {

            CoroutineManager.Instance.DelayStart(dt + offsetTime, () => {
                if (!isClose)
                {
                    SoundManager.Instance.PlayEffect(SoundName.runesblink, 1);
                }
            });
            if (!isClose)
            {
                m_Tweener2.PlayForward();
            }

        });

        Sequence m_Tweener = DOTween.Sequence();
        m_Tweener.SetAutoKill(false);
        m_Tweener.Pause();
        m_Tweener.Insert(dt*0+ offsetTime, colorImages[0].DOFade(1, dt));
        m_Tweener.Insert(dt*1+ offsetTime, colorImages[0].DOFade(0, dt));
        m_Tweener.OnComplete(() =>
        {
            CoroutineManager.Instance.DelayStart(dt + offsetTime, () => {
                if (!isClose)
                {
                    SoundManager.Instance.PlayEffect(SoundName.runesblink, 1);
                }

            });
            if (!isClose)
            {
                m_Tweener1.PlayForward();
            }
        });

        if (!isClose)
        {
            m_Tweener.PlayForward();
        }

        // Sound for the first image, timed to the end of its fade-in at dt + offsetTime.
        CoroutineManager.Instance.DelayStart(dt + offsetTime, () => {
            if (!isClose)
            {
                SoundManager.Instance.PlayEffect(SoundName.runesblink, 1);
            }
           
        });

    }

    /// <summary>
    /// Digits tapped this round: OnTouchBnt appends them, and ShowBlinkImage, GameFiled and Close
    /// clear them.
    /// </summary>
    private string m_TempKey;

    private bool startBlink = false;

    /// <summary>
    /// Set when the last blink completes; cleared after a correct answer, on failure reset and by
    /// Close.
    /// </summary>
    private bool canTouchBtn = false;

    /// <summary>
    /// Plays the tap effect at the same index, then fades the button out and deactivates it. A
    /// zero-length tween snaps it to (-14, -146), where Close also parks the buttons.
    /// </summary>
    private void MagicBntTouchAnimation(int index)
    {
        Image ch = m_MagicBtnAnimationImages[index];
        ch.Visiable();
        ch.gameObject.transform.localScale = new Vector3(1,1,1);
        float durtime = 0.5f;
        ch.DOFade(0, durtime);
        ch.gameObject.transform.DOScaleX(1.5f, durtime);
        ch.gameObject.transform.DOScaleY(1.5f, durtime).OnComplete(() =>
        {
            m_ImageBtn[index].DOFade(0,durtime).OnComplete(()=>
            {
                m_ImageBtn[index].gameObject.SetActive(false);
                m_ImageBtn[index].rectTransform.DOAnchorPos(new Vector2(-14,-146),0);
            });
        });

    }

    /// <summary>
    /// touchID is 1-based: button n is m_ImageBtn[n - 1] and adds digit n to m_TempKey. Its raycast
    /// is switched off even while input is closed.
    /// </summary>
    public void OnTouchBnt(int touchID)
    {
        int temp = touchID - 1;
        m_ImageBtn[temp].raycastTarget = false;
        if (canTouchBtn)
        {
            SoundManager.Instance.PlayEffect(SoundName.m4attactClick, 1);
            MagicBntTouchAnimation(temp);
            m_TempKey += touchID;
            // Judged once five characters are collected. When m_TempKey has exactly five, Contains
            // matches only when the taps equal m_nowKey.
            if (m_TempKey.Length >= 5)
            {
                // Rounds 1 to 3 put out fires 0 to 2 and lead to the next round; round 4 puts out
                // fire 3 and wins. Any other lastIndex counts as a failure.
                if (lastIndex == 1)
                {

                    if (m_TempKey.Contains(m_nowKey))
                    {
                        WitchBeAttacked(false, 0);
                        canTouchBtn = false;
                    }
                    else
                    {
                        GameFiled();
                    }

                }
                else if (lastIndex == 2)
                {

                    if (m_TempKey.Contains(m_nowKey))
                    {
                        WitchBeAttacked(false, 1);
                        canTouchBtn = false;
                    }
                    else
                    {
                        GameFiled();
                    }

                }
                else if (lastIndex == 3)
                {

                    if (m_TempKey.Contains(m_nowKey))
                    {
                        WitchBeAttacked(false, 2);
                        canTouchBtn = false;
                    }
                    else
                    {
                        GameFiled();
                    }
                }

                else if (lastIndex == 4)
                {
                    if (m_TempKey.Contains(m_nowKey))
                    {
                        WitchBeAttacked(true, 3);
                        canTouchBtn = false;
                    }
                    else
                    {
                        GameFiled();
                    }
                }
                else
                {
                    GameFiled();
                }
                  
            }

        }
    }

    /// <summary>
    /// Next button to reveal. Each fade-in completion reveals the following button, and the call
    /// after the fifth resets this to 0.
    /// </summary>
    private int ShowMagicBtnIndex = 0;

    private void ShowMagicBtn()
    {
        float dt = 0.3f;
        // Stops after m_ImageBtn[4], so five buttons are shown per round and at least five are
        // required.
        if (ShowMagicBtnIndex>4)
        {
            ShowMagicBtnIndex = 0;
            return;
        }
        Image mi = m_ImageBtn[ShowMagicBtnIndex];
        mi.raycastTarget = true;
        mi.gameObject.SetActive(true);
        mi.gameObject.transform.DOScaleX(1,dt);
        mi.gameObject.transform.DOScaleY(1,dt);
        mi.DOFade(1,dt).OnComplete(()=> {
            ShowMagicBtn();
        });

        // Each button slides into its own slot on the row at y = -133.
        if (ShowMagicBtnIndex==0)
        {
            mi.rectTransform.DOAnchorPos(new Vector2(-264,-133), dt, false);
        }
        else if (ShowMagicBtnIndex == 1)
        {
            mi.rectTransform.DOAnchorPos(new Vector2(-139, -133), dt, false);
        }
        else if (ShowMagicBtnIndex == 2)
        {
            mi.rectTransform.DOAnchorPos(new Vector2(-5, -133), dt, false);
        }
        else if (ShowMagicBtnIndex == 3)
        {
            mi.rectTransform.DOAnchorPos(new Vector2(119, -133), dt, false);
        }
        else if (ShowMagicBtnIndex == 4)
        {
            mi.rectTransform.DOAnchorPos(new Vector2(243, -133), dt, false);
        }
        // Incremented before the fade completes, so the recursive call reads the next index.
        ShowMagicBtnIndex++;
    }

    [Tooltip("女巫被攻击帧动画")]
    public UGUISpriteAnimation m_WitchBeAttackAnimation;

    private bool isClose = false;
    /// <summary>
    /// Makes the witch blink through six 0.3s fade loops and plays the hit animation. When that
    /// animation ends, fire index fades out over 1s, and then succ either wins through GameSuc or
    /// starts the next round through ShowBlinkImage.
    /// </summary>
    private void WitchBeAttacked(bool succ,int index) {
        //女巫闪烁眨眼
        m_WitchImage.DOFade(0, 0.3f).SetLoops(6).OnComplete(()=> { m_WitchImage.Visiable(); });
        //女巫被攻击帧动画
        m_WitchBeAttackAnimation.gameObject.SetActive(true);
        m_WitchBeAttackAnimation.play();
        m_WitchBeAttackAnimation.setEndCallBack(() => {
            m_WitchBeAttackAnimation.gameObject.SetActive(false);
            m_ImageFire[index].DOFade(0, 1).OnComplete(()=>
            {
                if (succ)
                {
                    GameSuc();
                    SoundManager.Instance.PlayEffect(SoundName.witchDie,1);
                }
                else
                {
                    ShowBlinkImage();
                }
            });

        });
        SoundManager.Instance.PlayEffect(SoundName.witchBeattack, 1);

    }


    /// <summary>
    /// Win path: hides the buttons and witch, records progress in m_Value and reopens the text
    /// button. It then starts chat "5035", whose finish callback opens m_GuoDuPanel.
    /// </summary>
    public void GameSuc()
    {
        for (int i = 0; i < m_ImageBtn.Length; i++)
        {
            m_ImageBtn[i].gameObject.SetActive(false);
        }
        m_WitchImage.Hide();
        m_Value = 1;

        m_ImageTextBtn.raycastTarget = true;

        Window_Chat.SetFinishCallBack(() =>
        {
            m_GuoDuPanel.Btn_Open();
        });
        Window_Chat.StartChat("5035", true);

    }

    public void ShowCongratulation()
    {
        // Opens the congratulation window with an empty callback.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowCongratulation(()=> {
            
        });
    }

    /// <summary>
    /// Failure: after the attack animation, resets the round state so a later GoImageBlink restarts
    /// from round 1 with the first-round layout. It then opens the die panel and switches the music
    /// back.
    /// </summary>
    private void GameFiled()
    {
        GameFiledAnimation(() => {
            for (int i = 0; i < m_ImageFire.Length; i++)
            {
                m_ImageFire[i].InVisiable();
            }
            lastIndex = 0;
            startBlink = false;
            canTouchBtn = false;
            m_TempKey = string.Empty;
            m_WitchImage.InVisiable();
            m_DiePanelBase.Btn_Open();
            SoundManager.Instance.PlayBGM(SoundName.m3Misuc);
        });
    }

    public Image m_FiledImage1;
    public Image m_FiledImage2;

    /// <summary>
    /// Stops the puzzle from outside. It resets the same state as a failure, moves the buttons back
    /// to (-14, -146) and sets isClose, so pending tween callbacks stop chaining and playing
    /// sounds.
    /// </summary>
    public void Close()
    {
        for (int i = 0; i < m_ImageFire.Length; i++)
        {
            m_ImageFire[i].InVisiable();
        }

        for (int i = 0; i < m_ImageBtn.Length; i++)
        {
            m_ImageBtn[i].gameObject.SetActive(false);
            m_ImageBtn[i].rectTransform.DOAnchorPos(new Vector2(-14, -146), 0);
        }

        lastIndex = 0;
        startBlink = false;
        canTouchBtn = false;
        m_TempKey = string.Empty;
        m_WitchImage.InVisiable();
        isClose = true;
    }

    /// <summary>
    /// Chains the attack animations: 0 and 1 start together, with 1 delayed by 0.5s. The end of 1
    /// starts 2, the end of 2 starts 3 with a white flash, and the end of 3 hides 0 and 3 and runs
    /// ShowGameFiled2 with a second flash. Needs at least four entries.
    /// </summary>
    private void GameFiledAnimation(System.Action callBack)
    {
        m_WitchAttackObj[0].gameObject.SetActive(true);
        m_WitchAttackObj[0].play();
        m_WitchAttackObj[1].gameObject.SetActive(true);
        m_WitchAttackObj[1].playByDelayTime(0.5f);

        m_WitchAttackObj[1].setEndCallBack(() => {
            SoundManager.Instance.PlayEffect(SoundName.witchattack, 1);
            m_WitchAttackObj[1].gameObject.SetActive(false);
            m_WitchAttackObj[2].gameObject.SetActive(true);
            m_WitchAttackObj[2].play();
            m_WitchAttackObj[2].setEndCallBack(() => {
                m_WitchAttackObj[2].gameObject.SetActive(false);
                // The white overlay pulses to alpha 100/255 over 0.1s for six loops, then is
                // hidden.
                m_WhiteBlinkImage.DOFade(100.0f / 255, 0.1f).SetLoops(6).OnComplete(() => { m_WhiteBlinkImage.InVisiable(); });
                m_WitchAttackObj[3].gameObject.SetActive(true);
                m_WitchAttackObj[3].play();
                m_WitchAttackObj[3].setEndCallBack(() => {
                    m_WitchAttackObj[3].gameObject.SetActive(false);
                    m_WitchAttackObj[0].gameObject.SetActive(false);
                   
                    ShowGameFiled2(callBack);
                    m_WhiteBlinkImage.DOFade(100.0f / 255, 0.1f).SetLoops(6).OnComplete(() => { m_WhiteBlinkImage.InVisiable(); });
                });
            });
        });
    }



    /// <summary>
    /// Fades image 1 in at 0.5s and image 2 at 0.6s, then both out at 1.2s. The sequence ends at
    /// 1.3s and calls callBack, which must not be null.
    /// </summary>
    public void ShowGameFiled2(System.Action callBack)
    {
        Sequence okCloseSeq = DG.Tweening.DOTween.Sequence();
        okCloseSeq.SetAutoKill(false);
        okCloseSeq.Pause();
        okCloseSeq.Insert(0.5f, m_FiledImage1.DOFade(1, 0.2f));
        okCloseSeq.Insert(0.6f, m_FiledImage2.DOFade(1, 0.2f));
        okCloseSeq.Insert(1.2f, m_FiledImage1.DOFade(0, 0.1f));
        okCloseSeq.Insert(1.2f, m_FiledImage2.DOFade(0, 0.1f));
        okCloseSeq.OnComplete(() =>
        {
            callBack.Invoke();
        });
        okCloseSeq.PlayForward();
    }

}
