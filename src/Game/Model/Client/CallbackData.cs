/*
 * Immutable pair holding a data value of any type together with the HTTP response whose body is a
 * string.
 */
using System;
using CI.HttpClient;

namespace Game.Model.Client
{
    public struct CallbackData<TData>
    {
        public readonly TData Data;
        public readonly HttpResponseMessage<String> Response;

        public CallbackData(TData data, HttpResponseMessage<string> response)
        {
            this.Data = data;
            this.Response = response;
        }
    }

}
