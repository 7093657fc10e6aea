/*
 * Calls Show on each listed image, then plays both the DOTweenPath and the given DOTween animation
 * forward. The DOTweenPath must be a component on this same object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MatchAction : MonoBehaviour
{
    public Image[] m_BeforeShowImages;
    public DOTweenAnimation m_DOAin;

    public void OnStartAction()
    {
        for (int i = 0; i < m_BeforeShowImages.Length; i++)
        {
            m_BeforeShowImages[i].Show();
        }

        DOTweenPath tempPath = gameObject.GetComponent<DOTweenPath>();

        tempPath.DOPlayForward();
        m_DOAin.DOPlayForward();
    }
}
