/*
 * Holds the state of one rotating pipe. A tap steps a cached angle by 90 degrees and applies it at
 * once; the angle is seeded from the world z angle, rounded to a whole degree, on the first tap.
 * isRotationOk compares the world angle, rounded the same way, with m_TrueRotation. setRotationSelf snaps the pipe to its target and
 * stops it taking taps.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PipeInfo
{
    public Image m_Image;
    public int m_TrueRotation;

    public int m_Type = 1;

    int m_tempRotation = -1;

    public void onTouchRotation()
    {
        if (m_tempRotation == -1)
        {
            m_tempRotation = Mathf.RoundToInt(m_Image.gameObject.transform.eulerAngles.z) % 360;
        }
        m_tempRotation += 90;
        if (m_tempRotation >= 360)
        {
            m_tempRotation = 0;
        }

        // Type 2 pipes keep only two states: 180 becomes 0 and 270 becomes 90, so taps alternate
        // between 0 and 90.
        if (m_Type == 2)
        {
            if (m_tempRotation == 270)
            {
                m_tempRotation = 90;
            }
            else if (m_tempRotation == 180)
            {
                m_tempRotation = 0;
            }
        }

        m_Image.gameObject.transform.localEulerAngles = new Vector3(0, 0, m_tempRotation);
    }

    public bool isRotationOk()
    {
        if (m_TrueRotation == Mathf.RoundToInt(m_Image.gameObject.transform.eulerAngles.z) % 360)
        {
            return true;
        }
        return false;
    }

    public void setRotationSelf()
    {
        m_Image.gameObject.transform.localEulerAngles = new Vector3(0, 0, m_TrueRotation);
        m_Image.raycastTarget = false;
    }
}
