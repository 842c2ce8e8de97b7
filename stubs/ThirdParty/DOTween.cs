// Replacement of DOTween (DG.Tweening), which no registry serves: the one shortcut the scripts call,
// Transform.DOScale, written from their calls. It really scales over its duration in game time, eased
// out (DOTween's default OutQuad), stepped in the engine's BeforeUpdate hook so inactive objects tween too.
// A new DOScale on the same transform takes over from the running one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly Dictionary<Transform, Action> running = new Dictionary<Transform, Action>();

        public static void DOScale(this Transform target, Vector3 endValue, float duration)
        {
            if (running.TryGetValue(target, out var old)) Engine.BeforeUpdate -= old;
            Vector3 from = target.localScale;
            float start = Time.time;
            Action step = null;
            step = () =>
            {
                float k = duration > 0 ? Mathf.Clamp01((Time.time - start) / duration) : 1;
                if (target != null) target.localScale = Vector3.Lerp(from, endValue, k * (2 - k));
                if (k < 1 && target != null) return;
                Engine.BeforeUpdate -= step;
                running.Remove(target);
            };
            running[target] = step;
            Engine.BeforeUpdate += step;
        }
    }
}
