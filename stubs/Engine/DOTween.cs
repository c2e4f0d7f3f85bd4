// Stand-in for DOTween (DG.Tweening), an outside plug-in that can't be had here: a small working
// replacement with only the members the scripts call. Engine.Frame advances every tween by the
// frame's game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }
    public enum RotateMode { LocalAxisAdd }

    public class Tween
    {
        internal static readonly List<Tween> all = new List<Tween>();
        internal Component target;
        internal float duration;
        internal int loops = 1;
        internal bool playing = true;
        internal Action<float> apply; // puts the target where the tween is at a time
        private float position;

        public float fullPosition
        {
            get => position;
            set
            {
                position = value;
                apply(value);
            }
        }

        public float Duration(bool includeLoops = true) =>
            !includeLoops ? duration : loops < 0 ? float.PositiveInfinity : duration * loops;

        internal void Advance(float deltaTime)
        {
            if (target == null) all.Remove(this);
            else if (playing)
            {
                var end = Duration();
                playing = position + deltaTime < end;
                fullPosition = Math.Min(position + deltaTime, end);
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) => t.playing;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t; // Linear is the only ease
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        // LocalAxisAdd: adds endValue to the local angles over each duration, at constant speed.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            var start = target.localEulerAngles;
            var tween = new Tweener { target = target, duration = duration, apply = p => target.localEulerAngles = start + endValue * (p / duration) };
            Tween.all.Add(tween);
            return tween;
        }
    }
}
