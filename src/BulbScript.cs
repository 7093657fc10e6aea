/*
 * Switches a bulb between red and green. Red hides the background and the green image; green shows
 * the background with green and hides red.
 */
using UnityEngine;
using UnityEngine.UI;

public class BulbScript : MonoBehaviour
{
    public Image m_ImageBg;
    public Image m_ImageRed;
    public Image m_ImageGreen;

    public void showRed()
    {
        m_ImageBg.Hide();
        m_ImageRed.Show();
        m_ImageGreen.Hide();
    }

    public void showGreen()
    {
        m_ImageBg.Show();
        m_ImageGreen.Show();
        m_ImageRed.Hide();
    }
}
