/*
 * Provides development buttons wired from the Inspector. They change scenes and toggle sound
 * effects and looping music through the SoundManager service. Each sound button toggles: pressing
 * it for the clip that is still playing stops that clip, and any other case starts the new clip.
 * Start deactivates the object, so the buttons stay hidden until something re-enables it.
 */
using Game.Services;
using UnityEngine;

namespace Scripts.Debugging
{
    /// <summary>
    /// Various development testing buttons.
    /// </summary>
    public class DebugDevButtons : MonoBehaviour
    {

        #region Inspector

        [Header ("Sound Effects Testing")]
        public AudioClip AudioClip1;
        public AudioClip AudioClip2;
        public AudioClip AudioClip3;
        public AudioClip AudioClip4;
        /// <summary>
        /// Start offsets used by buttons 6 and 7 when they play AudioClip4.
        /// </summary>
        public float timepoint1 = 0;
        public float timepoint2 = 0;

        #endregion

        /// <summary>
        /// Resolved during field initialization, so Services.Current must already exist when Unity
        /// creates this component.
        /// </summary>
        private readonly SoundManager SoundManager = Services.Current.SoundManager;
        private AudioClip playingSoundClip;
        private AudioClip playingMusicClip;

        // Start is called before the first frame update
        void Start ()
        {
            gameObject.SetActive (false);
        }

        public void OnButton1Pressed ()
        {
            Services.Current.SceneManager.ChangeScene ("QuizPvp");
        }

        public void OnButton2Pressed ()
        {
            // PlaySFX forwards only the clip, so the other arguments given here have no effect.
            PlaySFX (new SoundManager.PlayParams (AudioClip1, 0, 0));
        }

        public void OnButton3Pressed ()
        {
            PlaySFX (new SoundManager.PlayParams (AudioClip2, 0, 0));
        }

        public void OnButton4Pressed ()
        {
            PlaySFX (new SoundManager.PlayParams (AudioClip3, 0, 0));
        }

        public void OnButton5Pressed ()
        {
            PlayMusic (new SoundManager.PlayParams (AudioClip4, 0, start: 0, loop: true));
        }

        public void OnButton6Pressed ()
        {
            // Buttons 5 to 7 share AudioClip4. Pressing this while button 5's music is playing
            // therefore stops the music instead of jumping to timepoint1.
            PlayMusic (new SoundManager.PlayParams (AudioClip4, 0, start: timepoint1, loop: true));
        }

        public void OnButton7Pressed ()
        {
            PlayMusic (new SoundManager.PlayParams (AudioClip4, 0, start: timepoint2, loop: true));
        }

        public void OnButton8Pressed ()
        {
            Services.Current.SceneManager.ChangeScene (Scene.Results, Scene.Home, false);
        }



        private void PlaySFX (SoundManager.PlayParams playParams)
        {
            if ( playParams.clip == null ) {
                return;
            }

            // For example, pressing button 2 twice while AudioClip1 plays starts it and then stops
            // it. Pressing button 3 in between switches to AudioClip2.
            if ( playParams.clip != playingSoundClip || !SoundManager.IsPlayingSFX () ) {
                SoundManager.PlaySFX (playParams.clip, 0f, 1f);
                playingSoundClip = playParams.clip;
            } else {
                SoundManager.StopSFX ();
                // Cleared so the next press for any clip starts playback again.
                playingSoundClip = null;
            }
        }

        private void PlayMusic (SoundManager.PlayParams playParams)
        {
            if ( playParams.clip == null ) {
                return;
            }

            // The whole PlayParams is forwarded, so the start offset and loop flag take effect
            // here.
            if ( playParams.clip != playingMusicClip || !SoundManager.IsPlayingMusic ) {
                SoundManager.PlayMusic (playParams);
                playingMusicClip = playParams.clip;
            } else {
                SoundManager.StopMusic ();
                playingMusicClip = null;
            }
        }
    }
}
