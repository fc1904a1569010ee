/*
 * Subclass of UnityWebRequest that presets a JSON content type, an upload handler and a buffered
 * download handler. One constructor takes an optional JSON body. The other sends no body and adds
 * an Authorization header made from a scheme type and a token.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Text;

public class AltelioWebRequest : UnityWebRequest
{
    private string token;

    private string type;

    public AltelioWebRequest(string url, string method, string param = null) : base(url, method)
    {
        UploadHandler uploadHandler;
        if (param != null)
        {
            // param is encoded as UTF-8 bytes. A null param gives an upload handler with no data.
            uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(param));
        }
        else
        {
            uploadHandler = new UploadHandlerRaw(null);
        }
        uploadHandler.contentType = "application/json";
        this.uploadHandler = uploadHandler;
        SetRequestHeader("Content-Type", "application/json");
        this.downloadHandler = new DownloadHandlerBuffer();

    }
    public AltelioWebRequest(string url, string method, string type, string token) : base(url, method)
    {
        UploadHandler uploadHandler = new UploadHandlerRaw(null);

        // Example: type "Bearer" and token "abc" give the header value "Bearer abc". A null type
        // or token leaves just the space on that side.
        SetRequestHeader("Authorization", type + " " + token);
        uploadHandler.contentType = "application/json";
        this.uploadHandler = uploadHandler;
        SetRequestHeader("Content-Type", "application/json");
        this.downloadHandler = new DownloadHandlerBuffer();

    }


}
