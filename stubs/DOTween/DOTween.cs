// Stand-in for DOTween (DG.Tweening): the tween list advanced on Host.Tick, settings and the shortcut extensions.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> s_tweens = new List<Tween>();

        static DOTween()
        {
            Host.Tick += Update;
            Host.Cleared += () =>
            {
                foreach (Tween t in s_tweens.ToArray())
                    t.Kill();
            };
        }

        internal static T Add<T>(T t) where T : Tween
        {
            s_tweens.Add(t);
            return t;
        }

        // An error in a tween or its callback is logged and the tween killed, as DOTween's safe mode does.
        static void Update(float deltaTime)
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                if (t.m_killed || t.m_complete)
                    continue;
                try
                {
                    t.Goto(t.m_position + deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError("DOTween: tween killed after an error: " + e);
                    t.Kill();
                }
                if (t.m_complete && t.m_autoKill)
                    t.Kill();
            }
        }

        internal static Tweener Make<T>(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            return Add(new Tweener(target, duration, () =>
            {
                T start = getter();
                return p => setter(lerp(start, endValue, p));
            }));
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p);
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }
    }

    public struct Color2
    {
        /// <summary>
        /// The colours are internal in this stub, so game code cannot read them, whereas DOTween's
        /// Color2 exposes ca and cb as public fields.
        /// </summary>
        internal Color ca, cb;

        public Color2(Color ca, Color cb)
        {
            this.ca = ca;
            this.cb = cb;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.m_autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Color Lerp(Color a, Color b, float p)
        {
            return new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener DOFade(this TextMeshProUGUI target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener DOColor(this TextMeshProUGUI target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this TextMeshProUGUI target, float endValue, float duration)
        {
            return target.transform.DOScale(endValue, duration);
        }

        // Tweens from the given colours to the others, whatever the renderer had.
        public static Tweener DOColor(this LineRenderer target, Color2 startValue, Color2 endValue, float duration)
        {
            return DOTween.Make(target, () => startValue, c => { target.startColor = c.ca; target.endColor = c.cb; }, endValue, duration,
                (a, b, p) => new Color2(Lerp(a.ca, b.ca, p), Lerp(a.cb, b.cb, p)));
        }
    }
}
