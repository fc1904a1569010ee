// Stand-in for Unity's UnityEngine.JsonUtility, built on Newtonsoft.Json.
using System;
using Newtonsoft.Json;

namespace UnityEngine;

public static class JsonUtility
{
    /// <summary>
    /// Unlike JsonUtility, public properties are read and written too.
    /// </summary>
    public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type);
    public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
}
