// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (the engine is not here): this player is not on Android, so every call throws.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity on Android, which calls Java through JNI, every call here throws.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            throw NotAndroid();
        }

        public void Call(string methodName, params object[] args)
        {
            throw NotAndroid();
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            throw NotAndroid();
        }

        public void Dispose()
        {
        }

        internal static Exception NotAndroid()
        {
            return new PlatformNotSupportedException("Java calls need Android; this player is not on Android.");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw NotAndroid();
        }
    }
}
