// Stand-in for UnityEngine.UI: graphics (Image, Text), Button, ScrollRect, layout, scaler, raycaster, masks, effects.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;

        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>The shared default UI material (no graphic here sets its own).</summary>
        public Material material { get { return s_DefaultMaterial ??= new Material { name = "Default UI Material" }; } }

        internal bool ContainsScreenPoint(Vector2 screenPoint)
        {
            RectTransform rt = rectTransform;
            return rt != null && rt.rect.Contains(rt.InverseTransformPoint(RectTransformUtility.ScreenToWorld(screenPoint)));
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite != null)
                rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

        /// <summary>Estimated: a CJK glyph is one font size wide, another glyph half; the widest line.</summary>
        public float preferredWidth
        {
            get
            {
                float widest = 0;
                foreach (string line in m_Text.Split('\n'))
                {
                    float width = 0;
                    foreach (char c in line)
                        width += c >= 0x2E80 ? m_FontSize : m_FontSize * 0.55f;
                    widest = Math.Max(widest, width);
                }
                return widest;
            }
        }

        /// <summary>
        /// This is an estimate of line count times 1.15 font sizes, with no wrapping: "A\nB" at
        /// size 14 gives 2 * 14 * 1.15 = 32.2. Unity measures font metrics and wraps to the rect
        /// width.
        /// </summary>
        public float preferredHeight { get { return m_Text.Length == 0 ? 0 : m_Text.Split('\n').Length * m_FontSize * 1.15f; } }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] protected bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        /// <summary>
        /// Both are empty here; Unity's Selectable uses them to select the object and drive its
        /// pressed-state transition.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button triggers onClick, unlike Unity, which accepts only the left
            // button and also honours parent CanvasGroup interactable flags.
            if (IsActive() && m_Interactable)
                m_OnClick.Invoke();
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Elastic, Clamped }

        [SerializeField] MovementType m_MovementType = MovementType.Elastic;

        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
    }

    /// <summary>
    /// This only stores the spacing and never arranges children, unlike Unity's layout groups.
    /// </summary>
    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        [SerializeField] protected float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }

        [SerializeField] ScaleMode m_UiScaleMode;
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }

        /// <summary>Scale with screen size: the width and height ratios blended in log space by matchWidthOrHeight.</summary>
        internal float ScaleFactor()
        {
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize)
                return 1;
            double logWidth = Math.Log2(Screen.width / m_ReferenceResolution.x);
            double logHeight = Math.Log2(Screen.height / m_ReferenceResolution.y);
            return (float)Math.Pow(2, logWidth + (logHeight - logWidth) * m_MatchWidthOrHeight);
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>Graphics of this canvas that take raycasts and contain the point, topmost first.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic graphic = graphics[i];
                if (graphic.enabled && graphic.raycastTarget && graphic.ContainsScreenPoint(eventData.position))
                    resultAppendList.Add(new RaycastResult { gameObject = graphic.gameObject });
            }
        }
    }

    /// <summary>
    /// The mask and effect classes below have no behaviour, so nothing is clipped, shadowed or
    /// outlined, and raycasts ignore masks.
    /// </summary>
    public class RectMask2D : UIBehaviour { }

    public class Mask : UIBehaviour { }

    public class Shadow : UIBehaviour { }

    public class Outline : Shadow { }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, FitInParent }

        [SerializeField] AspectMode m_AspectMode;
        [SerializeField] float m_AspectRatio = 1;

        public AspectMode aspectMode { get { return m_AspectMode; } set { m_AspectMode = value; Apply(); } }
        public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; Apply(); } }

        protected override void OnEnable() { Apply(); }

        /// <summary>
        /// Runs only on enable and when a property is set, not when the parent resizes, as Unity
        /// does. For example, a 200x100 parent at ratio 1 gives 2 &lt; 1 false, so the size becomes
        /// 100x100.
        /// </summary>
        void Apply()
        {
            RectTransform rt = transform as RectTransform;
            if (!IsActive() || rt == null || m_AspectRatio <= 0)
                return;
            Vector2 size = rt.sizeDelta;
            Vector2 parent = rt.parent is RectTransform p ? p.rect.size : size;
            switch (m_AspectMode)
            {
                case AspectMode.FitInParent:
                    bool widthBound = parent.x / parent.y < m_AspectRatio;
                    if (widthBound)
                        size = new Vector2(parent.x, parent.x / m_AspectRatio);
                    else
                        size = new Vector2(parent.y * m_AspectRatio, parent.y);
                    break;
                default: return;
            }
            rt.sizeDelta = size;
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        /// <summary>The game's canvases overlay the screen, which has no camera.</summary>
        public Camera worldCamera { get { return null; } }

        /// <summary>From the CanvasScaler on this object, else 1.</summary>
        public float scaleFactor
        {
            get
            {
                UI.CanvasScaler scaler = GetComponent<UI.CanvasScaler>();
                return scaler != null ? scaler.ScaleFactor() : 1;
            }
        }
    }
}
