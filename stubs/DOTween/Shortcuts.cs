// Stands in for DOTween: the shortcut tweens on engine objects and the target-wide controls.
using System;
using System.Text;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float e, bool snap = false) { float v = a + (b - a) * e; return snap ? (float)Math.Round(v) : v; }
        static Vector2 Lerp(Vector2 a, Vector2 b, float e, bool snap = false) { return new Vector2(Lerp(a.x, b.x, e, snap), Lerp(a.y, b.y, e, snap)); }
        static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return new Vector3(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.z, b.z, e)); }

        /// <summary>Tweens one axis (0 x, 1 y) of a vector property, leaving the others as they are each frame.</summary>
        static Tweener Axis(Component target, int axis, float endValue, float duration, bool snapping, Func<Vector3> get, Action<Vector3> set)
        {
            return Tweener.Create(target, duration, () =>
            {
                float s = axis == 0 ? get().x : get().y;
                return e =>
                {
                    Vector3 v = get();
                    if (axis == 0) v.x = Lerp(s, endValue, e, snapping);
                    else v.y = Lerp(s, endValue, e, snapping);
                    set(v);
                };
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Create(target, duration, () =>
            {
                float s = target.color.a;
                return e => { Color c = target.color; c.a = Lerp(s, endValue, e); target.color = c; };
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweener.Create(target, duration, () =>
            {
                Color s = target.color;
                return e => target.color = new Color(Lerp(s.r, endValue.r, e), Lerp(s.g, endValue.g, e), Lerp(s.b, endValue.b, e), Lerp(s.a, endValue.a, e));
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Tweener.Create(target, duration, () => { float s = target.fillAmount; return e => target.fillAmount = Lerp(s, endValue, e); });
        }

        /// <summary>Writes endValue over the current text char by char (rich-text tags count as none).</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            StringOptions o = new StringOptions { richTextEnabled = richTextEnabled, scrambleMode = scrambleMode };
            return Tweener.Create(target, duration, () => { string s = target.text ?? ""; return e => target.text = o.Evaluate(s, endValue ?? "", e); });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, duration, () => { Vector2 s = target.anchoredPosition; return e => target.anchoredPosition = Lerp(s, endValue, e, snapping); });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, 0, endValue, duration, snapping, () => target.anchoredPosition, v => target.anchoredPosition = v);
        }

        /// <summary>
        /// DOTween's DOAnchorPosY, DOMove, DOLocalMove, DOLocalMoveX and DOLocalMoveY take a
        /// snapping argument; these stubs have none, so their values are never rounded.
        /// </summary>
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Axis(target, 1, endValue, duration, false, () => target.anchoredPosition, v => target.anchoredPosition = v);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return Tweener.Create(target, duration, () => { Vector2 s = target.sizeDelta; return e => target.sizeDelta = Lerp(s, endValue, e); });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Create(target, duration, () => { Vector3 s = target.position; return e => target.position = Lerp(s, endValue, e); });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Create(target, duration, () => { Vector3 s = target.localPosition; return e => target.localPosition = Lerp(s, endValue, e); });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, 0, endValue, duration, false, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, 1, endValue, duration, false, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Create(target, duration, () => { Vector3 s = target.localScale; return e => target.localScale = Lerp(s, endValue, e); });
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Axis(target, 0, endValue, duration, false, () => target.localScale, v => target.localScale = v);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, 1, endValue, duration, false, () => target.localScale, v => target.localScale = v);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(target, endValue, duration, RotateMode.Fast, true);
        }

        /// <summary>Fast: shortest way per axis; FastBeyond360: the end value as given; LocalAxisAdd: adds endValue on the local axes.</summary>
        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            return Tweener.Create(target, duration, () =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    float last = 0;
                    return e => { target.Rotate(endValue * (e - last)); last = e; };
                }
                Vector3 s = local ? target.localEulerAngles : target.eulerAngles;
                Vector3 d = endValue - s;
                if (mode == RotateMode.Fast) d = new Vector3(Mathf.DeltaAngle(s.x, endValue.x), Mathf.DeltaAngle(s.y, endValue.y), Mathf.DeltaAngle(s.z, endValue.z));
                return e =>
                {
                    if (local) target.localEulerAngles = s + d * e;
                    else target.eulerAngles = s + d * e;
                };
            });
        }

        /// <summary>Shakes localRotation towards punch and back, vibrato times, dying out; elasticity scales the swings past the start.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Tweener.Create(target, duration, () =>
            {
                Vector3 s = target.localEulerAngles;
                return e =>
                {
                    float w = (float)Math.Sin(Math.PI * vibrato * e) * (1 - e);
                    target.localEulerAngles = s + punch * (w < 0 ? w * Mathf.Clamp01(elasticity) : w);
                };
            }).SetEase(Ease.Linear);
        }

        /// <summary>Moves localPosition to endValue while jumping numJumps arcs of jumpPower height on Y.</summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Tweener jump = Tweener.Create(target, duration, () =>
            {
                Vector3 s = target.localPosition;
                return e =>
                {
                    float q = e * Math.Max(1, numJumps) % 1;
                    Vector3 p = Lerp(s, endValue, e);
                    p.y += jumpPower * 4 * q * (1 - q);
                    target.localPosition = p;
                };
            }).SetEase(Ease.Linear);
            Sequence seq = DOTween.Sequence().Append(jump);
            seq.m_Target = target;
            return seq;
        }

        /// <summary>
        /// DOTween's DOKill takes a complete flag that first jumps the tweens to their end; this
        /// stub has no such flag, so killed tweens stay wherever they are.
        /// </summary>
        public static int DOKill(this Component target) { return DOTween.ForTarget(target, t => t.Kill()); }
        public static int DOComplete(this Component target, bool withCallbacks = false) { return DOTween.ForTarget(target, t => t.Complete(withCallbacks)); }
        public static int DOPause(this Component target) { return DOTween.ForTarget(target, t => t.Pause()); }
        public static int DOPlayForward(this Component target) { return DOTween.ForTarget(target, t => t.PlayForward()); }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct StringOptions
    {
        const string k_Scramble = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        public bool richTextEnabled;
        public ScrambleMode scrambleMode;

        /// <summary>The text at progress e: the first chars of end, then the rest of start (or scrambled chars).</summary>
        public string Evaluate(string start, string end, float e)
        {
            Cut(end, int.MaxValue, out int visible);
            int n = Math.Max(0, Math.Min(visible, (int)(visible * e + 0.0001f)));
            if (n == visible) return end;
            StringBuilder sb = new StringBuilder(end.Substring(0, Cut(end, n, out _)));
            if (scrambleMode == ScrambleMode.All)
                for (int i = n; i < visible; i++) sb.Append(k_Scramble[UnityEngine.Random.Range(0, k_Scramble.Length)]);
            else if (start.Length > n) sb.Append(start, n, start.Length - n);
            return sb.ToString();
        }

        /// <summary>Index in s after n visible chars (and the tags that follow them); counts the visible chars.</summary>
        int Cut(string s, int n, out int visible)
        {
            int i = 0;
            visible = 0;
            while (i < s.Length)
            {
                if (richTextEnabled && s[i] == '<')
                {
                    int j = s.IndexOf('>', i);
                    if (j > 0)
                    {
                        i = j + 1;
                        continue;
                    }
                }
                if (visible == n) break;
                visible++;
                i++;
            }
            return i;
        }
    }
}
