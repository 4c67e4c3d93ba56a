/*
 * Hands out shared Unity yield instructions so coroutines can reuse them instead of allocating a
 * new one for each wait. WaitForSeconds instances are memoised per exact float duration in a
 * static dictionary that grows until ClearWaitForSecondsCache empties it. The end-of-frame and
 * fixed-update instructions are single static instances.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Commons.Unity
{
    public static class Cached
    {
        private static IDictionary<float, WaitForSeconds> _waitForSecondsCache = new Dictionary<float, WaitForSeconds>(10);

        private static readonly WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame(); 
        private static readonly WaitForFixedUpdate _fixedUpdate = new WaitForFixedUpdate();

        public static WaitForSeconds WaitForSeconds(float seconds)
        {
            // Keys compare by exact float value, so 0.1f and a computed 0.1000001f make two
            // separate entries.
            if (!_waitForSecondsCache.ContainsKey(seconds))
                _waitForSecondsCache.Add(seconds, new WaitForSeconds(seconds));

            return _waitForSecondsCache[seconds];
        }

        public static void ClearWaitForSecondsCache()
        {
            _waitForSecondsCache.Clear();
        }

        public static WaitForEndOfFrame WaitForEndOfFrame
        {
            get { return _endOfFrame; }
        }

        public static WaitForFixedUpdate WaitForFixedUpdate
        {
            get { return _fixedUpdate; }
        }
    }
}
