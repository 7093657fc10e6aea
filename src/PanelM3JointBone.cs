/*
 * A door that opens once four bones have been placed. OverCallBack checks four saved operation
 * flags. When all four are set, it slides both doors apart over 0.5 seconds, shows an image, makes
 * the follow-up images clickable, saves 1 and shows m_ShowImages. On reload, Init only shows
 * m_ShowImages; the door positions and raycast flags are not restored here.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelM3JointBone : PanelBase
{
    public int m_Value
    {
        get
        {
            return GameDataManager.GetMissionData(m_OperationName, 0);
        }
        set
        {
            GameDataManager.SaveMissionData(m_OperationName, value.ToString());
        }
    }

    public string m_OperationName;

    public Image[] m_ShowImages;

    public Image[] m_RayCastTrueImages;
    public Image m_DoorLeft;
    public Image m_DoorRight;
    public Image m_ShowImage;

    public override void Init()
    {
        base.Init();
        if (m_Value >= 1)
        {
            Complete();
        }
        else
        {
            Closed();
        }
    }

    void Complete()
    {
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].gameObject.SetActive(true);
            m_ShowImages[i].Show();
        }
    }

    void Closed()
    {
        
    }

    public void OverCallBack()
    {
        if (GameDataManager.GetOpreationData("UseM3HeadBone") && GameDataManager.GetOpreationData("UseM3HandBone") && GameDataManager.GetOpreationData("UseM3ChestBone") && GameDataManager.GetOpreationData("UseM3HandBoneLeft"))
        {
            // Both door tweens are inserted at time 0, so the doors move together.
            Sequence openDesk = DOTween.Sequence().SetAutoKill(false).Pause();
            openDesk.Insert(0, m_DoorLeft.rectTransform.DOAnchorPos(new Vector3(-441, -39, 0), 0.5f));
            openDesk.Insert(0, m_DoorRight.rectTransform.DOAnchorPos(new Vector3(422, -39, 0), 0.5f));
            openDesk.PlayForward();

            m_ShowImage.Show();
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
            // The door sound plays only before the first save, so later calls after completion
            // stay silent.
            if (m_Value <= 0)
            {
                SoundManager.Instance.PlayEffect(SoundName.mumendakai, 1);
            }
            m_Value = 1;
            Complete();
        }
    }
}
