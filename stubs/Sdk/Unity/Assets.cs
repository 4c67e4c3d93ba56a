// Stand-in for UnityEngine's asset types (Sprite, Texture, AudioClip, TextAsset, Material, ScriptableObject, AnimationCurve, Gradient): blank data, the engine is not here.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored here; Unity allocates a texture of that size.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }

        /// <summary>The undecoded image bytes (set by WWW).</summary>
        internal byte[] Data { get; set; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Always 0 here; Unity gives the clip's duration in seconds.
        /// </summary>
        public float length => 0f;
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString() => text;
    }

    public class Material : Object
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            Messages.Send(instance, "Awake");
            Messages.Send(instance, "OnEnable");
            return instance;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }

        public float time { get; set; }

        public float value { get; set; }
    }

    /// <summary>Linear between its keys; 0 with none.</summary>
    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] keys;

        public AnimationCurve() : this(new Keyframe[0])
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    // Unity instead blends with a Hermite curve shaped by each key's tangents,
                    // which this Keyframe lacks.
                    return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    [Serializable]
    public class Gradient
    {
    }
}
