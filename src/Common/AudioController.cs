/*
 * Plays menu or game music across scenes from one persistent instance, fading between clips when
 * the audio state changes and following the global mute setting. The first enabled instance keeps
 * itself with DontDestroyOnLoad. A later instance hands its AudioState to the kept one and
 * destroys its own object, so each scene only declares the state it wants. A state change fades
 * the current clip out, swaps the clip after FadeOutDelay through Invoke and fades the new clip
 * in. Update stops or restarts playback whenever mute flips.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Common
{
    public class AudioController : MonoBehaviour
    {
        private enum Fade
        {
            In = 0,
            Out = 1,
        }

        public const float FadeInDelay = 1.5f;
        public const float FadeOutDelay = 1.5f;

        /// <summary>
        /// Shared across scenes; null until the first enabled instance wakes.
        /// </summary>
        private static AudioController _instance;

        public static AudioController Instance
        {
            get { return _instance; }
        }

        public AudioClip MenuClip;
        public AudioClip GameClip;

        private AudioSource _audioSource;
        private bool _isMuteLast;

        public AudioState AudioState;

        private AudioState _currentAudioState;

        private void Awake()
        {
            // A disabled component neither registers itself nor hands over its state.
            if (!enabled)
            {
                return;
            }

            if (_instance != null)
            {
                if (_instance != this)
                {
                    // Passes the new scene's requested state to the kept instance before this
                    // duplicate is destroyed.
                    _instance.ChangeAudioState(_instance._currentAudioState, AudioState);
                    Destroy(gameObject);
                }

                return;
            }

            _instance = this;

            // Unity keeps the whole root object that this component belongs to.
            DontDestroyOnLoad(_instance);

            _audioSource = GetComponent<AudioSource>();
            // Starts opposite to the current mute setting, so the first Update always acts. If
            // muted, it stops playback. Otherwise it sets full volume and starts the clip, and the
            // running fade-in then keeps setting the volume.
            _isMuteLast = !Configuration.IsMute;

            ChangeAudioState(AudioState.None, AudioState);
        }

        private void Update()
        {
            if (_isMuteLast != Configuration.IsMute)
            {
                if (Configuration.IsMute && !_isMuteLast)
                {
                    _audioSource.Stop();
                }
                else if (!Configuration.IsMute && _isMuteLast)
                {
                    // Full volume, as a fade-out under mute may have left it at 0.
                    _audioSource.volume = 1f;
                    _audioSource.Play();
                }

                _isMuteLast = Configuration.IsMute;
            }
        }

        /// <summary>
        /// Изменит аудио состояние.
        /// </summary>
        /// <param name="oldState">старое состойние</param>
        /// <param name="newState">новое состояние</param>
        private void ChangeAudioState(AudioState oldState, AudioState newState)
        {
            Debug.Log("ChangeAudioState: " + oldState + " >>> " + newState);
            // An equal state means no fade and no clip swap, so a duplicate from a scene with the
            // same state changes nothing.
            if (oldState == newState)
            {
                return;
            }

            _currentAudioState = newState;

            // From Menu or Game the old clip fades out and the new clip is set after FadeOutDelay.
            // From None the clip is set at once, and only Game or Menu are accepted as targets. An
            // unknown old state throws NotImplementedException.
            switch (oldState)
            {
                case AudioState.Menu:
                case AudioState.Game:
                    if (!Configuration.IsMute)
                    {
                        StartCoroutine(FadeAudio(FadeOutDelay, Fade.Out));
                    }

                    switch (newState)
                    {
                        case AudioState.Game:
                            // Invoke calls the method by name, so renaming SetGameAudio or
                            // SetMenuAudio breaks this without a compile error. The delay equals
                            // the fade-out length, so the swap comes once the volume has reached
                            // 0.
                            Invoke("SetGameAudio", FadeOutDelay);
                            break;
                        case AudioState.Menu:
                            Invoke("SetMenuAudio", FadeOutDelay);
                            break;
                        // Going to None only fades out; no new clip is set.
                        case AudioState.None:

                            break;
                        default:
                            throw new System.NotImplementedException("ChangeAudioState() Unknown newState: " + oldState);
                    }

                    break;
                case AudioState.None:
                    switch (newState)
                    {
                        case AudioState.Game:
                            SetGameAudio();
                            break;
                        case AudioState.Menu:
                            SetMenuAudio();
                            break;
                        default:
                            throw new System.NotImplementedException("ChangeAudioState() Unknown newState: " + oldState);
                    }

                    break;
                default:
                    throw new System.NotImplementedException("ChangeAudioState() Unknown oldState: " + oldState);
            }
        }

        private void SetMenuAudio()
        {
            _audioSource.clip = MenuClip;

            // When muted, the clip is only assigned; Update starts it once mute is turned off.
            if (!Configuration.IsMute)
            {
                StartCoroutine(FadeAudio(FadeInDelay, Fade.In));
            }
        }

        private void SetGameAudio()
        {
            _audioSource.clip = GameClip;

            if (!Configuration.IsMute)
                StartCoroutine(FadeAudio(FadeInDelay, Fade.In));
        }

        /// <summary>
        /// Фэйднг аудио
        /// </summary>
        /// <param name="timer">timer качество </param>
        /// <param name="fadeType">Fade состояние</param>
        /// <returns></returns>
        private IEnumerator FadeAudio(float timer, Fade fadeType)
        {
            // A fade in runs the volume from 0 to 1; a fade out runs it from 1 to 0.
            float start = fadeType == Fade.In ? 0 : 1;
            float end = fadeType == Fade.In ? 1 : 0;
            float i = 0f;
            // Progress grows by deltaTime / timer each frame. With timer 1.5 and deltaTime 0.02 it
            // rises about 0.0133 per frame, so the fade lasts about 1.5 seconds. Lerp clamps the
            // overshoot on the last step.
            float step = 1f / timer;
            while (i <= 1.0)
            {
                i += step * Time.deltaTime;
                _audioSource.volume = Mathf.Lerp(start, end, i);

                yield return new WaitForEndOfFrame();

                // Playback starts after the first frame, at low volume; it also restarts if
                // something other than mute stops it during the fade.
                if (fadeType == Fade.In && !_audioSource.isPlaying && !Configuration.IsMute)
                {
                    _audioSource.Play();
                }
            }

            if (fadeType == Fade.Out)
            {
                // A fade out ends by stopping playback, leaving the volume at 0 until the next
                // fade in or unmute.
                _audioSource.Stop();
            }
        }
    }
}
