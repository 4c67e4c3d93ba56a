/*
 * Sends effect clips to a pool of effect sources and music to one music source. Volume ramps run
 * as coroutines on Routine.Manager, and musicFade tracks only the latest one. Turning a switch on
 * or off saves it to PlayerPrefs and reads it back through CheckSettings, so IsSoundOn and
 * IsMusicOn match the saved value right after the change. SetAudioSources has to be called before
 * anything can play. PlayMusic and StopMusic cancel any running fade first, so an old ramp cannot
 * overwrite the volume they set.
 */
using System;
using System.Collections;
using System.Linq;

using Commons.Unity;

using Game.Settings;

using UnityEngine;
using UnityEngine.Audio;

namespace Game.Services
{
    /// <summary>
    /// Plays sound effects and music on the audio sources UnityServices brings. The sound and music
    /// switches are kept in PlayerPrefs (SoundOn, MusicOn; on unless turned off). Nothing plays
    /// before the sources are set, and a missing clip plays nothing.
    /// </summary>
    public class SoundManager
    {
        /// <summary>
        /// Music to play: fadeIn and start in seconds.
        /// </summary>
        public sealed class PlayParams
        {
            public readonly AudioClip clip;
            public readonly float fadeIn;
            public readonly float start;
            public readonly bool loop;

            public PlayParams(AudioClip clip, float fadeIn, float start, bool loop = false)
            {
                this.clip = clip;
                this.fadeIn = fadeIn;
                this.start = start;
                this.loop = loop;
            }
        }

        /// <summary>
        /// An empty array rather than null lets PlaySFX, StopSFX and IsPlayingSFX run safely before
        /// SetAudioSources; PlaySFX returns early on length zero.
        /// </summary>
        private AudioSource[] sfxSources = new AudioSource[0];
        private AudioSource musicSource;
        /// <summary>
        /// Handle of the running fade coroutine, or null when none runs; StopFade uses it to cancel
        /// the fade.
        /// </summary>
        private Coroutine musicFade;

        public bool IsSoundOn { get; private set; } = true;

        public bool IsMusicOn { get; private set; } = true;

        public bool IsPlayingMusic
        {
            get { return musicSource != null && musicSource.isPlaying; }
        }

        public void SetAudioSources(AudioSource[] sfx, AudioSource music, AudioMixerGroup sfxMixer, AudioMixerGroup musicMixer)
        {
            sfxSources = sfx ?? new AudioSource[0];
            musicSource = music;
            foreach (var source in sfxSources)
            {
                source.outputAudioMixerGroup = sfxMixer;
            }
            if (musicSource != null)
            {
                musicSource.outputAudioMixerGroup = musicMixer;
            }
        }

        /// <summary>
        /// Reads the saved switches; music stops when it is off.
        /// </summary>
        public void CheckSettings()
        {
            // The default of 1 makes a key that was never saved count as on; any stored value
            // other than 1 counts as off.
            IsSoundOn = PlayerPrefs.GetInt(PlayerPreferences.SoundOn, 1) == 1;
            IsMusicOn = PlayerPrefs.GetInt(PlayerPreferences.MusicOn, 1) == 1;
            // Only music is stopped here; effects that are already playing are stopped by
            // TurnOffSound instead.
            if (!IsMusicOn)
            {
                StopMusic();
            }
        }

        public void TurnOnSound()
        {
            Save(PlayerPreferences.SoundOn, true);
        }

        public void TurnOffSound()
        {
            Save(PlayerPreferences.SoundOn, false);
            StopSFX();
        }

        public void TurnOnMusic()
        {
            Save(PlayerPreferences.MusicOn, true);
            // Starts the main menu music on whatever screen is showing; PlayMusic passes its
            // IsMusicOn check because Save has just re-read the switch as on.
            PlayMainMenuMusic();
        }

        public void TurnOffMusic()
        {
            Save(PlayerPreferences.MusicOn, false);
            StopMusic();
        }

        /// <summary>
        /// Plays on a free effect source (or the first); a negative volume means full volume. The
        /// engine here has no stereo pan, so pan is not applied.
        /// </summary>
        public void PlaySFX(AudioClip clip, float pan = 0f, float volume = -1f)
        {
            if (!IsSoundOn || clip == null || sfxSources.Length == 0)
            {
                return;
            }
            // Takes the first idle source; when every source is busy, the clip on sources[0] is
            // cut off and replaced.
            var source = sfxSources.FirstOrDefault(s => !s.isPlaying) ?? sfxSources[0];
            source.clip = clip;
            // The default of -1 gives 1, 0.5 stays 0.5, and 0 plays silently.
            source.volume = volume < 0f ? 1f : volume;
            source.Play();
        }

        public void StopSFX()
        {
            foreach (var source in sfxSources)
            {
                source.Stop();
            }
        }

        public bool IsPlayingSFX()
        {
            return sfxSources.Any(s => s.isPlaying);
        }

        public void PlayMusic(PlayParams playParams)
        {
            if (!IsMusicOn || playParams.clip == null || musicSource == null)
            {
                return;
            }
            // Cancels a running fade first; otherwise it would overwrite the volume set below on
            // its next frame.
            StopFade();
            musicSource.clip = playParams.clip;
            musicSource.loop = playParams.loop;
            // With a fade-in, playback starts silent and ramps to 1; with fadeIn 2, full volume is
            // reached after 2 unscaled seconds.
            musicSource.volume = playParams.fadeIn > 0f ? 0f : 1f;
            musicSource.Play();
            // The start offset is applied after Play, in seconds into the clip.
            musicSource.time = playParams.start;
            if (playParams.fadeIn > 0f)
            {
                FadeMusicToValue(1f, playParams.fadeIn);
            }
        }

        public void PlayMainMenuMusic()
        {
            // Reads the clip through Services.Current on every call and loops it with no fade.
            PlayMusic(new PlayParams(Services.Current.GameModel.GameSounds.MainMenuMusic, 0f, 0f, true));
        }

        public bool IsPlayingMusicSpecific(AudioClip clip)
        {
            return IsPlayingMusic && musicSource.clip == clip;
        }

        public void StopMusic()
        {
            StopFade();
            if (musicSource != null)
            {
                musicSource.Stop();
            }
        }

        /// <summary>
        /// Fades out over seconds, stops, then calls onDone, which is called even when no music
        /// plays.
        /// </summary>
        public void StopMusic(float seconds, Action onDone)
        {
            // The immediate path is taken when nothing plays or seconds is not positive; onDone
            // then runs before this method returns.
            if (!IsPlayingMusic || seconds <= 0f)
            {
                StopMusic();
                onDone?.Invoke();
                return;
            }
            // If another fade, PlayMusic or StopMusic cancels this coroutine first, onDone never
            // runs.
            StartFade(0f, seconds, () =>
            {
                StopMusic();
                onDone?.Invoke();
            });
        }

        public void FadeMusicToValue(float volume, float seconds)
        {
            if (musicSource != null)
            {
                StartFade(volume, seconds, null);
            }
        }

        private void Save(string key, bool on)
        {
            PlayerPrefs.SetInt(key, on ? 1 : 0);
            // Writes the prefs to disk now, rather than waiting for the application to quit.
            PlayerPrefs.Save();
            CheckSettings();
        }

        private void StartFade(float volume, float seconds, Action onDone)
        {
            StopFade();
            musicFade = Routine.Manager.StartCoroutine(Fade(volume, seconds, onDone));
        }

        private void StopFade()
        {
            if (musicFade != null)
            {
                Routine.Manager.StopCoroutine(musicFade);
                musicFade = null;
            }
        }

        private IEnumerator Fade(float volume, float seconds, Action onDone)
        {
            // Starts from the current volume, so a fade that replaces an interrupted one continues
            // from where that one stopped.
            float from = musicSource.volume;
            // Unscaled time keeps the fade's length while Time.timeScale is 0 or changed.
            for (float t = 0f; t < seconds; t += Time.unscaledDeltaTime)
            {
                // For example, fading from 0.2 to 1 over 2 seconds gives 0.6 at t = 1.
                musicSource.volume = Mathf.Lerp(from, volume, t / seconds);
                yield return null;
            }
            // The loop ends before t/seconds reaches 1, so this sets the exact target; with
            // seconds of 0 or less it is the only step.
            musicSource.volume = volume;
            // Cleared before onDone, so the StopMusic inside onDone does not stop this finishing
            // coroutine, and a fade started by onDone stays tracked.
            musicFade = null;
            onDone?.Invoke();
        }
    }
}
