// Stands in for DOTween: the DOTweenAnimation and DOTweenPath components configured in views.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { None, LocalMove }

    /// <summary>Common settings of the two components; the tween is made on Start (or when first played).</summary>
    public abstract class DOTweenComponentBase : MonoBehaviour
    {
        public float duration = 1;
        public bool autoPlay = true;
        Tween m_Tween;

        protected abstract Tween CreateTween();

        void Start() { MakeTween(); }

        void MakeTween()
        {
            if (m_Tween != null) return;
            m_Tween = CreateTween();
            if (m_Tween == null) return;
            if (!autoPlay) m_Tween.Pause();
        }

        public void DOPlayForward()
        {
            MakeTween();
            if (m_Tween != null) m_Tween.PlayForward();
        }
    }

    /// <summary>Tweens its own transform to the configured end value.</summary>
    public class DOTweenAnimation : DOTweenComponentBase
    {
        public DOTweenAnimationType animationType;
        public Vector3 endValueV3;

        protected override Tween CreateTween()
        {
            return animationType == DOTweenAnimationType.LocalMove ? transform.DOLocalMove(endValueV3, duration) : null;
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
