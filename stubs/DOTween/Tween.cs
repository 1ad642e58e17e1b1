// Stand-in for DOTween (DG.Tweening): tweens of one float value (an alpha, a local coordinate) that really
// run, advanced each frame by Time.deltaTime from a hidden driver object, eased with DOTween's default
// ease (OutQuad), completing with OnComplete; a tween whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<float> getter;
        readonly Action<float> setter;
        readonly float endValue;
        readonly float duration;
        readonly FloatOptions options;
        float startValue;
        float elapsed;
        bool started;

        internal Tweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration, FloatOptions options)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.options = options;
            TweenDriver.Add(this);
        }

        // Moves the tween on by dt seconds; true when it has finished (or its target is gone).
        internal bool Advance(float dt)
        {
            if (target == null)
                return true;
            if (!started)
            {
                // Like DOTween, the start value is taken when the tween first runs, not when it is made.
                startValue = getter();
                started = true;
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            float value = startValue + (endValue - startValue) * EaseManager.OutQuad(t);
            setter(options.snapping ? Mathf.Round(value) : value);
            if (t < 1)
                return false;
            if (onComplete != null)
                onComplete();
            return true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    // Runs every live tween once a frame.
    internal class TweenDriver : MonoBehaviour
    {
        static TweenDriver instance;
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (instance == null)
            {
                // A new scene (the engine's Reset) destroys the old driver and its tweens with it.
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenDriver>();
            }
            tweens.Add(tween);
        }

        void Update()
        {
            // A callback may start new tweens; they run from the next frame.
            foreach (var tween in tweens.ToArray())
            {
                if (tween.Advance(Time.deltaTime))
                    tweens.Remove(tween);
            }
        }
    }
}
