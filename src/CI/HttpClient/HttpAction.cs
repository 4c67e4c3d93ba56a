/*
 * Lists the five HTTP methods a request can be sent with.
 */
namespace CI.HttpClient
{
    public enum HttpAction
    {
        Delete,
        Get,
        Patch,
        Post,
        Put
    }
}
