using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//Param Iolaou Plugin
using Altelio;

//Aplo oste to json apo to file na pernei tin morfi tou ilektroniko tsanta
using PrivaNex;
using Newtonsoft.Json;

//Apothikefonte edw ta available data gia to xrhsth kai ta pernei pshfio,
//meta apo aithmata pou kanei to login sto altelio, i trigger metakinhsh 
//apo thimeli sto ekkyklima kai gia sundesh me to gamehub
public class InitializationHandler : MonoBehaviour
{




    //o ypeythinos gia set akai get 
    Data data;

    //Instance to iolaib pou kanei syndesei me to Altelio
    AltelioHandler altelio;

    //Game Id for Theatro (to vlepw sthn domh me) epitrepei na fortonontai 
    //mono ta dika tou Paixnidia
    private const int GAMEID = 3;

    //Altelio Stufs
    private AuthenticationReply authReply;
    private PostLoginData postLoginData;
    private FullUserInfo fullUserInfo;
    private LearningSessionsByClass[] sessionsArray;
    private List<LearningSessionsByClass> learningSessions;

    //Gia xrhsh tou book json apo to gamehub
    private PrivaNex.GameHubContent[] content;

    //Gia na vrethei auto to class sto opoio anoikei to paixnidi
    private UserClasses[] userClasses;

    void Start()
    {
        data = GameObject.Find("Data").GetComponent<Data>();
        altelio = new AltelioHandler();
    }


    //Gia Authentication kai koinopoihsh me altelio
    public async void GetDataFromAltelioAsync(LogonCredentials user, string token)
    {
        // Order matters. AsyncAuth stores the token and type that the next two requests send, and
        // GetFullUserInfo needs the id from postLoginData. If any request throws, the later fields
        // stay unset.
        authReply = await altelio.AsyncAuth(user);
        postLoginData = await altelio.GetPostLoginData();
        fullUserInfo = await altelio.GetFullUserInfo(postLoginData.id);
    }


    //Ftiaxnei tin lista me ola ta session pou exei ws current user sto paixnidi me to GameId pou einai 
    //stathero kai taksinomeite me vasi to pote egine to learning session
    List<LearningSessionsByClass> GetOrderedGameSessions(List<LearningSessionsByClass> sessions)
    {
        List<LearningSessionsByClass> gameSessions = new List<LearningSessionsByClass>();
        foreach (LearningSessionsByClass i in sessions)
        {
            // Only sessions whose session_game.id equals GAMEID (3) are kept. A session with a
            // null session_game throws NullReferenceException here.
            if (i.session_game.id == GAMEID)
            {
                gameSessions.Add(i);

            }
        }
        // Ascending by updated_at, so the most recently updated session is last. No matching
        // sessions gives an empty list.
        gameSessions = gameSessions.OrderBy(o => o.updated_at).ToList();
        return gameSessions;
    }
}
