/*
 * Extension helpers: SafeInvoke calls a delegate only when it is non-null, and SafeText sets a
 * label only when both the label and the text are non-null. PlayAnimation plays an Animator state
 * and then runs a callback when the state finishes. It does this with a coroutine hosted on an
 * AnimationCallbackRunner on the animator's object.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace CoreFramework
{
    public static class ActionExtensions
    {
        public static void SafeInvoke(this Action action)
        {
            if (action != null)
            {
                action();
            }
        }

        public static void SafeInvoke<T>(this Action<T> action, T arg)
        {
            if (action != null)
            {
                action(arg);
            }
        }
    }

    public static class TextExtensions
    {
        public static void SafeText(this TextMeshProUGUI label, string text)
        {
            if (label != null && text != null)
            {
                label.text = text;
            }
        }
    }

    public static class AnimatorExtensions
    {
        /// <summary>
        /// Plays the state and calls back once its clip has run to the end.
        /// </summary>
        public static void PlayAnimation(this Animator animator, string state, Action onComplete)
        {
            // A missing or inactive animator can't host the wait, so the callback runs at once
            // rather than never.
            if (animator == null || !animator.isActiveAndEnabled)
            {
                onComplete.SafeInvoke();
                return;
            }
            animator.Play(state, 0, 0f);
            // Each object gets one runner, which later calls reuse, because coroutines need a
            // MonoBehaviour to run on.
            AnimationCallbackRunner runner = animator.GetComponent<AnimationCallbackRunner>();
            if (runner == null)
            {
                runner = animator.gameObject.AddComponent<AnimationCallbackRunner>();
            }
            runner.StartCoroutine(WaitForEnd(animator, state, onComplete));
        }

        static IEnumerator WaitForEnd(Animator animator, string state, Action onComplete)
        {
            // The state may take a few frames to become current after Play. After 10 frames the
            // first loop stops anyway, so a state that never enters can't hold back the callback.
            const int k_maxFramesToEnter = 10;
            int frames = 0;
            while (animator != null && !animator.GetCurrentAnimatorStateInfo(0).IsName(state) && frames++ < k_maxFramesToEnter)
            {
                yield return null;
            }
            while (animator != null)
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                // Leaving the state, for example through a transition to another state, also ends
                // the wait; a normalizedTime of 1 means one full pass of the clip.
                if (!info.IsName(state) || info.normalizedTime >= 1f)
                {
                    break;
                }
                yield return null;
            }
            // This also runs when the animator was destroyed during the wait.
            onComplete.SafeInvoke();
        }
    }

    public class AnimationCallbackRunner : MonoBehaviour
    {
    }
}
