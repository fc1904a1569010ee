using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Login screen handler. Both a real login and guest entry store a User, send the log-on statement
/// and load MainGame.
/// </summary>
public class ButtonHandler : MonoBehaviour
{
    private User user;
    private Data data;
    private Text failText;
    public InputField mailField, passField, ticketField;
    public int failState;
    private Scene1Localization loc;
    private AltelioHandler altelio;
    private AuthenticationReply authReply;
    private Altelio.PostLoginData postLoginData;
    private FullUserInfo fullUserInfo;
    private LearningSessionsByClass[] sessionsArray;
    private List<LearningSessionsByClass> learningSessions;
    private PrivaNex.GameHubContent[] content;
    private UserClasses[] userClasses;

    private void Start()
    {
        data = GameObject.Find("Data").GetComponent<Data>();
        loc = GameObject.Find("LanguageManager").GetComponent<Scene1Localization>();
        failText = GameObject.Find("failureText").GetComponent<Text>();
        failText.text = "";
        failState = 0;
    }

    private void Update()
    {
        // "enter" is the keypad key and "return" the main one, so either submits the form.
        if (Input.GetKeyDown("enter") || Input.GetKeyDown("return"))
        {
            Authenticate();
        }

        // Ctrl+F6 is a keyboard shortcut for guest entry.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.F6))
        {
            Guest();
        }
    }

    /// <summary>
    /// Get the ticket field on the login scene.
    /// </summary>
    private void getGameHubTicketIfGiven()
    {
        // An empty ticket field leaves any earlier GameHub_ticket in Data unchanged.
        if (!string.IsNullOrEmpty(ticketField.text)) 
        {
            data.GameHub_ticket = ticketField.text;
            GetGameHubContentAsync(data.GameHub_ticket);
        }
    }

    /// <summary>
    /// Keeps the session's content for the ticket in Data and turns its texts into the Infos that
    /// the info panel shows. A failed request is logged by AltelioHandler.
    /// </summary>
    private async void GetGameHubContentAsync(string ticket)
    {
        content = new PrivaNex.GameHubContent[] { await new AltelioHandler().GetGameHubData(ticket) };
        data.SessionContent = content;
        data.Infos = content.SelectMany(c => c.Settings).SelectMany(s => s.Texts).Select(transformTextToInfo).ToArray();
    }

    /// <summary>
    /// Authentication method.
    /// </summary>
    public void Authenticate()
    {
        // Get the ticket from GameHub
        getGameHubTicketIfGiven();

        // Make an instance of AltelioHandler
        altelio = new AltelioHandler();

        // Make an instance of LogonCredentials
        LogonCredentials user = new LogonCredentials();
        // The mail field is sent as the username. The call below is not awaited, so Authenticate
        // returns at once and the scene change happens later.
        user.username = mailField.text;
        user.password = passField.text;

        // Call the async method that gets all the data it needs to initiate a gameSession.
        GetDataFromAltelioAsync(user);
        
    }

    /// <summary>
    /// Numeric fields go through Convert.ToInt32, which throws if a value cannot be converted to an
    /// int.
    /// </summary>
    private Info transformTextToInfo(PrivaNex.Text original)
    {
        Info transformed = new Info()
        {
            interestPoint = Convert.ToInt32(original.InterestPoint),
            infoTTitle = original.InfoTTitle,
            infoTText = original.InfoTText,
            infoTSchType = Convert.ToInt32(original.InfoTSchType),
            infoTLang = Convert.ToInt32(original.InfoTLang)
        };

        return transformed;
    }


    /// <summary>
    /// async void, so the caller cannot await this. A failed login is shown in the failure text;
    /// exceptions from the later awaits are not caught here. The order is fixed: the post-login
    /// data supplies the id used to fetch the full user info.
    /// </summary>
    public async void GetDataFromAltelioAsync(LogonCredentials user)
    {
        // 1. Call Altelio to Authenticate user.
        try
        {
            authReply = await altelio.AsyncAuth(user);
        }
        catch (Exception e)
        {
            // 1 unknown mail, 2 wrong password, 4 any other failure, such as no answer.
            failState = e.Message == AltelioHandler.WRONGMAIL ? 1 : e.Message == AltelioHandler.WRONGPASS ? 2 : 4;
            loc.TranslateErrors();
            return;
        }

        // Save the token retrieved from the authentication (that's the most important).
        data.Token = authReply.token;

        // Call Altelio to get the "notebook entries" of the user.
        postLoginData = await altelio.GetPostLoginData();

        // Call Altelio to get the full information of the user.
        fullUserInfo = await altelio.GetFullUserInfo(postLoginData.id);

        // Make an instance of User to represent whoever logged in to the game.
        data.setUser(transformFullUsertoUser(fullUserInfo));
        // A second User is built from the same info, so Data and the statement hold separate
        // objects with equal values.
        StateLogOn(transformFullUsertoUser(fullUserInfo));
        // The scene loads only after the log-on statement is created. Data survives the load
        // through DontDestroyOnLoad.
        SceneManager.LoadScene("MainGame");
    }

    /// <summary>
    /// Populate with the data received from the authentication.
    /// </summary>
    /// <param name="fullUser"></param>
    /// <returns></returns>
    public User transformFullUsertoUser(FullUserInfo fullUser)
    {
        // language is always "el" here, and message "authenticated" matches the success check in
        // ContactServer.
        return new User()
        {
            user_id = fullUser.id,
            message = "authenticated",
            first_name = fullUser.first_name,
            last_name = fullUser.last_name,
            email = fullUser.email,
            username = fullUser.username,
            gender = fullUser.gender,
            language = "el"
        };
    }

    /// <summary>
    /// Method that is supposed to receive the response from the server and create the user object for the user variable above. Not used.
    /// </summary>
    /// <returns></returns>
    IEnumerator ContactServer()
    {
        string email = mailField.text;
        string password = passField.text;
        string URL = "https://game-api.example/api/authenticate";
        WWWForm form = new WWWForm();
        form.AddField("email", email);
        form.AddField("password", password);
        form.AddField("game_token", data.getGameToken());
        UnityWebRequest www = UnityWebRequest.Post(URL, form);

        yield return www.SendWebRequest();

        // isNetworkError covers only transport failures. HTTP error responses fall through to the
        // parsing branch.
        if (www.isNetworkError)
        {
            failState = 4;
        }
        else
        {
            user = JsonUtility.FromJson<User>(www.downloadHandler.text);
            if (user.message.Equals("authenticated"))
            {
                data.setUser(user);
                SceneManager.LoadScene("MainGame");
            }
            else
            {
                // failState codes: 1 invalid user, 2 invalid password, 3 insufficient credentials,
                // 4 network error or any other message.
                if (user.message.Equals("invalid user"))
                {
                    failState = 1;
                }
                else if (user.message.Equals("invalid password"))
                {
                    failState = 2;
                }
                else if (user.message.Equals("insufficient credentials"))
                {
                    failState = 3;
                }
                else failState = 4;

            }
            loc.TranslateErrors();
        }
    }

    /// <summary>
    /// Guest method.
    /// </summary>
    public void Guest()
    {
        // Get the ticket from GameHub
        getGameHubTicketIfGiven();
        // The guest has user_id 0. Fields not set in MakeAnonymousUser keep their defaults.
        data.setUser(MakeAnonymousUser());
        // The log-on statement uses the same User object that Data now holds.
        StateLogOn(data.getUser());
        SceneManager.LoadScene("MainGame");
    }

    /// <summary>
    /// Return a new User object, mainly filled with default values.
    /// </summary>
    /// <returns></returns>
    private User MakeAnonymousUser()
    {
        return new User()
        {
            user_id = 0,
            first_name = "Anonymous",
            last_name = "Guest",
            email = "anonymous@guest.example"
        };
    }

    /// <summary>
    /// Method to log on.
    /// </summary>
    /// <param name="usr"></param>
    private void StateLogOn(User usr)
    {
        // Statement 0 of the loaded list is the log-on template, so Data.Start must have run
        // before this.
        JsonValue statement = data.getSpecificStatement(0);
        SimpleStatement logOnStatement = new SimpleStatement(usr, statement);
        logOnStatement.CreateStatement();
    }
    
    public void Register()
    {        
        Application.OpenURL("https://portal.example/register");
    }

    /// <summary>
    /// Method to exit the application.
    /// </summary>
    public void CloseGame()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
