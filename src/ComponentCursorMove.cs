/*
 * Makes a pointer arrow bob endlessly. Awake turns the arrow to face its direction and starts a
 * looping yoyo tween between its placed position and a point 10 units away. OnEnable and OnDisable
 * resume and pause that tween, so it runs only while the arrow is active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ComponentCursorMove : MonoBehaviour {
    public CursorDirection m_Direction;
    RectTransform m_Trans;
    void Awake()
    {
        m_Trans = GetComponent<RectTransform>();
        Vector2 pos = m_Trans.anchoredPosition;

        // Up offsets y by +10 and rotates 180 degrees; LeftDown moves -10 on both axes with a -45
        // degree turn. Any other value keeps the start position, so the tween stays still.
        switch (m_Direction)
        {
            case CursorDirection.Down:
                pos.y -= 10;
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case CursorDirection.Up:
                pos.y += 10;
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
                break;
            case CursorDirection.Left:
                pos.x -= 10;
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 270);
                break;
            case CursorDirection.Right:
                pos.x += 10;
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 90);
                break;
            case CursorDirection.LeftDown:
                pos.x -= 10;
                pos.y -= 10;
                gameObject.transform.localEulerAngles = new Vector3(0, 0, -45);
                break;
        }
        if (this.m_Direction == CursorDirection.LeftDown)
        {
            m_Trans.DOAnchorPos(pos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
        }
        else
        {
            m_Trans.DOAnchorPos(pos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
        }
    }

    void OnEnable()
    {
        m_Trans.DOPlayForward();
    }

    void OnDisable()
    {
        m_Trans.DOPause();
    }
}
