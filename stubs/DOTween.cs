// Stand-in for DOTween (DG.Tweening): each tween brings its property to the end value at once.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear
    }

    public class Tween
    {
        /// <summary>
        /// The ease is ignored here, while DOTween uses it to shape the tween's progress.
        /// </summary>
        public Tween SetEase(Ease ease) => this;
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            target.position = endValue;
            return new Tween();
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            target.localPosition = endValue;
            return new Tween();
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            target.localScale = endValue;
            return new Tween();
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            target.rotation = Quaternion.Euler(endValue);
            return new Tween();
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            target.color.a = endValue;
            return new Tween();
        }
    }
}
