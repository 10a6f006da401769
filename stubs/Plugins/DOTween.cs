// Stand-in for DOTween: a tween jumps to its end value at once; ease and loops change nothing.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad }

    public abstract class Tween
    {
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            target.localPosition = endValue;
            return new Tweener();
        }
    }
}
