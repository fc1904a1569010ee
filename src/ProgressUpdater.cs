using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reports the progress of awaited web requests each frame and drops those that are done. Made on
/// first use and kept across scenes.
/// </summary>
public class ProgressUpdater : MonoBehaviour
{
    private static ProgressUpdater instance;
    private List<WebRequestProgressNotifier> items = new List<WebRequestProgressNotifier>();

    public static ProgressUpdater Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("ProgressUpdater").AddComponent<ProgressUpdater>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void AddItem(WebRequestProgressNotifier item)
    {
        items.Add(item);
    }

    void Update()
    {
        // NotifyProgress returns true once its request is done.
        items.RemoveAll(item => item.NotifyProgress());
    }
}
