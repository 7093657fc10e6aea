/*
 * Scene controller for this mission. Init starts a chat. Open starts the music and a looping
 * flicker of the background light, and Close kills the flicker. Each flicker round is a paused
 * sequence that waits a random delay, blinks, and then builds the next round from its completion
 * callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Mission3 : MissionBase
{
    public Image m_BGLightImage;

    Sequence m_Tweener;

    public override void Init(MissionName Name)
    {
        base.Init(Name);

        Window_Chat.StartChat("5012",true);
    }

    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayBGM(SoundName.m2Misuc);
        playAinmation();
    }

    public override void Close()
    {
        // Killing the current sequence also stops the restart chain, because its OnComplete never
        // fires.
        m_Tweener.Kill();
        base.Close();
    }

    public void playAinmation()
    {
        m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
        Color orginColor = new Color(0.6711111f, 0.6711111f, 0.6711111f, 1);
        // Next(0, 8) returns a whole number from 0 to 7, so each round idles for 0 to 7 seconds
        // before blinking.
        float randomTime = new System.Random().Next(0, 8);
        Color transpent = new Color(1, 1, 1, 0);

        float tweenTime = 0.1f;
        // Nine 0.1-second colour tweens spaced 0.1 seconds apart alternate grey and white. With a
        // delay of 3 they run from 3.0 to 3.9 seconds and end on grey.
        m_Tweener.Insert(tweenTime * 0 + randomTime, m_BGLightImage.DOColor(orginColor, 0.1f))
            .Insert(tweenTime * 1 + randomTime, m_BGLightImage.DOColor(Color.white, 0.1f))
            .Insert(tweenTime * 2 + randomTime, m_BGLightImage.DOColor(orginColor, 0.1f))
            .Insert(tweenTime * 3 + randomTime, m_BGLightImage.DOColor(Color.white, 0.1f))
            .Insert(tweenTime * 4 + randomTime, m_BGLightImage.DOColor(orginColor, 0.1f))
            .Insert(tweenTime * 5 + randomTime, m_BGLightImage.DOColor(Color.white, 0.1f))
            .Insert(tweenTime * 6 + randomTime, m_BGLightImage.DOColor(orginColor, 0.1f))
            .Insert(tweenTime * 7 + randomTime, m_BGLightImage.DOColor(Color.white, 0.1f))
            .Insert(tweenTime * 8 + randomTime, m_BGLightImage.DOColor(orginColor, 0.1f))
            .OnComplete(() =>
            {
                // Every round kills the finished sequence and builds a new one with a new delay in
                // m_Tweener, so Close always kills the current round.
                m_Tweener.Kill();
                playAinmation();
            });
        m_Tweener.PlayForward();
    }
}
