/*
 * Lets a prepared MockResponse stand in for a request. Get and Post ignore the path and pass the
 * same response straight to the callback, synchronously on the caller's thread, so the reply is
 * fixed before the call.
 */
using System;
using Commons.Logging;
using Game.Services;

namespace Game.Mocks
{
    public static class MockResponseExtensions
    {
        const string TAG = "MockResponse";

        static readonly DebugLogger Log = Services.Services.Current.DebugLogger;

        public static void Get(this MockResponse response, string path, Action<MockResponse> callback)
        {
            callback(response);
        }

        public static void Post(this MockResponse response, string path, Action<MockResponse> callback)
        {
            callback(response);
        }
    }
}
