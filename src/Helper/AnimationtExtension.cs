/*
 * Coroutine helpers that play an Animation clip forward or backward and then call an optional
 * callback. The hand-driven paths step the clip from Time.realtimeSinceStartup, so they keep
 * moving while Time.timeScale is 0. Both methods are iterators, and nothing happens until a caller
 * runs them, for example through StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public static class AnimationtExtension
    {
        // no time scale
        public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, Action onComplete = null)
        {
            if (!useTimeScale)
            {
                var currState = animation[clipName];
                var isPlaying = true;
                var progressTime = 0F;
                animation.Play(clipName);

                // The real time between frames is summed, and normalizedTime is set from the
                // total. A 2-second clip is therefore sampled at 0.5 after 1 real second.
                var timeAtLastFrame = Time.realtimeSinceStartup;
                while (isPlaying)
                {
                    var timeAtCurrentFrame = Time.realtimeSinceStartup;
                    var deltaTime = timeAtCurrentFrame - timeAtLastFrame;
                    timeAtLastFrame = timeAtCurrentFrame;

                    progressTime += deltaTime;
                    currState.normalizedTime = progressTime / currState.length;
                    animation.Sample();

                    // A Loop clip has its progress reset and never ends, so on this path
                    // onComplete is never called for it.
                    if (progressTime >= currState.length)
                        if (currState.wrapMode != WrapMode.Loop)
                            isPlaying = false;
                        else
                            progressTime = 0.0f;

                    yield return new WaitForEndOfFrame();
                }

                // This extra yield delays onComplete by one more frame.
                yield return null;

                if (onComplete != null)
                    onComplete();
            }
            else
            {
                animation.Play(clipName);

                // Waits on scaled time until the clip stops; loop clips never do.
                while (animation.IsPlaying(clipName))
                    yield return null;

                if (onComplete != null)
                    onComplete();
            }
        }

        public static IEnumerator ReverseNonTimeScale(this Animation animation, AnimationClip clip, Action onComplete)
        {
            var currState = animation[clip.name];
            var isPlaying = true;
            var progressTime = 0F;
            animation.clip = clip;
            Debug.Log(animation.clip.name);
            var timeAtLastFrame = Time.realtimeSinceStartup;
            while (isPlaying)
            {
                var timeAtCurrentFrame = Time.realtimeSinceStartup;
                var deltaTime = timeAtCurrentFrame - timeAtLastFrame;
                timeAtLastFrame = timeAtCurrentFrame;

                progressTime += deltaTime;
                // Each frame plays the clip, forces the pose at the reversed time with Sample,
                // then stops it, so the engine never advances the clip on its own. For a 1-second
                // clip, 0.25 s in gives a normalizedTime of 0.75.
                animation.Play();
                currState.normalizedTime = 1 - (progressTime / currState.length);
                animation.Sample();
                animation.Stop();

                if (progressTime >= clip.length)
                {
                    currState.normalizedTime = 0;
                    isPlaying = false;
                }

                yield return new WaitForEndOfFrame();
            }

            yield return null;

            if (onComplete != null)
                onComplete();
        }
    }
}
