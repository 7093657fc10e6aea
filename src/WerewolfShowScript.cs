/*
 * ShowAin plays a one-off fade sequence over two image groups and plays the attack sound after 1
 * s. When the sequence completes, it calls shootscript.showAds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 狼人突然袭击的部分设计
/// </summary>
public class WerewolfShowScript : MonoBehaviour {

    public Image[] m_ShowImages;
    public Image[] m_ShowImages2;

	public void ShowAin()
	{
		Sequence m_Sequence=DOTween.Sequence().SetAutoKill(false).Pause();
		for (int i = 0; i < m_ShowImages.Length; i++) 
		{
			// Fade-ins are 0.3 s apart but fade-outs are 0.5 s apart: image 2 fades in at 0.6 s
			// and out at 1.3 s.
			m_Sequence.Insert (0.3f * i, m_ShowImages[i].DOFade (1f, 0.3f));
			m_Sequence.Insert (0.5f * i + 0.3f, m_ShowImages[i].DOFade (0, 0.3f));
		}

		for (int i = 0; i < m_ShowImages2.Length; i++) 
		{
			m_Sequence.Insert (1f+i*0.1f, m_ShowImages2[i].DOFade (1f, 0.1f));
			m_Sequence.Insert (1.3f+i*0.1f+0.1f, m_ShowImages2[i].DOFade (0, 0.3f));
		}
		m_Sequence.OnComplete (showImage);
		m_Sequence.PlayForward();
		CoroutineManager.Instance.DelayStart (1f, () => 
		{
			SoundManager.Instance.PlayEffect(SoundName.wolfattack);
		});
	}

    public M3ShootScript shootscript;









	private void showImage()
	{
		shootscript.showAds ();
	}


}
