// Stand-in for DOTween (DG.Tweening): the shortcut methods the program calls, each making a running Tweener.
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Fades a UI Image or Text (any Graphic) to alpha endValue.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, default(FloatOptions));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration, new FloatOptions { snapping = snapping });
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // How a float tween writes its value: snapping rounds it to whole numbers.
    public struct FloatOptions
    {
        public bool snapping;
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        // DOTween's default ease: fast start, slowing to the end; t and the result run from 0 to 1.
        public static float OutQuad(float t)
        {
            return t * (2 - t);
        }
    }
}
