/*
 * Loops a flicker on m_lightImage. Start plays a paused DOTween sequence that snaps the alpha
 * between 0.7, 0 and 1 from 2 s to 2.4 s, then fades it out over 3 s. When the sequence completes,
 * its reference is dropped and Invoke rebuilds and replays it 4 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// StartAinmation
/// 游戏开始界面的闪光动画。
/// </summary>
public class StartAinmation : MonoBehaviour {
    
    public Image m_lightImage;
	
    private Sequence m_Tweener;

    void Start () {
        PlayLightAinmation();
    }

    //初始化状态的动画 m_lightImage动画
    private void LightImageAinmation()
    {
        // Auto-kill frees each finished sequence, so every cycle has to build a new one.
        m_Tweener = DOTween.Sequence().SetAutoKill(true).Pause();
        m_Tweener.Insert(2f, m_lightImage.DOFade(0.7f, 0f));
        m_Tweener.Insert(2.1f, m_lightImage.DOFade(0f, 0f));
        m_Tweener.Insert(2.2f, m_lightImage.DOFade(0.7f, 0f));
        m_Tweener.Insert(2.3f, m_lightImage.DOFade(0f, 0f));
        m_Tweener.Insert(2.4f, m_lightImage.DOFade(1f, 0f));
        m_Tweener.Insert(2.5f, m_lightImage.DOFade(0f, 3f));
        m_Tweener.OnComplete(() =>
        {
            LightCompleteTween();
        });
    }

    private void LightCompleteTween()
    {
        Invoke("PlayLightAinmation",4f);
        m_Tweener = null;
    }

    private void PlayLightAinmation()
    {
        LightImageAinmation();
        m_Tweener.Play();
    }
	
    void Update () {
	
    }
}
