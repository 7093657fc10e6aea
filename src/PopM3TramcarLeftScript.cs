/*
 * Finishes the left tramcar password lock: after the base completion it plays and shows the left
 * image. When the right tramcar and dagger flags are both saved, it also plays the center image
 * after 0.5 s and hides m_BackHidde, then closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopM3TramcarLeftScript : PopBoxPassword {
    public Image mLeftImage;
    public Image mCenterImage;
    public Image m_BackHidde;

    public override void CompleteTween()
    {
        base.CompleteTween();
        UGUISpriteAnimation script = mLeftImage.GetComponent<UGUISpriteAnimation>();
        script.Play();
        mLeftImage.Show();

        if (GameDataManager.GetOpreationData("Pop3M3TramcarRight")
            && GameDataManager.GetOpreationData("UseM3SilverDagger"))
        {
            UGUISpriteAnimation script2 = mCenterImage.GetComponent<UGUISpriteAnimation>();
            mCenterImage.Show();
            script2.playByDelayTime(0.5f);
            m_BackHidde.gameObject.SetActive(false);

        }
        Btn_Close();
    }

    public override void Complete()
    {
        base.Complete();
       
    }

}
