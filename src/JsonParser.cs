using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class JsonParser
{
    /// <summary>
    /// Reads the file's "statements" array into JsonValue objects. A missing file, bad JSON or no
    /// "statements" key is logged and caught. Whatever was read before the failure is returned,
    /// possibly an empty list, never null.
    /// </summary>
    public static IList<JsonValue> ParseJson<T>(string filePath)
    {
        //Lista me ola ta statements gia tin epekassiergasia
        IList<JsonValue> listOfStatements = new List<JsonValue>();

        try
        {
            //Pernei to line sto opoio exei to statements pano apo to book kai kanei return mia lista
            IList<JToken> results = JObject.Parse(File.ReadAllText(filePath))["statements"].Children().ToList();

            //Pernei k emfanizei tin ka8e grammh pou vriskete mesa sto statement kai vazei se mia lista me Json tokens
            for (int i = 0; i < results.Count; i++)
            {
                JsonValue statement = results[i].ToObject<JsonValue>();
                listOfStatements.Add(statement);
            }
        }
        catch (System.Exception e)
        {

            Debug.Log("File not loaded!!!");
            Debug.Log(e.Message);
        }

        return listOfStatements;
    }
}
