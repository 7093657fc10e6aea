/*
 * Rotates one UI pointer image in fixed steps with a 0.3-second tween and checks whether its z
 * angle matches m_PointerRotation. The step counter is read from the image's angle on the first
 * touch and kept in the class after that; setRotationSelf snaps the pointer straight to the
 * target.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BoxPointerInfo
{
    public Image m_PointerImage;

    public int m_PointerRotation;
    public int m_OnceRotation = 45;

    int m_tempRotation = -1;

    public void onTouchRotation(TweenCallback callback)
    {
        if (m_tempRotation == -1)
        {
            m_tempRotation = Convert.ToInt32(m_PointerImage.gameObject.transform.localEulerAngles.z);
        }
        m_tempRotation += m_OnceRotation;
        // Any sum of 360 or more resets to 0 instead of wrapping; with a 45 step, 315 goes to 0,
        // but with a step of 100, 300 also goes to 0 rather than 40.
        if (m_tempRotation >= 360)
        {
            m_tempRotation = 0;
        }
        m_PointerImage.gameObject.transform.DOLocalRotate(new Vector3(0, 0, m_tempRotation), 0.3f).OnComplete(callback);
        Debug.Log(m_tempRotation);
    }

    public bool isRotationOk()
    {
        if (m_PointerRotation == Convert.ToInt32(m_PointerImage.gameObject.transform.localEulerAngles.z))
        {
            return true;
        }
        return false;
    }

    public void setRotationSelf()
    {
        m_PointerImage.gameObject.transform.localEulerAngles = new Vector3(0, 0, m_PointerRotation);
    }
}
