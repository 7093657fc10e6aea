/*
 * Runs a four-direction joystick combination lock in a pop-up. Init reads the saved flag named by
 * m_OpreationName. If the lock is solved, it shows the open image, turns every bulb green and
 * switches the triggers off; otherwise it wires each trigger button to Btn_TriggerClick. Taps and
 * swipes on the rocker both end in Btn_TriggerClick, which tweens the rocker, records the
 * direction in m_MyKey and lights one bulb per entry. A full match with m_Key runs LockOpen, which
 * saves the flag, animates and closes the window; a full wrong attempt turns the bulbs red and
 * restarts entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopM3Rocker: PopBase,UnityEngine.EventSystems.IPointerDownHandler,UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler
{
    public string m_OpreationName;
    public Image m_RockerImage;
    /// <summary>
    /// A trigger's array position is the direction index sent to Btn_TriggerClick: 0 up, 1 down, 2
    /// left, 3 right, the same mapping OnDrag uses for swipes.
    /// </summary>
    public Image[] m_Triggers;
    public Image mRightImage;
    public Image mCenterImage;
    public Image m_BackHidde;

    public GameObject[] m_BulbPrefab;
    public int[] m_Key;
    private int[] m_MyKey;
    /// <summary>
    /// Counts inputs in the current attempt and is the next write position in m_MyKey; bulb count-1
    /// lights for each input.
    /// </summary>
    int count;
    private bool canClick = true;
    /// <summary>
    /// Armed only when the press starts on the rocker and cleared once a swipe fires, so one drag
    /// gives at most one input.
    /// </summary>
    private bool canMove;
    private Vector3 beginPos;

    public override void Init(params string[] itemName)
    {
        if (GameDataManager.GetOpreationData(m_OpreationName))
        {
            OpenInit();
        }
        else
        {
            CloseInit();
        }

        base.Init(itemName);

    }

    protected void OpenInit()
    {
        mRightImage.gameObject.SetActive(true);
        mRightImage.Show();
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;

        }

        for (int i = 0; i < m_BulbPrefab.Length; i++)
        {
            BulbScript script = m_BulbPrefab[i].GetComponent<BulbScript>();
            script.showGreen();

        }
    }

    protected void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            m_MyKey[i] = -1;
        }
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // Local copy so each listener keeps its own index instead of the loop variable's final
            // value.
            int index = i;
            m_Triggers[i].GetComponent<Button>().onClick.AddListener(() => Btn_TriggerClick(index));
        }
    }

    public virtual void Btn_TriggerClick(int index)
    {
        if (!canClick || GameDataManager.GetOpreationData(m_OpreationName))
            return;
        SoundManager.Instance.PlayEffect(SoundName.button);
        this.canClick = false;
        // Kept alive to its end and started by hand: the first 0.3 s pushes the rocker toward the
        // direction, the second 0.3 s returns it to rest, and only then does input unlock.
        Sequence seq = DOTween.Sequence().SetAutoKill(false).Pause();
        if (index == 0)
        {
            seq.Insert(0, m_RockerImage.transform.DOLocalMoveY(98, 0.3f));
        }
        else if (index == 1)
        {
            seq.Insert(0, m_RockerImage.transform.DOLocalMoveY(-87, 0.3f));
        }
        else if (index == 2)
        {
            seq.Insert(0, m_RockerImage.transform.DOLocalMoveX(-105, 0.3f));
        }
        else if (index == 3)
        {
            seq.Insert(0, m_RockerImage.transform.DOLocalMoveX(89, 0.3f));
        }
        seq.Insert(0.3f, m_RockerImage.transform.DOLocalMove(new Vector3(-6.4f, 4.2f, 0), 0.3f));
        seq.OnComplete(() =>
        {
            canClick = true;
            seq.Kill();
        });
        seq.PlayForward();
        m_MyKey[count] = index;
        count++;
        BulbScript script = m_BulbPrefab[count - 1].GetComponent<BulbScript>();
        script.showGreen();
        bool isOpen = true;
        // The whole array is compared on every input, and the lock opens only when each slot
        // equals its m_Key counterpart.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                isOpen = false;
                break;
            }
            
        }
        if (!isOpen)
        {
            // Only a finished wrong attempt resets: bulbs go red, slots become -1, which matches
            // no direction, and count returns to 0.
            if (count >= m_MyKey.Length)
            {
                for (int i = 0; i < m_BulbPrefab.Length; i++)
                {
                    BulbScript script2 = m_BulbPrefab[i].GetComponent<BulbScript>();
                    script2.showRed();
                }
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    m_MyKey[i] = -1;
                }
                count = 0;
            }
            return;
        }
        LockOpen();
    }

    private void LockOpen()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;
        }
        UGUISpriteAnimation script = mRightImage.GetComponent<UGUISpriteAnimation>();
        script.Play();
        mRightImage.Show();

        GameDataManager.SaveMissionData(m_OpreationName, "1");

        // The center image plays and m_BackHidde hides only once both of these other saved flags
        // are also set.
        if (GameDataManager.GetOpreationData("Pop3M3TramcarLeft")
            && GameDataManager.GetOpreationData("UseM3SilverDagger"))
        {
            mCenterImage.Show();
            UGUISpriteAnimation script2 = mCenterImage.GetComponent<UGUISpriteAnimation>();
            script2.playByDelayTime(0.5f);
            m_BackHidde.gameObject.SetActive(false);

        }
        Btn_Close();
    }
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (eventData.pointerEnter == m_RockerImage.gameObject)
        {
            canMove = true;
        }
        beginPos = Input.mousePosition;
        Debug.Log("当鼠标按下时调用");
    }
    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        beginPos = Input.mousePosition;
        Debug.Log("开始拖拽");
    }
    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (canMove)
        {
            Vector3 currentPos = Input.mousePosition;
            Vector3 baocunPoint = currentPos - beginPos;
            // The larger axis wins and must pass 40 pixels: a drag of (+55, -20) gives 55 > 20 and
            // 55 > 40, so it counts as right, index 3.
            int moveX = Math.Abs((int)baocunPoint.x);
            int moveY = Math.Abs((int)baocunPoint.y);
            if (moveX > moveY)
            {
                if (baocunPoint.x > 0 && moveX > 40)
                {
                    Debug.Log("右滑动");
                    Btn_TriggerClick(3);
                    canMove = false;

                }
                else if (baocunPoint.x < 0 && moveX > 40)
                {
                    Debug.Log("左滑动");
                    Btn_TriggerClick(2);
                    canMove = false;
                }
            }
            else
            {
                if (baocunPoint.y > 0 && moveY > 40)
                {
                    Debug.Log("上滑动");
                    Btn_TriggerClick(0);
                    canMove = false;
                }
                else if (baocunPoint.y < 0 && moveY > 40)
                {
                    Debug.Log("下滑动");
                    Btn_TriggerClick(1);
                    canMove = false;
                }
            }
        }
    }
    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        canMove = false;
    }
}
