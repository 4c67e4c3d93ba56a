/*
 * Models an HTTP-style reply for mocked calls. The private constructor stores the body, the status
 * and the reason phrase. The two factories are the only way to build one: From serializes an
 * object to JSON with JsonUtility, and Failure produces a reply with an empty body.
 */
using System.Net;
using UnityEngine;

namespace Game.Mocks
{
    public class MockResponse
    {
        public readonly HttpStatusCode StatusCode;
        public readonly bool IsSuccessStatusCode;
        public readonly string ReasonPhrase;
        public readonly string Data;
         
        MockResponse(string data, int statusCode, string reasonPhrase)
        {
            Data = data;
            StatusCode = (HttpStatusCode) statusCode;
            ReasonPhrase = reasonPhrase;
            // Success means a status from 200 through 299 inclusive: 204 gives true, while 199 and
            // 302 give false. The cast above accepts any int, even one that HttpStatusCode does
            // not name.
            IsSuccessStatusCode = statusCode >= 200 && statusCode <= 299;
        }
        
        public static MockResponse From(object obj, int statusCode = 200, string reasonPhrase = "OK")
        {
            return new MockResponse(JsonUtility.ToJson(obj), statusCode, reasonPhrase);
        }
        
        public static MockResponse Failure(int statusCode, string reasonPhrase)
        {
            return new MockResponse(string.Empty, statusCode, reasonPhrase);
        }
    }
}
