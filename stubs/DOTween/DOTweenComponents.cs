// Stands in for DOTween: the DOTweenAnimation and DOTweenPath components configured in views.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade }

    /// <summary>Common settings of the two components; the tween is made on Start (or when first played).</summary>
    public abstract class DOTweenComponentBase : MonoBehaviour
    {
        public float duration = 1;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool autoPlay = true;
        public bool autoKill = true;
        public UnityEvent onComplete = new UnityEvent();
        Tween m_Tween;

        protected abstract Tween CreateTween();

        void Start() { MakeTween(); }

        void MakeTween()
        {
            if (m_Tween != null) return;
            m_Tween = CreateTween();
            if (m_Tween == null) return;
            m_Tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill).OnComplete(() => onComplete.Invoke());
            if (!autoPlay) m_Tween.Pause();
        }

        public void DOPlayForward()
        {
            MakeTween();
            if (m_Tween != null) m_Tween.PlayForward();
        }
    }

    /// <summary>Tweens its own object (transform or graphic) to the configured end value.</summary>
    public class DOTweenAnimation : DOTweenComponentBase
    {
        public DOTweenAnimationType animationType;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = Color.white;

        protected override Tween CreateTween()
        {
            Transform t = transform;
            Graphic g = GetComponent<Graphic>();
            switch (animationType)
            {
                case DOTweenAnimationType.Move: return t is RectTransform rt ? rt.DOAnchorPos(endValueV3, duration) : t.DOMove(endValueV3, duration);
                case DOTweenAnimationType.LocalMove: return t.DOLocalMove(endValueV3, duration);
                case DOTweenAnimationType.Rotate: return t.DORotate(endValueV3, duration);
                case DOTweenAnimationType.LocalRotate: return t.DOLocalRotate(endValueV3, duration);
                case DOTweenAnimationType.Scale: return t.DOScale(endValueV3, duration);
                case DOTweenAnimationType.Color: return g != null ? g.DOColor(endValueColor, duration) : null;
                case DOTweenAnimationType.Fade: return g != null ? g.DOFade(endValueFloat, duration) : null;
            }
            return null;
        }
    }

    /// <summary>Moves its transform from where it is through the waypoints, in straight lines at constant speed.</summary>
    public class DOTweenPath : DOTweenComponentBase
    {
        public bool isLocal;
        public List<Vector3> wps = new List<Vector3>();

        protected override Tween CreateTween()
        {
            Transform t = transform;
            return Tweener.Create(t, duration, () =>
            {
                List<Vector3> pts = new List<Vector3>(wps);
                pts.Insert(0, isLocal ? t.localPosition : t.position);
                float[] len = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) len[i] = len[i - 1] + (pts[i] - pts[i - 1]).magnitude;
                float total = len[pts.Count - 1];
                return e =>
                {
                    float d = e * total;
                    int i = 1;
                    while (i < pts.Count - 1 && len[i] < d) i++;
                    Vector3 p = pts.Count == 1 || total <= 0 ? pts[pts.Count - 1]
                        : pts[i - 1] + (pts[i] - pts[i - 1]) * ((d - len[i - 1]) / Mathf.Max(len[i] - len[i - 1], 1e-6f));
                    if (isLocal) t.localPosition = p;
                    else t.position = p;
                };
            });
        }
    }
}
