/*
 * Flashes the background between a grey tint and white nine times, 0.1 s apart, while one of the
 * two lightning images, picked at random, blinks between transparent and opaque in step with it.
 * The image not picked is passed to InVisiable. Each round waits a random whole number of seconds
 * from 0 to 7 before its first flash. When the sequence completes it calls playAinmation again, so
 * the rounds repeat with a fresh delay and a fresh image each time. Start begins the first round;
 * disabling the object kills the round and enabling it again starts a new one.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class M4GuoDu : MonoBehaviour
{
    public Image m_BgImage;
    public Image m_ShanDianImage1;
    public Image m_ShanDianImage2;
    Sequence m_Seq;
    // Use this for initialization
    public void Start()
    {
        playAinmation();
    }

    void OnEnable()
    {
        if (m_Seq != null)
            playAinmation();
    }

    void OnDisable()
    {
        if (m_Seq != null)
            m_Seq.Kill();
    }

    public void playAinmation()
    {
        Color startColorImg = new Color(0.6711111f, 0.6711111f, 0.6711111f, 1);

        float t = 0.1f;

        // Next(0, 8) returns 0 to 7. The result is added to every insert time, so with 3 the first
        // flash starts at 3.0 s and the last at 3.8 s.
        int randomB = new System.Random().Next(0, 8);

        var TargetImg = m_ShanDianImage1;

        int randomLR = new System.Random().Next(0, 2);

        // A 0 picks image 2 and a 1 picks image 1, giving an even chance for each side.
        if (randomLR == 0)
        {
            m_ShanDianImage1.InVisiable();
            TargetImg = m_ShanDianImage2;
        }
        else
        {
            m_ShanDianImage2.InVisiable();
            TargetImg = m_ShanDianImage1;
        }


        var targetColor = new Color(1, 1, 1, 0);


        // The sequence is paused and not auto-killed so that all the tweens below can be inserted
        // before play starts; its completion kills it before the next round.
        m_Seq = DOTween.Sequence().SetAutoKill(false).Pause();
        m_Seq.Insert(t * 0 + randomB, m_BgImage.DOColor(startColorImg, 0.1f));
        m_Seq.Insert(t * 1 + randomB, m_BgImage.DOColor(Color.white, 0.1f));
        m_Seq.Insert(t * 2 + randomB, m_BgImage.DOColor(startColorImg, 0.1f));
        m_Seq.Insert(t * 3 + randomB, m_BgImage.DOColor(Color.white, 0.1f));
        m_Seq.Insert(t * 4 + randomB, m_BgImage.DOColor(startColorImg, 0.1f));
        m_Seq.Insert(t * 5 + randomB, m_BgImage.DOColor(Color.white, 0.1f));
        m_Seq.Insert(t * 6 + randomB, m_BgImage.DOColor(startColorImg, 0.1f));
        m_Seq.Insert(t * 7 + randomB, m_BgImage.DOColor(Color.white, 0.1f));
        m_Seq.Insert(t * 8 + randomB, m_BgImage.DOColor(startColorImg, 0.1f));

        // The bolt tweens use the same start times as the background, so each time the background
        // dims the bolt fades to transparent, and each time it brightens the bolt turns opaque.
        m_Seq.Insert(t * 0 + randomB, TargetImg.DOColor(targetColor, 0.1f));
        m_Seq.Insert(t * 1 + randomB, TargetImg.DOColor(Color.white, 0.1f));
        m_Seq.Insert(t * 2 + randomB, TargetImg.DOColor(targetColor, 0.1f));
        m_Seq.Insert(t * 3 + randomB, TargetImg.DOColor(Color.white, 0.1f));
        m_Seq.Insert(t * 4 + randomB, TargetImg.DOColor(targetColor, 0.1f));
        m_Seq.Insert(t * 5 + randomB, TargetImg.DOColor(Color.white, 0.1f));
        m_Seq.Insert(t * 6 + randomB, TargetImg.DOColor(targetColor, 0.1f));
        m_Seq.Insert(t * 7 + randomB, TargetImg.DOColor(Color.white, 0.1f));
        m_Seq.Insert(t * 8 + randomB, TargetImg.DOColor(targetColor, 0.1f));

        m_Seq.OnComplete(() =>
             {
                 m_Seq.Kill();
                 this.playAinmation();
             }
        );
        m_Seq.PlayForward();
    }
}
