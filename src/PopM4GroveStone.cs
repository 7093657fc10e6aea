/*
 * A saved mission value named PopM4GroveStone records whether the crow has already flown in.
 * OnCrowFlyIn opens the pop, moves the crow to (44, 58) over 1 s, then swaps its frames, attaches
 * the fly-out trigger and saves the value 1. OnCrowFlayOut plays the fly-out frames, moves the
 * crow off to x 1250 and makes the key clickable. Start restores the key when the crow has already
 * come and GetM4PrivateRoomKey is not saved.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopM4GroveStone : MonoBehaviour
{
    public Image m_CrowImage;
    public Sprite[] SpriteFrames;
    public Sprite[] FlayOutSpriteFrames;
    public PopBase m_PopBase;
    public EventTrigger m_FlayOutEventTrigger;
    public Image m_KeyImage;
    
    public int m_Value
    {
        get
        {
            // Reads 0 until a value has been saved. The setter stores the number as a string.
            return GameDataManager.GetMissionData("PopM4GroveStone", 0);
        }
        set
        {
            GameDataManager.SaveMissionData("PopM4GroveStone", value.ToString());
        }
    }

    public void Start()
    {
        if (m_Value == 1)
        {
            if (!GameDataManager.GetOpreationData("GetM4PrivateRoomKey"))
            {
                m_KeyImage.gameObject.SetActive(true);
                m_KeyImage.Show();
                m_KeyImage.raycastTarget = true;
            }
        }

    }

    public void OnCrowFlyIn()
    {
        m_KeyImage.gameObject.SetActive(false);
        m_PopBase.Btn_Open();
        m_KeyImage.InVisiable();

        var seq = DOTween.Sequence().SetAutoKill(false).Pause();

        seq.Insert(0, m_CrowImage.rectTransform.DOAnchorPos(new Vector3(44, 58, 0), 1));

        seq.OnComplete(() =>
            {
                var sp = m_CrowImage.GetComponent<UGUISpriteAnimation>();
                sp.Stop();
                sp.SpriteFrames = SpriteFrames;
                sp.LoopTime = 1;
                sp.play();

                // The fly-out trigger is attached only after the crow has landed and saved its
                // state.
                sp.m_EventTrigger = m_FlayOutEventTrigger;

                m_Value = 1;
            }
        );

        seq.PlayForward();

    }

    public void OnCrowFlayOut()
    {

        var ain = m_CrowImage.GetComponent<UGUISpriteAnimation>();
        ain.Stop();
        ain.SpriteFrames = FlayOutSpriteFrames;
        ain.LoopTime = -1;
        ain.play();




        var seq = DOTween.Sequence().SetAutoKill(false).Pause();

        seq.Insert(0, m_CrowImage.rectTransform.DOAnchorPos(new Vector3(1250, 58, 0), 1));

        seq.OnComplete(() =>
            {
                ain.Stop();
            }
        );

        seq.PlayForward();

		// The key is shown at once and does not wait for the crow's move to finish.
		m_KeyImage.gameObject.SetActive(true);
		m_KeyImage.Show();
		m_KeyImage.raycastTarget = true;
    }


}
