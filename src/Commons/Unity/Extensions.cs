/*
 * Small helper extensions: copying text to the system clipboard, inserting or overwriting
 * dictionary entries, grouping a collection by key into lists, and offsetting a Rect.
 */
using System;
using System.Collections.Generic;

using Commons.Unity.Logging;

using UnityEngine;

namespace Commons.Unity
{
    public static class Extensions
    {
        public static void CopyToClipboard(this string data)
        {
            // On Android the clipboard is set through JNI: the current activity from UnityPlayer
            // fetches the clipboard system service, and setText is called on it. Other platforms
            // use Unity's systemCopyBuffer.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass clipboardClass = new AndroidJavaClass("android.content.Context");
                String serviceConstant = clipboardClass.GetStatic<String>("CLIPBOARD_SERVICE");
                AndroidJavaObject clipboardManager = currentActivity.Call<AndroidJavaObject>("getSystemService", serviceConstant);
                clipboardManager.Call("setText", data);
            }
            else
            {
                GUIUtility.systemCopyBuffer = data;
            }
        }

        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
            }
            else
            {
                dictionary[key] = value;
            }
        }

        /// <summary>
        /// Returns a dictionary of mutable lists and keeps each group's items in input order. For
        /// example, grouping 1,2,3,4 by x % 2 gives {1: [1,3], 0: [2,4]}.
        /// </summary>
        public static IDictionary<TKey, ICollection<TValue>> GroupBy<TKey, TValue>(this ICollection<TValue> list, Func<TValue, TKey> keySelector)
        {
            IDictionary<TKey, ICollection<TValue>> groups = new Dictionary<TKey, ICollection<TValue>>();

            foreach (TValue item in list)
            {
                TKey key = keySelector(item);
                if (!groups.ContainsKey(key))
                    groups.Add(key, new List<TValue>());

                groups[key].Add(item);
            }

            return groups;
        }

        public static Rect Translated(this Rect rect, float dx, float dy)
        {
            // Only the position moves. Width and height are copied unchanged.
            return new Rect(rect.x + dx, rect.y + dy, rect.width, rect.height);
        }
    }
}
