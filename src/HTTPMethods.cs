/// <summary>
/// String constants holding HTTP method names, each equal to its own identifier.
/// </summary>
public static class HTTPMethods
{
    public const string CREATE = "CREATE";
    public const string DELETE = "DELETE";
    public const string GET = "GET";
    public const string HEAD = "HEAD";
    public const string POST = "POST";
    public const string PUT = "PUT";
}
