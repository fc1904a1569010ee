using System.IO;
using UnityEngine;

public class El : Language { }

public class En : Language { }

/// <summary>
/// Loads the Greek and English texts from the language file in Awake, so the localization scripts
/// find them in their Start.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    private const string LANGUAGE_FILE = "language.json";

    public El El;
    public En En;

    private void Awake()
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, LANGUAGE_FILE);
        GameDictionary dictionary = JsonUtility.FromJson<GameDictionary>(File.ReadAllText(filePath));
        El = dictionary.el;
        En = dictionary.en;
    }
}
