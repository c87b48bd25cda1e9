/*
 * Stops a DOTween Tweener or Sequence by killing it, optionally completing it first, and does
 * nothing for a null reference, so callers can stop a tween field that was never assigned.
 */
using UnityEngine;
using DG.Tweening;
namespace CoreFramework
{
    // ---------------------------------------------------------------------------------------------

    public static class TweenUtils
    {
        public static void Stop(this Tweener tween, bool complete = false)
        {

            if (tween != null)
            {
                tween.Kill(complete);
            }
        }

        public static void Stop(this Sequence sequence, bool complete = false)
        {

            if (sequence != null)
            {
                sequence.Kill(complete);
            }
        }
    }
}
