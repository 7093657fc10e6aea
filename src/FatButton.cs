/*
 * On touch, shows one image and hides another; nothing is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class FatButton : MonoBehaviour
{
    public Image m_ShowImage;
    public Image m_HideImage;

    public void onButtonTouch()
    {
        m_ShowImage.Show();
        m_HideImage.Hide();
    }
}
