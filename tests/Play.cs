using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start's commands against the stand-in server, which listens on the
/// port that LRSSettings.json names; the engine's web setting points the game at it.
/// </summary>
public static class Play
{
    public const string LEARNER = "nikos.papadopoulos@school.example";
    public const string PASSWORD = "Theatro#17";
    public const string LEARNER_F = "eleni.georgiou@school.example";
    public const string PASSWORD_F = "Orchestra#42";
    public const string TICKET = "3f2504e0-4f89-41d3-9a0c-0305e82c3301";
    const string BASE = "http://127.0.0.1:8765";

    public static readonly List<string> Logs = new List<string>();
    static readonly Shell shell = new Shell();

    static Play()
    {
        StandInServer.Start(8765);
        Environment.SetEnvironmentVariable("GAME_WEB_BASE", BASE);
        Application.logMessageReceived += (message, stack, type) => Logs.Add(message);
    }

    /// <summary>
    /// A new game on the Login scene, with the logs cleared.
    /// </summary>
    public static void Start()
    {
        Shell.StartGame();
        Logs.Clear();
    }

    public static string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(shell.Run));
    }

    public static void Guest(string ticket = null)
    {
        Start();
        if (ticket != null)
        {
            Run("type TicketField " + ticket);
        }
        Run("key LeftControl+F6", "wait");
    }

    public static void Login(string mail = LEARNER, string password = PASSWORD)
    {
        Start();
        Run("type MailField " + mail, "type PassField " + password, "click LoginButton", "wait");
    }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Get<UnityEngine.UI.Text>(name).text;
    }

    /// <summary>
    /// Runs frames until the task that the game's code started is done.
    /// </summary>
    public static T Await<T>(Task<T> task)
    {
        for (int i = 0; i < 3000 && !task.IsCompleted; i++)
        {
            EngineHost.Frame();
            Thread.Sleep(1);
        }
        return task.GetAwaiter().GetResult();
    }

    public static void Await(Task task)
    {
        Await(task.ContinueWith(t => { t.GetAwaiter().GetResult(); return 0; }, TaskContinuationOptions.ExecuteSynchronously));
    }

    /// <summary>
    /// The statements the LRS has stored, newest first.
    /// </summary>
    public static JsonArray Statements()
    {
        using HttpClient client = new HttpClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("game:lrs-secret")));
        client.DefaultRequestHeaders.Add("X-Experience-API-Version", "1.0.3");
        return JsonNode.Parse(client.GetStringAsync(BASE + "/xapi/statements").Result)["statements"].AsArray();
    }

    public static string Verb(JsonNode statement)
    {
        return (string)statement["verb"]["id"];
    }
}
