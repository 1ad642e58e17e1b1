/*
 * Adds a Component extension that reports whether the component is a T, including subclasses and
 * implemented interfaces.
 */
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using System.Xml.Serialization;
using UnityEngine;

namespace DG.Tweening{
    public static class DOTweenAnimationExtensions{
        public static bool IsSameOrSubclassOf<T>(this Component t){
            // A null component gives false, because the is test fails on null.
            return t is T;
        }
    }
}
