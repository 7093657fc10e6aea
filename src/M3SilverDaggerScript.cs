/*
 * Once both tramcar operations are recorded, CheckComplete shows the centre image, calls its
 * UGUISpriteAnimation's playByDelayTime(0.5f) and hides the back object; otherwise it does
 * nothing.
 */
using UnityEngine;

public class M3SilverDaggerScript : MonoBehaviour
{

    public UnityEngine.UI.Image mCenterImage;
    public UnityEngine.UI.Image m_BackHidde;
    public void CheckComplete()
    {
        if (GameDataManager.GetOpreationData("Pop3M3TramcarRight") && GameDataManager.GetOpreationData("Pop3M3TramcarLeft"))
        {
            var mAni = mCenterImage.GetComponent<UGUISpriteAnimation>();

            mCenterImage.Show();
            mAni.playByDelayTime(0.5f);
            m_BackHidde.gameObject.SetActive(false);
        }
    }


}
