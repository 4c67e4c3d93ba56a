// Stand-in for UnityEngine's built-in components (AudioSource, Animator, Camera, Canvas, CanvasGroup, ParticleSystem) and TextAnchor: state kept, nothing drawn or heard.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    /// <summary>Silent: a clip "plays" for its length, which is 0 for the blank clips here.</summary>
    public sealed class AudioSource : Behaviour
    {
        private float startedAt = float.NegativeInfinity;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float time { get; set; }

        public bool isPlaying => clip != null && (loop ? startedAt > float.NegativeInfinity : Time.unscaledTime - startedAt < clip.length);

        public void Play()
        {
            startedAt = Time.unscaledTime;
            time = 0f;
        }

        public void Stop()
        {
            startedAt = float.NegativeInfinity;
            time = 0f;
        }

        /// <summary>
        /// Both PlayOneShot overloads do nothing here; Unity plays the clip once at the given
        /// volume scale.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    /// <summary>Keeps the parameters and triggers it is given; plays nothing.</summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out object value) && value is bool b ? b : triggers.Contains(name);
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return parameters.TryGetValue(name, out object value) && value is int i ? i : 0;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            return parameters.TryGetValue(name, out object value) && value is float f ? f : 0f;
        }
    }

    public sealed class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                // Unity skips disabled cameras, but this returns the Camera on whatever object
                // FindGameObjectWithTag gives, without checking that camera's enabled flag.
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go ? go.GetComponent<Camera>() : null;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        public int sortingOrder { get; set; }

        /// <summary>
        /// Empty here; Unity forces an immediate update of all canvases.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public sealed class ParticleSystem : Component
    {
        public MainModule main => new MainModule(this);

        internal MinMaxCurve StartSize { get; set; }

        internal MinMaxGradient StartColor { get; set; }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve startSize
            {
                get { return system.StartSize; }
                set { system.StartSize = value; }
            }

            public MinMaxGradient startColor
            {
                get { return system.StartColor; }
                set { system.StartColor = value; }
            }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Gradient gradient)
            {
                this.gradient = gradient;
            }

            public Gradient gradient { get; set; }

            public static implicit operator MinMaxGradient(Gradient gradient)
            {
                return new MinMaxGradient(gradient);
            }
        }
    }
}
