using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

/// <summary>
/// Carries login state, the statement templates and session content across scene loads.
/// </summary>
public class Data : MonoBehaviour
{
    private string game_token;
    private string gameHub_ticket; // for GameHub game branch
    private User user;
    private RootObject preferences;
    private SettingsController controller;
    private IList<JsonValue> statements; // hold the preferences of the game
    private string token;

    // Content retrieval variables from Thimel
    private PrivaNex.GameHubContent[] sessionContent;
    private Info[] infos;
    #region getters-setters

    /// <summary>
    /// The token retrieved from the node-js API
    /// </summary>
    public string Token
    {
        // Set from the authentication reply during login.
        get
        {
            return token;
        }
        set
        {
            token = value;
        }
    }

    /// <summary>
    /// Stays null unless the login screen's ticket field had text.
    /// </summary>
    public string GameHub_ticket { get => gameHub_ticket; set => gameHub_ticket = value; }
    public PrivaNex.GameHubContent[] SessionContent { get => sessionContent; set => sessionContent = value; }
    public Info[] Infos { get => infos; set => infos = value; }

    #endregion

    /// <summary>
    /// Call the Awake function for intializations
    /// </summary>
    private void Awake()
    {        
        // Keeping this object alive lets the same user and token reach MainGame.
        DontDestroyOnLoad(gameObject);

        // game token sent along with server requests
        game_token = "YOUR_GAME_TOKEN";
    }

    /// <summary>
    /// Call the Start function for intializations
    /// </summary>
    private void Start()
    {
        // Obtain Path
        string mDataPath = Path.Combine(Application.streamingAssetsPath, "StatementsFile.json");

        // Statement Parsing of List from an array object
        statements = JsonParser.ParseJson<JsonValue>(mDataPath);     
    }

    /// <summary>
    /// Return a statement that communicates with the LRS
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public JsonValue getSpecificStatement(int value)
    {
        // statements is filled in Start, so calling this earlier throws a NullReferenceException.
        // An index past the end throws ArgumentOutOfRangeException.
        return statements[value];
    }

    #region user initilalizations & tracking

    /// <summary>
    /// Receive the user's preferences
    /// </summary>
    public void getGamePreferences()
    {
        // Controller manifest
        controller = GameObject.FindWithTag("MVC").GetComponent<SettingsController>();
        // The saved preferences arrive later and rebuild the model
        StartCoroutine(requestData());
        // Create the settings model
        controller.CreateModel();
        // Reset all preferences after being passed to the model
        preferences = null;
    }

    /// <summary>
    /// Method to retrieve the user's game preferences from the server
    /// </summary>
    /// <returns></returns>
    private IEnumerator requestData()
    {
        // Get the user's id
        string user_id = user.user_id.ToString();
        // Prepare the URI
        string URL = "https://game-api.example/api/game_preference";
        // Send encoded data
        WWWForm form = new WWWForm();
        // user must be set before this runs, or user.user_id throws.
        form.AddField("user_id", user_id);
        form.AddField("game_token", game_token);
        using UnityWebRequest www = UnityWebRequest.Post(URL, form);
        
        yield return www.SendWebRequest();

        // Transport failures and HTTP error statuses land here; only a good answer is parsed below.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            // null tells getPreferences callers that no preferences are available.
            preferences = null;
        }
        else
        {
            // Show results as text
            preferences = JsonUtility.FromJson<RootObject>(www.downloadHandler.text);
            // Pass the preferences to the controller
            controller.Preferences = preferences;
            // controller is assigned only in getGamePreferences, so that must run first.
            // Preferences is set before CreateModel so the model is built from server values.
            controller.CreateModel();
        }
    }
    #endregion

    #region getters-setters

    /// <summary>
    /// return the game's token
    /// </summary>
    /// <returns></returns>
    public string getGameToken()
    {
        return game_token; 
    }

    /// <summary>
    /// Return the user
    /// </summary>
    /// <returns></returns>
    public User getUser()
    {
        return user;
    }

    /// <summary>
    /// Set the user
    /// </summary>
    /// <param name="user"></param>
    public void setUser(User user)
    {
        this.user = user;
    }

    /// <summary>
    /// Return the preferences
    /// </summary>
    /// <returns></returns>
    public RootObject getPreferences()
    {
        // Returns null after a failed request or after getGamePreferences has run.
        return preferences;
    }

    /// <summary>
    /// Set the preferences
    /// </summary>
    /// <param name="root"></param>
    public void setPreferences(RootObject root)
    {
        preferences = root;
    }
    #endregion
}
