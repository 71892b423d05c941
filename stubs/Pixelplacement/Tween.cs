// Stand-in for Pixelplacement's Tween: LocalScale tweens run as coroutines of a hidden runner
// object in the engine stand-in's frame loop, and the ease curves they take.
using System;
using System.Collections;
using UnityEngine;

namespace Pixelplacement
{
    public static class Tween
    {
        public enum LoopType
        {
            None
        }

        public static AnimationCurve EaseIn => new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 2f, 2f));
        public static AnimationCurve EaseOut => new AnimationCurve(new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f));
        public static AnimationCurve EaseInOut => AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        static TweenRunner sRunner;

        /// <summary>
        /// After the delay, scales from the scale the target has then to endValue over duration
        /// along the curve (straight when null); stops when the target is destroyed.
        /// </summary>
        public static void LocalScale(Transform target, Vector3 endValue, float duration, float delay, AnimationCurve easeCurve = null, LoopType loop = LoopType.None, Action startCallback = null, Action completeCallback = null, bool obeyTimescale = true)
        {
            if (!sRunner)
            {
                sRunner = new GameObject("Tween").AddComponent<TweenRunner>();
            }
            sRunner.StartCoroutine(RunLocalScale(target, endValue, duration, delay, easeCurve, startCallback, completeCallback));
        }

        static IEnumerator RunLocalScale(Transform target, Vector3 endValue, float duration, float delay, AnimationCurve easeCurve, Action startCallback, Action completeCallback)
        {
            yield return new WaitForSeconds(delay);
            if (!target)
            {
                yield break;
            }
            startCallback?.Invoke();
            Vector3 startValue = target.localScale;
            for (float timePassed = Time.deltaTime; target; timePassed += Time.deltaTime)
            {
                float percent = Mathf.Clamp01(timePassed / duration);
                target.localScale = startValue + (endValue - startValue) * (easeCurve == null ? percent : easeCurve.Evaluate(percent));
                if (percent >= 1f)
                {
                    completeCallback?.Invoke();
                    yield break;
                }
                yield return null;
            }
        }

        class TweenRunner : MonoBehaviour
        {
        }
    }
}
