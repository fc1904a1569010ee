using System;
using System.IO;
using TinCan;
using TinCan.LRSResponses;
using UnityEngine;

/// <summary>
/// Sends statements to the LRS named in LRSSettings.json in StreamingAssets.
/// </summary>
public class ConnectionToLRS
{
    private const string SETTINGS_FILE = "LRSSettings.json";
    private RemoteLRS lrs;

    public ConnectionToLRS()
    {
        string text = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, SETTINGS_FILE));
        LRSSettings settings = JsonUtility.FromJson<LRSSettings>(text);
        lrs = new RemoteLRS(settings.endpoint, settings.user, settings.password);
    }

    /// <summary>
    /// A failed send is logged and the game goes on.
    /// </summary>
    public void sendStatement(Statement statement)
    {
        StatementLRSResponse response = lrs.SaveStatement(statement);
        if (!response.success)
        {
            Debug.Log("Statement not sent: " + response.errMsg);
        }
    }

    [Serializable]
    private class LRSSettings
    {
        public string endpoint;
        public string user;
        public string password;
    }
}
