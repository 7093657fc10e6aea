/*
 * OnShoot logs success when the red and green images' local y positions, each offset by 640,
 * differ in absolute value by less than 30. For example, y -600 and -690 give 40 and -50, a
 * difference of 10.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class TestShut : MonoBehaviour {

    public Image m_RedImage;

    public Image m_GreenImage;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnShoot()
    {
        float rednum = m_RedImage.transform.localPosition.y + 640;
        float greennum = m_GreenImage.transform.localPosition.y + 640;
        float eps = System.Math.Abs(System.Math.Abs(rednum) - System.Math.Abs(greennum));
        if (eps < 30f)
        {
            Debug.Log("射击成功");
        }
        else
        {
            Debug.Log("射击失败");
        }
    }
}
