/*
 * Lays out its children on a horizontal ring seen at a slant, and turns the ring by dragging.
 * Angles are in radians. Each child sits one equal slot apart, and lower z is drawn on top. A drag
 * adds a limited offset angle. On release, the ring advances one slot, goes back one, or stays,
 * depending on how far it was dragged. Update then eases the ring to the target, and the value
 * 1000 marks it as idle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;


public class LoopScrollView : MonoBehaviour,IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IDragHandler
{
    /// <summary>
    /// Ring radius. A child's y is (z - mR) / 6, so children farther back sit higher.
    /// </summary>
    [SerializeField]
    protected float mR = 200;
    [SerializeField]
    List<GameObject> mChildrenList;
    /// <summary>
    /// The value 1000 means idle in Update. The starting 500 is not 1000, so the ring starts by
    /// easing toward 500 radians.
    /// </summary>
    [SerializeField]
    private float mTargetAngle = 500;
    //触摸开始点
    [SerializeField]
    Vector2 mStartTouchPosition;
    //触摸更新点
    [SerializeField]
    Vector2 mLastTouchPosition;
    //转盘当前角度
    [SerializeField]
    private float mAngle;
    //移动偏移量角度
    private float mTouchOffsetAngle;
    //当前顶部对象
    private int mCurSelectIndex;
    //Canvas
    public Canvas canvas;

    void Awake()
    {

    }
    // Update is called once per frame
    void Update()
    {
        // Each frame moves 20% of the remaining angle toward the target.
        if (mTargetAngle != 1000)
        {
            mAngle = Mathf.Lerp(mAngle, mTargetAngle, 0.2f);
            for (int i = 0; i < mChildrenList.Count; i++)
            {
                // Child i is offset by -2πi/n: four children sit at 0, -π/2, -π and -3π/2 plus
                // mAngle.
                UpdatePositionByAngle(mChildrenList[i], -2 * Mathf.PI * i / mChildrenList.Count + mAngle);
            }
            // The remaining gap is converted to degrees. Within half a degree, the ring snaps
            // exactly and goes idle.
            float deltaAngle = (180 * (mTargetAngle - mAngle) / Mathf.PI);

            if (deltaAngle < 0.5f && deltaAngle > -0.5)
            {
                mAngle = mTargetAngle;
                for (int i = 0; i < mChildrenList.Count; i++)
                {
                    UpdatePositionByAngle(mChildrenList[i], -2 * Mathf.PI * i / mChildrenList.Count + mAngle);
                }
                mTargetAngle = 1000;
            }
            UpdateZOrder();
        }

    }

   

    void setR(int r)
    {
        mR = r;
        for (int i = 0; i < mChildrenList.Count; i++)
        {
            UpdatePositionByAngle(mChildrenList[i], -2 * Mathf.PI * i / mChildrenList.Count);
        }
    }
    public void AddItem(GameObject obj)
    {
        // The ring is laid out again without mAngle, so after an add the first child sits in
        // front.
        obj.transform.parent = this.transform;
        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mChildrenList.Add(obj);
        //布局整个圆环界面 将第一个 children转到最底下位置
        for (int i = 0; i < mChildrenList.Count; i++)
        {
            UpdatePositionByAngle(mChildrenList[i], -2 * Mathf.PI * i / mChildrenList.Count);
        }
        UpdateZOrder();
    }

    /// <summary>
    /// 实现IPointerClickHandler接口
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {

        // Only pointer id -1, the left mouse button, records a press. Touch pointers have ids of 0
        // or more, so they never reach the Down case.
        if (eventData.pointerId == -1)
        {
            Debug.Log("Left Mouse Clicked.");
            this.onTouchCallBack(TouchEvent.Down, eventData.position);
        }
        else if (eventData.pointerId == -2)
        {
            Debug.Log("Right Mouse Clicked.");
        }
    }

    /// <summary>
    /// 实现IPointerEnterHandler接口
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("Pointer Enter..");
    }

    /// <summary>
    /// 实现IPointerExitHandler接口
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("Pointer Exit..");
        // Leaving the area counts as a release, and this is where the slot change is decided.
        this.onTouchCallBack(TouchEvent.Up, eventData.position);

    }

    /// <summary>
    /// 实现IPointerDownHandler接口
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("Pointer Down..");
    }

    /// <summary>
    /// 实现IDragHandler接口
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log("Dragged..");
        this.onTouchCallBack(TouchEvent.Move, eventData.position);
    }

    //处理触摸事件
    private void onTouchCallBack(TouchEvent touchEvent, Vector2 Position)
    {
        switch (touchEvent)
        {
            case TouchEvent.Down:
                {
                    mLastTouchPosition = Position;
                    mStartTouchPosition = Position;
                    break;
                }
            case TouchEvent.Move:
                {
                    // A zero last position means no press is recorded, so the first Move only
                    // stores the position.
                    if (mLastTouchPosition != Vector2.zero)
                    {
                        MoveChildren(mLastTouchPosition, Position);
                    }
                    mLastTouchPosition = Position;
                    break;
                }
            case TouchEvent.Up:
                {
                    /*触摸手指抬起动作*/
                    mLastTouchPosition = Vector2.zero;
                    // The threshold is 20% of one slot: with five children 2π·0.2/5 ≈ 0.251 rad.
                    // Beyond it the ring moves one slot forward, and below its negative one slot
                    // back.
                    if (mTouchOffsetAngle > 2 * Mathf.PI * 0.2 / mChildrenList.Count)
                    {
                        mTargetAngle = mAngle + 2 * Mathf.PI / mChildrenList.Count;
                        // The index wraps from n-1 to 0, and from 0 back to n-1 below.
                        mCurSelectIndex++;
                        if (mCurSelectIndex > mChildrenList.Count - 1)
                        {
                            mCurSelectIndex = 0;
                        }
                    }
                    else if (mTouchOffsetAngle < -2 * Mathf.PI * 0.2 / mChildrenList.Count)
                    {
                        mTargetAngle = mAngle - 2 * Mathf.PI / mChildrenList.Count;
                        mCurSelectIndex--;
                        if (mCurSelectIndex < 0)
                        {
                            mCurSelectIndex = mChildrenList.Count - 1;
                        }
                    }
                    else
                    {
                        mTargetAngle = mAngle;
                    }

                    // The target is computed from the old angle, then the drag is added. For
                    // example, with four children and an offset of 0.5, the target is mAngle+π/2,
                    // and Update eases the remaining ≈1.07 rad.
                    mAngle = mAngle + mTouchOffsetAngle;
                    mTouchOffsetAngle = 0;
                    //更新当前顶部按钮序号
                    UpdateSelectIndex(mCurSelectIndex);
                    break;
                }

        }
    }

    //触摸更新children的位置
    private void MoveChildren(Vector2 lastPosiotn, Vector2 curPosition)
    {
        // This overwrites the inspector's canvas with UIRoot's on every move.
        canvas = UIRoot.Instance.m_Canvas;

        Vector2 mMouseDown;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform as RectTransform, lastPosiotn, canvas.worldCamera, out mMouseDown);

        Vector2 mMouseMove;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform as RectTransform, curPosition, canvas.worldCamera, out mMouseMove);

        Vector2 pt = mMouseMove - mMouseDown;

        // The offset only grows while it is within one slot each way, so one drag changes it by at
        // most about one slot. With mR 200, a 100 px drag to the right subtracts 100/(2π·200) ≈
        // 0.08 rad.
        if (mTouchOffsetAngle < 2 * Mathf.PI / mChildrenList.Count && mTouchOffsetAngle > -2 * Mathf.PI / mChildrenList.Count)
        {
            mTouchOffsetAngle = mTouchOffsetAngle - pt.x / (2 * Mathf.PI * mR);
        }

        for (int i = 0; i < mChildrenList.Count; i++)
        {
            UpdatePositionByAngle(mChildrenList[i], -2 * Mathf.PI * i / mChildrenList.Count + mAngle + mTouchOffsetAngle);
        }
        UpdateZOrder();
    }
    //根据传入的角度调整Children坐标
    private void UpdatePositionByAngle(GameObject obj, float angle)
    {
        angle = angle + Mathf.PI / 2;
        // This rotates (mR,0,0) about the y axis. Angle 0 puts a child at (0, -mR/6, 0), the
        // front, and angle π puts it at (0, mR/6, 2mR).
        Quaternion rotation = new Quaternion(0, 1f * Mathf.Sin(angle / 2), 0, Mathf.Cos(angle / 2));
        Vector3 vf = rotation * new Vector3(mR, 0, 0);
        obj.transform.localPosition = vf + new Vector3(0, 0, mR);
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, (obj.transform.localPosition.z - mR) / 6, obj.transform.localPosition.z);
    }

    //根据children的z坐标调整渲染层级次序
    private void UpdateZOrder()
    {
        List<GameObject> mList = new List<GameObject>();
        List<GameObject> resultList = new List<GameObject>();
        // A selection sort by z, ascending. Every z must be below 10000, and z reaches at most
        // 2·mR, or index stays -1 and the lookup throws.
        float mMinZ = 10000;
        for (int i = 0; i < mChildrenList.Count; i++)
        {
            mList.Add(mChildrenList[i]);
        }

        for (int j = 0; j < mChildrenList.Count; j++)
        {
            int index = -1;
            for (int i = 0; i < mList.Count; i++)
            {
                if (mList[i].transform.localPosition.z < mMinZ)
                {
                    mMinZ = mList[i].transform.localPosition.z;
                    index = i;
                }
            }
            resultList.Add(mList[index]);
            mList.RemoveAt(index);
            mMinZ = 10000;
        }

        for (int i = 0; i < resultList.Count; i++)
        {
            // The smallest z gets the last sibling index and is drawn on top. With three children,
            // z order a<b<c gives a index 2, b 1 and c 0.
            resultList[i].transform.SetSiblingIndex(resultList.Count - i - 1);
        }
    }


    //判断选中了哪个
    private void UpdateSelectIndex(int index)
    {
        Debug.Log("选择的序号:" + index);
    }
}

/// <summary>
/// The pointer phases that onTouchCallBack switches on.
/// </summary>
public enum TouchEvent
{
    Down,
    Move,
    Up,
}
