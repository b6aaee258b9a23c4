// Stand-in for DOTween's shortcut, module and settings extension methods and its DOTweenPath
// component (DG.Tweening); not DOTween's code.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    static class Lerp
    {
        internal static float Float(float a, float b, float f) => a + (b - a) * f;
        internal static Vector3 Vec(Vector3 a, Vector3 b, float f) => a + (b - a) * f;
        internal static float FloatDistance(float a, float b) => Math.Abs(b - a);
        internal static float VecDistance(Vector3 a, Vector3 b) => (b - a).magnitude;

        internal static Tweener Float(UnityEngine.Object owner, Func<float> get, Action<float> set, float end, float duration) =>
            new ValueTweener<float>(owner, get, set, end, duration, Float, (a, b) => a + b, FloatDistance);

        internal static Tweener Vec(Component owner, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            new ValueTweener<Vector3>(owner, get, set, end, duration, Vec, (a, b) => a + b, VecDistance);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Lerp.Vec(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            Lerp.Float(target, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            Lerp.Float(target, () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Lerp.Float(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            Lerp.Vec(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);

        /// <summary>Shakes the local position back and forth along punch, dying out, and ends where it began.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10)
        {
            double turns = Math.PI * (2 * Math.Max(vibrato, 1) + 1);
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, punch, duration,
                (a, p, f) => a + p * (float)((1 - f) * Math.Sin(turns * f))) { ease = Ease.Linear };
        }

        /// <summary>
        /// This stub ignores pathType, pathMode, resolution and gizmoColor and passes only the
        /// waypoints and duration to PathTweener, whereas DOTween uses pathType to choose straight
        /// or curved (CatmullRom) segments and resolution to set how finely a curve is sampled.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            new PathTweener(target, path, duration);

        /// <summary>Random offsets up to strength around the start, fading out; ends where it began.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength)
        {
            Transform t = target.transform;
            return new ValueTweener<Vector3>(target, () => t.localPosition, v => t.localPosition = v, strength, duration,
                (a, s, f) => f >= 1 ? a : a + new Vector3(DOTween.RandomRange(-s.x, s.x), DOTween.RandomRange(-s.y, s.y),
                    DOTween.RandomRange(-s.z, s.z)) * (1 - f)) { ease = Ease.Linear };
        }

        public static Tweener DOFade(this Material target, float endValue, float duration) =>
            Lerp.Float(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Lerp.Float(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);
    }

    public static class DOTweenModuleUI
    {
        /// <summary>Writes endValue over the old text letter by letter; Numerals shows random digits for the letters not reached yet.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled, ScrambleMode scrambleMode)
        {
            return new ValueTweener<string>(target, () => target.text ?? "", v => target.text = v, endValue ?? "", duration,
                (a, b, f) =>
                {
                    int n = (int)Math.Round(b.Length * Math.Clamp(f, 0f, 1f));
                    var sb = new StringBuilder(b, 0, n, b.Length);
                    if (scrambleMode == ScrambleMode.Numerals)
                        for (int i = n; i < b.Length; i++) sb.Append((char)('0' + (int)DOTween.RandomRange(0, 9.999f)));
                    else if (a.Length > n) sb.Append(a, n, a.Length - n);
                    return sb.ToString();
                });
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t.Kill(complete);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>loops -1: forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>The end value is added to the start value.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        /// <summary>The duration given is read as a speed (units per second).</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            t.speedBased = true;
            return t;
        }

        /// <summary>Seconds from creation before the tween starts.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }
    }

    /// <summary>A path drawn in the editor: its waypoints (world positions).</summary>
    public class DOTweenPath : MonoBehaviour
    {
        /// <summary>
        /// This stub only stores the waypoints and starts no tween, whereas DOTween's component
        /// builds its path tween itself and plays it on start by default.
        /// </summary>
        public List<Vector3> wps = new List<Vector3>();
    }
}
