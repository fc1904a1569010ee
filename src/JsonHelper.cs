using System;
using UnityEngine;

/// <summary>
/// JsonUtility cannot read a bare array, so arrays come wrapped as {"Items": [...]}, the form
/// AltelioHandler.fixJson writes.
/// </summary>
public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
