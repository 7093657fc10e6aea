/*
 * Lets the player scratch or paint a picture by dragging over this Image. InitTex copies the
 * sprite texture into a working texture, m_nowTex, and feeds it to the material as _RendTex; the
 * working texture starts fully erased in Draw mode or fully visible in Eraser mode. While the
 * pointer is held, Update stamps a circle or diamond brush that copies source pixels or writes
 * them transparent. On release, the summed alpha is compared with m_CompleteRate. On success,
 * items are swapped, the step is saved as open and CompleteTween shows the final look.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class OperationDrawEraser : OperationBase, IPointerDownHandler, IPointerUpHandler
{
    public enum DrawShape
    {
        Diamond,//菱形
        Circle, //圆形
    }
    public DrawShape m_DrawShape = DrawShape.Circle;
    public enum DrawType
    {
        Eraser,//橡皮
        Draw,//画笔
    }
    public DrawType m_DrawType;
    public int m_BrushScale = 80;//画笔大小
    /// <summary>
    /// This is the share of total alpha that counts as done: Draw needs more than this share
    /// visible, and Eraser needs less than 1 minus it left.
    /// </summary>
    public float m_CompleteRate = 0.75f;//完成程度
    public UnityEngine.UI.Image m_Image;

    public Texture2D m_regionTex;//可操作区域
    protected Texture2D m_nowTex;//目前区域
    protected RectTransform m_trans;//自身RT
    protected Canvas m_canvas;
    protected bool m_isEnter;
    protected int m_radius;
    protected int m_halfRadius;
    protected int m_sqrtRadius;
    protected float m_maxAlpha = 0;
    protected Vector2 m_startPos = Vector2.zero;
    protected Vector2 m_endPos =Vector2.zero;
    protected Vector2 m_Ratio;
    protected Vector2 m_halfSizedelta;
    protected DrawShapeDelegate m_DrawShapeMethod;
    protected DrawTypeDelegate m_DrawTypeMethod;
    protected delegate void DrawShapeDelegate(Vector2 position);
    /// <summary>
    /// Coordinates are passed by ref, and InitTex and DrawDiamond pass their own loop counters, so
    /// a method behind this delegate must not change x or y.
    /// </summary>
    protected delegate void DrawTypeDelegate(ref int x, ref int y, Color color);

    protected Window_Bag m_Bag;

    public override void Init()
    {
        // The bag is fetched even for an already open step, since OnPointerUp asks it about the
        // selected item on every release.
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (m_Value == OpenState.Open)
        {
            Complete();
        }
        else
        {
            InitTex();
        }
    }

    public virtual void OnPointerDown(PointerEventData data)
    {
        if (!string.IsNullOrEmpty(m_NeedSelectItemName)&&!m_Bag.IsSelect(m_NeedSelectItemName))
        {
            if (!string.IsNullOrEmpty(m_FailedTopTextId))
            {
                UIRoot.Instance.ShowTop(m_FailedTopTextId);
            }            
            return;
        }
        // Uses the mouse position rather than the event position. The call returns false when the
        // point cannot be mapped onto the rectangle's plane, and then nothing is drawn.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans, Input.mousePosition, m_canvas.worldCamera, out m_startPos))
        {
            m_isEnter = true;
            m_DrawShapeMethod(m_startPos);
        }  
    }
    public virtual void OnPointerUp(PointerEventData data)
    {
        if(!m_Bag.IsSelect(m_NeedSelectItemName))
        {
            return ;
        }
        m_isEnter = false;
        float nowAlpha = 0;
        // Sums the alpha of every working pixel on each release. Example: m_maxAlpha 1000 and 200
        // left after erasing give 0.2, which is under 1 - 0.75, so Eraser mode is done.
        for (int i = 0; i < m_nowTex.width; i++)
        {
            for (int j = 0; j < m_nowTex.height; j++)
            {
                nowAlpha += m_nowTex.GetPixel(i, j).a;
            }
        }
        bool isComplete = false;
        if (m_DrawType == DrawType.Draw)
        {
            if (nowAlpha / m_maxAlpha > m_CompleteRate)
            {
                isComplete = true;
            }
        }
        else
        {
            if (nowAlpha / m_maxAlpha < 1 - m_CompleteRate)
            {
                isComplete = true;
            }
        }
        if (isComplete)
        {
            for(int i=0;i<m_GetItemNames.Length;i++)
            {
                m_Bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]));
            }
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                m_Bag.DeleteItem(m_DeleteItemNames[i]);
            }
            m_Value = OpenState.Open;
            CompleteTween();
        }

    }
    public override void CompleteTween()
    {
        base.CompleteTween();
        if (m_DrawType == DrawType.Draw)
        {
            // Draw finishes by showing the whole source texture; Eraser finishes by hiding the
            // image.
            m_Image.material.SetTexture("_RendTex", m_regionTex);
        }
        else
        {
            m_Image.enabled = false;
        }
    }
    public override void Complete()
    {
        base.Complete();
        if (m_DrawType == DrawType.Draw)
        {
            m_Image.material.SetTexture("_RendTex", m_regionTex);
        }
        else
        {
            m_Image.enabled = false;
        }
    }
    /// <summary>
    /// 初始化操作区域
    /// </summary>
    public void InitTex()
    {
        // Example: m_BrushScale 80 gives a radius of 40 and a squared radius of 1600 for the
        // circle test.
        m_radius = m_BrushScale / 2;
        m_halfRadius = m_radius / 2;
        m_sqrtRadius = m_radius * m_radius;                                    //圆的范围（半径平方）
        m_trans = transform as RectTransform;
        m_halfSizedelta = m_trans.sizeDelta / 2;
        m_canvas = UIRoot.Instance.m_Canvas;

        if (m_DrawShape == DrawShape.Circle)                                 //图形判断
        {
            m_DrawShapeMethod = DrawCircle;
        }
        else
        {
            m_DrawShapeMethod = DrawDiamond;
        }
        DrawTypeDelegate tmpMethod;
        if (m_DrawType == DrawType.Draw)                                     //工具判断
        {
            m_DrawTypeMethod = Draw;
            tmpMethod = Eraser;
        }
        else
        {
            m_DrawTypeMethod = Eraser;
            tmpMethod = Draw;
        }
        m_Image = GetComponent<UnityEngine.UI.Image>();
        m_regionTex = m_Image.sprite.texture;
        // This is texture pixels per UI unit: a 512-pixel texture on a 256-unit rect gives 2,
        // which maps local points to pixels.
        m_Ratio = new Vector2(m_regionTex.width / m_trans.sizeDelta.x, m_regionTex.height / m_trans.sizeDelta.y);     //比率   为了缩放得到实际图片的位置  
        m_nowTex = new Texture2D(m_regionTex.width, m_regionTex.height,TextureFormat.ARGB32,false);                                  //创建新的图片
        // Each source pixel passes through the opposite tool, so Draw mode starts blank and Eraser
        // mode starts as the full picture. GetPixel needs the texture to be readable.
        for (int i = 0; i < m_regionTex.width; i++)                         //初始化工具
        {
            for (int j = 0; j < m_regionTex.height; j++)
            {
                Color color = m_regionTex.GetPixel(i, j);
                m_maxAlpha += color.a;
                tmpMethod(ref i, ref j, color);
            }
        }
        // Apply uploads the pixel changes to the GPU; without it the material would keep showing
        // the old data.
        m_nowTex.Apply();
        m_Image.material.SetTexture("_RendTex", m_nowTex);
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected void Update()
    {
        if (m_isEnter)
        {
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans, Input.mousePosition, m_canvas.worldCamera, out m_endPos))
            {
                m_DrawShapeMethod(m_endPos);
                // Stamping the midpoint as well fills gaps left when the pointer moves far in one
                // frame.
                Vector2 middlePos = (m_startPos + m_endPos) / 2;
                m_DrawShapeMethod(middlePos);
            }
            m_startPos = m_endPos;
        }
    }
    /// <summary>
    /// 圆形
    /// </summary>
    private void DrawCircle(Vector2 position)
    {
        // Adding half the size moves a pivot-centred local point into 0..size before scaling.
        // Example: local x -128 on a 256-wide rect with ratio 2 gives pixel 0, and local x 0 gives
        // 256.
        int tmpCenterX = (int)((position.x + m_halfSizedelta.x) * m_Ratio.x);
        int tmpCenterY = (int)((position.y + m_halfSizedelta.y) * m_Ratio.y);
        int max = m_nowTex.width - 1;
        for (int i = -m_radius; i <= m_radius; i++)
        {
            int tmpX = tmpCenterX + i;
            // X only grows in this loop, so once it reaches the last column the remaining columns
            // lie outside too.
            if (tmpX >= max)
            {
                break;
            }
            else if (tmpX <= 0)
            {
                continue;
            }
            for (int j = -m_radius; j <= m_radius; j++)
            {
                // The strict less-than keeps only offsets inside the circle. For radius 40, the
                // offset (24, 32) lies exactly on the edge at 1600 and is left out.
                if (i * i + j * j < m_sqrtRadius)
                {
                    int tmpY = tmpCenterY + j;
                    if (tmpY >= m_nowTex.height)
                    {
                        break;
                    }
                    else if (tmpY <= 0)
                    {
                        continue;
                    }
                    m_DrawTypeMethod(ref tmpX, ref tmpY, m_regionTex.GetPixel(tmpX, tmpY));
                }
            }
        }
        m_nowTex.Apply();
        m_Image.material.SetTexture("_RendTex", m_nowTex);
    }
    /// <summary>
    /// 菱形
    /// </summary>
    private void DrawDiamond(Vector2 position)
    {
        int tmpCenterX = (int)((position.x + m_halfSizedelta.x) * m_Ratio.x);
        int tmpCenterY = (int)((position.y + m_halfSizedelta.y) * m_Ratio.y);
        int max = m_nowTex.width - 1;
        for (int i = tmpCenterX - m_radius; i <= tmpCenterX + m_radius; i++)
        {
            for (int j = tmpCenterY - m_radius; j <= tmpCenterY + m_radius; j++)
            {
                if (i >= max||j>=m_nowTex.height)
                {
                    break;
                }
                else if (i <= 0||j<=0)
                {
                    continue;
                }
                if (Mathf.Abs(i - tmpCenterX) + Mathf.Abs(j - tmpCenterY) > m_radius)
                {
                    continue;
                }
                m_DrawTypeMethod(ref i, ref j, m_regionTex.GetPixel(i, j));
            }
        }
        m_nowTex.Apply();
        m_Image.material.SetTexture("_RendTex", m_nowTex);
    }
    //绘制
    private void Draw(ref int x, ref int y, Color color)
    {
        m_nowTex.SetPixel(x, y, color);
    }
    //橡皮
    private void Eraser(ref int x, ref int y, Color color)
    {
        // Keeps the source colour but sets alpha to 0, so the pixel counts as empty in the
        // completion sum.
        color.a = 0;
        m_nowTex.SetPixel(x, y, color);
    }

}
