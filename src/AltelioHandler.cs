/*
 * Talks to a learning platform's REST API. The serializable classes mirror the JSON bodies it
 * sends and receives. AltelioHandler builds each request URL, sends it through AltelioWebRequest,
 * awaits it with the ConfigureAwait extension and deserializes the body into those classes.
 * AsyncAuth has to run first on an instance, because it stores the token and type that the later
 * authenticated GETs on the same instance put into their Authorization header. Every call throws
 * when the request reports an error. Endpoints that return bare arrays are wrapped by fixJson
 * before JsonHelper parses them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using Altelio;


//Authentication posted data, values are parsed in webrequest
[Serializable]
public class LogonCredentials
{
    /// <summary>
    /// JsonUtility.ToJson in AsyncAuth serializes these two fields, so their names become the keys
    /// of the login body.
    /// </summary>
    public string username;
    public string password;
}

//Reply has token and timespan after response is parsed
[Serializable]
public class AuthenticationReply
{
    public string token;
    public string type;
    public DateTime expiresIn;
}

/// <summary>
/// Shape of the error body that AsyncAuth parses. Only message is read, and it is compared with
/// WRONGPASS and WRONGMAIL.
/// </summary>
public class ErrorResponse
{
    public string type;
    public string message;
    public string httpStatus;
    public DateTime timestamp;
}


//Class for get user by Id
//Getter class for both setting up id for the following services calls
//And any other use for user info that can be needed later
[Serializable]
public class FullUserInfo
{
    public int id;
    public string first_name;
    public string middle_name;
    public string last_name;
    public string username;
    public string password;
    public object birthday;
    public object birthplace;
    public string gender;
    public string email;
    public object phone;
    public object profile_pic;
    public object profile_url;
    public object website_url;
    public bool status;
    public bool verify_email;
    public DateTime created_at;
    public object updated_at;
    public object remember_token;
    public object verify_token;
    public object src_url;
}

/// <summary>
/// Has the same field set as FullUserInfo but is a separate type, nested as
/// UserAttendance.user_attendance.
/// </summary>
[Serializable]
public class AttendanceUser
{
    public int id;
    public string first_name;
    public string middle_name;
    public string last_name;
    public string username;
    public string password;
    public object birthday;
    public object birthplace;
    public string gender;
    public string email;
    public object phone;
    public object profile_pic;
    public object profile_url;
    public object website_url;
    public bool status;
    public bool verify_email;
    public DateTime created_at;
    public object updated_at;
    public object remember_token;
    public object verify_token;
    public object src_url;
}

/// <summary>
/// One element of LearningSessionsByClass.user_attendances.
/// </summary>
[Serializable]
public class UserAttendance
{
    public int id;
    public DateTime created_at;
    public AttendanceUser user_attendance;
}

/// <summary>
/// Nested as GameCompany.company_address.
/// </summary>
[Serializable]
public class CompanyAddress
{
    public int id;
    public string address_street;
    public int address_zip;
    public string address_state;
    public string address_city;
    public int address_country_id;
}

[Serializable]
public class GameCompany
{
    public int id;
    public string name;
    public string description;
    public int established_date;
    public string email;
    public object phone;
    public object profile_url;
    public object website_url;
    public bool verified;
    public string profile_pic;
    public CompanyAddress company_address;
}

/// <summary>
/// Differs from the other user shapes only in typing updated_at as DateTime instead of object.
/// </summary>
[Serializable]
public class ReviewUser
{
    public int id;
    public string first_name;
    public string middle_name;
    public string last_name;
    public string username;
    public string password;
    public object birthday;
    public object birthplace;
    public string gender;
    public string email;
    public object phone;
    public object profile_pic;
    public object profile_url;
    public object website_url;
    public bool status;
    public bool verify_email;
    public DateTime created_at;
    public DateTime updated_at;
    public object remember_token;
    public object verify_token;
    public object src_url;
}

[Serializable]
public class Review
{
    public int id;
    public int rating;
    public string comment;
    public DateTime created_at;
    public DateTime updated_at;
    public ReviewUser review_user;
}

[Serializable]
public class MaturityLevel
{
    public int id;
    public string name;
    public string description;
    public string profile_pic;

}

/// <summary>
/// The game a learning session belongs to. Its id is what sessions are filtered by when only one
/// game's sessions are wanted.
/// </summary>
[Serializable]
public class SessionGame
{
    public int id;
    public string name;
    public string description;
    public string profile_pic;
    public object url;
    public object game_token;
    public bool verified;
    public object link;
    public double rating_cache;
    public int rating_count;
    public DateTime created_at;
    public object updated_at;
    public double rating;
    public GameCompany game_company;
    public List<Review> reviews;
    public List<MaturityLevel> maturityLevels;
}

[Serializable]
public class SessionClass
{
    public int id;
    public string name;
    public string description;
}

[Serializable]
public class VideoUser
{
    public int id;
    public string first_name;
    public string middle_name;
    public string last_name;
    public string username;
    public string password;
    public object birthday;
    public object birthplace;
    public string gender;
    public string email;
    public object phone;
    public object profile_pic;
    public object profile_url;
    public object website_url;
    public bool status;
    public bool verify_email;
    public DateTime created_at;
    public object updated_at;
    public object remember_token;
    public object verify_token;
    public object src_url;
}

[Serializable]
public class SessionVideo
{
    public int id;
    public string type;
    public string video_url;
    public DateTime created_at;
    public DateTime updated_at;
    public VideoUser video_user;
}

/// <summary>
/// Element type of the array returned by GetLearningSessionsByClass. Each one nests the session's
/// game, class, videos, messages and attendances.
/// </summary>
[Serializable]
public class LearningSessionsByClass
{
    public int id;
    public DateTime created_at;
    public DateTime updated_at;
    public bool status;
    public SessionGame session_game;
    public SessionClass session_class;
    public List<SessionVideo> session_videos;
    public List<object> session_messages;
    public List<UserAttendance> user_attendances;
}

[Serializable]
public class UserClass

{
    public int id;
    public string name;
    public string description;
}

[Serializable]
public class UserClasses
{
    public int id;
    public int position;
    public UserClass user_class;
}


//Handling of IO operations for the data 
//country and some other fields and classes are not parsed
//because not every one is available all the time
//and of course they are not needed at the moment
public class AltelioHandler
{
    //Urls for api 
    private string basicUrl = "https://api.learning-platform.example/api/";
    /// <summary>
    /// Built once in the constructor. Every endpoint except the two game hub calls appends its path
    /// to it.
    /// </summary>
    private string url;
    private string version = "v1/";

    //User sessionPreface
    string token;
    /// <summary>
    /// Together with token, this is set by AsyncAuth or by SetToken and SetType. AltelioWebRequest
    /// joins the two as "type token" in the Authorization header, so both must be set before any
    /// authenticated GET.
    /// </summary>
    string type;

    /// <summary>
    /// These must equal the server's message text exactly, because the switch in AsyncAuth and the
    /// login screen compare them by string equality.
    /// </summary>
    public const string WRONGMAIL = "Non existing Email Given";
    public const string WRONGPASS = "Invalid Password Given";


    /// <summary>
    /// Lets the authenticated calls run without AsyncAuth, provided a token and type are set from
    /// outside.
    /// </summary>
    public void SetToken(string token) => this.token = token;
    public void SetType(string type) => this.type = type;

    public AltelioHandler()
    {
        // Example: a basicUrl ending in api/ plus v1/ gives a base ending in api/v1/, so the login
        // path ends in api/v1/authentication/login.
        url = basicUrl + version;
    }

    /// <summary>
    /// Posts the credentials as JSON and stores the returned token and type on this instance. Later
    /// requests therefore have to go through the same AltelioHandler.
    /// </summary>
    public async Task<AuthenticationReply> AsyncAuth(LogonCredentials user)
    {

        string siteUrl = url + "authentication/login";
        // Produces a body with a username and a password key, sent through the constructor that
        // adds no Authorization header.
        string userToJson = JsonUtility.ToJson(user);

        //Get webRequestObject
        using AltelioWebRequest www = new AltelioWebRequest(siteUrl, UnityWebRequest.kHttpVerbPOST, userToJson);

        //Await the response
        await www.SendWebRequest().ConfigureAwait(new Progress<float>());

        //On error parse the error message returned
        if (!String.IsNullOrEmpty(www.error))
        {
            
            // The null-conditional below keeps a null parse result from throwing here. A null
            // message falls through to the default case.
            ErrorResponse eresponse = JsonUtility.FromJson<ErrorResponse>(www.downloadHandler.text);
            // The cases only log. The exception that follows is thrown whatever the message is.
            switch(eresponse?.message)
            {
                case WRONGPASS:
                    Debug.Log(WRONGPASS);
                    break;
                case WRONGMAIL:
                    Debug.Log(WRONGMAIL);
                    break;
                default:
                    break;
            }
            // Thrown on every error, including the two known messages, which it carries so that the
            // login screen can show them.
            throw new Exception(eresponse?.message);
        }

        // Success path. The reply's token and type replace any earlier ones on this instance, so
        // later calls use the newest login.
        AuthenticationReply reply = JsonUtility.FromJson<AuthenticationReply>(www.downloadHandler.text);
        token = reply.token;
        type = reply.type;
        return reply;
    }

    /// <summary>
    /// Needs the token and type from AsyncAuth. In the login sequence, the id in the result is what
    /// GetFullUserInfo is then called with.
    /// </summary>
    public async Task<PostLoginData> GetPostLoginData()
    {
        string siteUrl = url + "authentication/user";
        using AltelioWebRequest www = new AltelioWebRequest(siteUrl, UnityWebRequest.kHttpVerbGET, type, token);
        await www.SendWebRequest().ConfigureAwait(new Progress<float>());
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            throw new Exception();
        }
        return JsonUtility.FromJson<PostLoginData>(www.downloadHandler.text);
    }

    public async Task<FullUserInfo> GetFullUserInfo(int id)
    {
        // Example: id 42 gives users/42 under the versioned base.
        string siteUrl = url + "users/" + id.ToString();
        using AltelioWebRequest www = new AltelioWebRequest(siteUrl, UnityWebRequest.kHttpVerbGET, type, token);
        await www.SendWebRequest().ConfigureAwait(new Progress<float>());
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            throw new Exception();
        }
        return JsonUtility.FromJson<FullUserInfo>(www.downloadHandler.text);
    }

    public async Task<UserClasses[]> GetUserClasses(int id)
    {
        // Example: id 42 gives users/42/classes.
        string siteUrl = url + "users/" + id.ToString() + "/classes";
        using AltelioWebRequest www = new AltelioWebRequest(siteUrl, UnityWebRequest.kHttpVerbGET, type, token);
        await www.SendWebRequest().ConfigureAwait(new Progress<float>());
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            throw new Exception();
        }


        // The endpoint returns a bare JSON array, which JsonUtility cannot read at top level.
        // fixJson therefore wraps it under an Items key before JsonHelper.FromJson reads it.
        return JsonHelper.FromJson<UserClasses>(fixJson(www.downloadHandler.text));


    }

    string fixJson(string value)
    {
        // Example: [{...},{...}] becomes {"Items":[{...},{...}]}. The text is not checked, so a
        // non-array reply yields invalid JSON.
        value = "{\"Items\":" + value + "}";
        return value;
    }

    public async Task<LearningSessionsByClass[]> GetLearningSessionsByClass(int id)
    {
        // Example: id 7 gives learning_session/class/7. The reply is a bare array and goes through
        // fixJson like the classes call.
        string siteUrl = url + "learning_session/class/" + id.ToString();
        using AltelioWebRequest www = new AltelioWebRequest(siteUrl, UnityWebRequest.kHttpVerbGET, type, token);
        await www.SendWebRequest().ConfigureAwait(new Progress<float>());
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            throw new Exception();
        }

        return JsonHelper.FromJson<LearningSessionsByClass>(fixJson(www.downloadHandler.text));
    }

    /// <summary>
    /// Uses its own host instead of url and sends no Authorization header. The token parameter
    /// hides the field and only forms the last path segment. The body is parsed with Newtonsoft
    /// rather than JsonUtility.
    /// </summary>
    public async Task<PrivaNex.GameHubContent> GetGameHubData(string token)
    {
        string siteUrl = "https://gamehub.learning-platform.example/gamehubapi/v1/session/" + token;
        using AltelioWebRequest www = new AltelioWebRequest(siteUrl, UnityWebRequest.kHttpVerbGET);
        await www.SendWebRequest().ConfigureAwait(new Progress<float>());
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            throw new Exception();
        }
        Debug.Log(www.downloadHandler.text);
        return JsonConvert.DeserializeObject<PrivaNex.GameHubContent>(www.downloadHandler.text);

    }

    /// <summary>
    /// Requests the media endpoint with ticket as the token query value, with no Authorization
    /// header. It returns nothing and throws on error.
    /// </summary>
    public async Task GetZipFile(int ticket)
    {
        // This local hides the field of the same name, so the versioned API base is not used here.
        string basicUrl = "https://gamehub.learning-platform.example/gamehubapi/v1/";
        string mediaPath = "media?token=";
        string siteUrl = basicUrl + mediaPath + ticket;


        using AltelioWebRequest www = new AltelioWebRequest(siteUrl, UnityWebRequest.kHttpVerbGET);
        await www.SendWebRequest().ConfigureAwait(new Progress<float>());
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            throw new Exception();
        }

    }
}
