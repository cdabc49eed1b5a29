// Replacement for the DG.Tweening plug-in: the one tween the scripts call, on the frame clock.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Fades the group's alpha to endValue over duration seconds.</summary>
        public static void DOFade(this CanvasGroup target, float endValue, float duration) => Engine.Run(Fade(target, endValue, duration), null);

        static IEnumerator Fade(CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha, start = Time.time;
            while (Time.time < start + duration)
            {
                target.alpha = Mathf.Lerp(from, endValue, (Time.time - start) / duration);
                yield return null;
            }
            target.alpha = endValue;
        }
    }
}
