/*
 * On touch, when the gates below allow it, resets the switch image's rotation to zero, reveals the
 * position image and makes it clickable, hides three images, and saves the MixM2Position2 flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class MixM2PositionOK : MonoBehaviour
{

    public Image m_KaiGuanImage;
    public Image m_PositionImage;

    public Image[] m_HidenImage;
    
    public void OnButtonTouch()
    {
        // Without the MixM2Position flag, the tip with id 1035 is shown and nothing else changes.
        // Once GetM2Position4 is saved, a touch does nothing at all.
        if (!GameDataManager.GetOpreationData("MixM2Position"))
        {
            UIRoot.Instance.ShowTop("1035");
            return;
        }
        if (GameDataManager.GetOpreationData("GetM2Position4"))
        {
            return;
        }

        m_KaiGuanImage.transform.localEulerAngles = new Vector3(0, 0, 0);

        m_PositionImage.Show();

        m_PositionImage.raycastTarget = true;

        // m_HidenImage must hold at least three entries.
        m_HidenImage[0].Hide();
        m_HidenImage[1].Hide();
        m_HidenImage[2].Hide();

        GameDataManager.SaveOperationData("MixM2Position2");

    }
}
