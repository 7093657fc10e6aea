/*
 * Runs a timing shot: a green marker and a red marker slide vertically, and a shot hits when
 * green's centre falls inside red's rectangle. ShowShootObject starts the motion, DoShoot fires
 * once per arming, and the gun flash's fade leads to gunLightCall. That either blinks the target
 * and counts a hit in killComplete, or resets the markers after a miss. Three hits complete the
 * operation and each hit speeds the markers up; showAds refills the three bullets and resets the
 * count.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class M3ShootScript : OperationBase
{
    public Image m_GunLightImage;

    public WerewolfShowScript wsScript;

    public Image[] m_SiriusImages;
    public Image[] m_SiriusBtnImages;
    public Image[] m_ZiDanImages;
    public Image m_BtnGo;
    public Image m_BtnGo2;

    public PanelBase m_DiePanel;

    public MissionBase m_Misssionbase;

    public GameObject m_newShootObject;

    public Image m_RedImage;
    public Image m_GreenImage;

    /// <summary>
    /// Hits so far; also picks which bullet image a shot hides.
    /// </summary>
    private int shootTime = 0;

    /// <summary>
    /// canShoot blocks repeat shots until killComplete, ShowShootObject or showAds re-arms it;
    /// shootOk carries the result from DoShoot to gunLightCall.
    /// </summary>
    private bool canShoot = false;
    private bool shootOk = false;

    void Update()
    {

    }

    public void DoShoot()
    {
        Rect redRect = m_RedImage.rectTransform.rect;
        // Keeps the image's width and height but places its minimum corner at the local position,
        // so both rectangles are compared in the same parent space.
        redRect.x = m_RedImage.gameObject.transform.localPosition.x;
        redRect.y = m_RedImage.gameObject.transform.localPosition.y;

        Rect greenRect = m_GreenImage.rectTransform.rect;
        greenRect.x = m_GreenImage.gameObject.transform.localPosition.x;
        greenRect.y = m_GreenImage.gameObject.transform.localPosition.y;

        Debug.Log("redRect:" + redRect);
        Debug.Log("greenRect:" + greenRect);

        if (!canShoot)
        {
            return;
        }

        canShoot = false;

        if (redRect.Contains(greenRect.center))
        {
            Debug.Log("射击成功");
            shootOk = true;
        }
        else
        {
            Debug.Log("射击失败");
            shootOk = false;
        }
        showGunLight();
        m_ZiDanImages[shootTime].InVisiable();

        // Freezes both markers where the shot landed.
        m_RedImage.rectTransform.DOPause();
        m_GreenImage.rectTransform.DOPause();
    }

    void showGunLight()
    {
        SoundManager.Instance.PlayEffect(SoundName.gunshot);

        m_GunLightImage.Visiable();

        m_GunLightImage.DOFade(0, 0.2f).OnComplete(gunLightCall);
    }

    void gunLightCall()
    {
        if (shootOk)
        {
            Sequence mSeq = DOTween.Sequence();
            mSeq.SetAutoKill(false);
            mSeq.Pause();

            // Blinks the target with eight 0.16 s fades, about 1.28 s, before killComplete counts
            // the hit.
            mSeq.Insert(0, m_SiriusImages[0].DOFade(0, 0.16f).SetLoops(8, LoopType.Restart));

            mSeq.OnComplete(
                () => {
                    killComplete();
                });
            mSeq.PlayForward();
        }
        else
        {
            wsScript.ShowAin();

            m_RedImage.rectTransform.DOPause();
            m_RedImage.rectTransform.DOKill();
            m_RedImage.rectTransform.DOComplete();

            m_GreenImage.rectTransform.DOPause();
            m_GreenImage.rectTransform.DOKill();
            m_GreenImage.rectTransform.DOComplete();

            // Returns both markers to their start positions after a miss.
            m_RedImage.rectTransform.anchoredPosition = new Vector2(-466f, 27f);
            m_GreenImage.rectTransform.anchoredPosition = new Vector2(-466f, -135.4f);

            m_newShootObject.SetActive(false);

            m_SiriusImages[0].InVisiable();
        }
    }

    public override void Complete()
    {
        base.Complete();
        // The key has the form that M1ExcessiveText.ShowPreface records for a watched paragraph,
        // here paragraph 5017.
        if (GameDataManager.GetOpreationData("WatchChat5017"))
        {
            m_BtnGo.gameObject.SetActive(false);
            m_BtnGo2.gameObject.SetActive(true);
        }


        m_newShootObject.SetActive(false);
    }

    public void SkipComplete()
    {
        m_Value = OpenState.Open;
        Complete();



        Window_Chat.StartChat("5015", true);
        GameDataManager.LastMission = 2;
        // Formats to the setting key Mission3Finish.
        GameDataManager.SaveSetting(string.Format("Mission{0}Finish", 3), "1");
    }

    public void killComplete()
    {
        shootTime += 1;

        // The third hit completes the operation and starts chat 5015 instead of re-arming.
        if (shootTime >= 3)
        {
            m_Value = OpenState.Open;
            Complete();



            Window_Chat.StartChat("5015", true);
        }
        else
        {
            m_SiriusImages[0].Show();
            m_SiriusBtnImages[0].raycastTarget = true;

            canShoot = true;
            shootOk = false;

            // Each hit shortens the travel time per leg between -135.4 and 170.5: 3 s from
            // ShowShootObject, 1.5 s after the first hit, then 1.2 s and 1.05 s after the second,
            // with red moving opposite to green.
            if (shootTime == 1)
            {
                m_GreenImage.rectTransform.DOKill();
                m_GreenImage.rectTransform.DOAnchorPosY(170.5f, 1.5f).SetEase(Ease.Linear).OnComplete(() => {
                    m_GreenImage.rectTransform.DOKill();
                    m_GreenImage.rectTransform.DOAnchorPosY(-135.4f, 1.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                });

                m_RedImage.rectTransform.DOAnchorPosY(-135.4f, 1.5f).SetEase(Ease.Linear).OnComplete(() => {
                    m_RedImage.rectTransform.DOKill();
                    m_RedImage.rectTransform.DOAnchorPosY(170.5f, 1.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                });
            }
            else if (shootTime == 2)
            {
                m_RedImage.rectTransform.DOKill();
                m_GreenImage.rectTransform.DOKill();

                m_RedImage.rectTransform.DOAnchorPosY(-135.4f, 1.2f).SetEase(Ease.Linear).OnComplete(() => {
                    m_RedImage.rectTransform.DOKill();
                    m_RedImage.rectTransform.DOAnchorPosY(170.5f, 1.05f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                });

                m_GreenImage.rectTransform.DOAnchorPosY(170.5f, 1.2f).SetEase(Ease.Linear).OnComplete(() => {
                    m_GreenImage.rectTransform.DOKill();
                    m_GreenImage.rectTransform.DOAnchorPosY(-135.4f, 1.05f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                });
            }
        }
    }

    /// <summary>
    /// Counts finished legs of green's initial loop; ShowShootObject resets it.
    /// </summary>
    void OnStepComplete()
    {
        stepCompleteNum++;
    }

    int stepCompleteNum;

    public void ShowShootObject()
    {
        if (m_Value <= 0)
        {
            canShoot = true;

            m_newShootObject.SetActive(true);
            m_SiriusImages[0].Visiable();

            stepCompleteNum = 0;

            // Snaps green to the bottom end almost at once, then loops it up and down forever at 3
            // s per leg.
            m_GreenImage.rectTransform.DOAnchorPosY(-135.4f, 0.01f).OnComplete(() => {
                m_GreenImage.rectTransform.DOAnchorPosY(170.5f, 3).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).OnStepComplete(OnStepComplete);
            });
        }
    }

    public void showAds()
    {
        shootTime = 0;

        canShoot = true;
        shootOk = false;
        // Assumes m_ZiDanImages holds at least three bullets.
        for (int i = 0; i < 3; i++)
        {
            m_ZiDanImages[i].Visiable();
        }

        m_SiriusImages[0].Visiable();

        m_SiriusBtnImages[0].raycastTarget = true;

        m_DiePanel.Btn_Open();
    }
}
