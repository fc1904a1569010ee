/*
 * Tutorial step that finishes once every listed key is pressed: each frame removes at most one key
 * pressed then, and an empty list calls Finished two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyTutorial : Tutorial
{
    public List<string> Keys = new List<string>();

    /// <summary>
    /// Static, so all instances share it; it keeps Invoke from being queued again each frame during
    /// the delay.
    /// </summary>
    private static bool flag;
    public override void CheckIfHappening()
    {
        for(int i = 0; i < Keys.Count; i++)
        {
            if(Input.GetKeyDown(Keys[i]))
            {
                Keys.RemoveAt(i);
                break;
            }
        }

        if(Keys.Count == 0 && !flag)
        {
            flag = true;
            Invoke("Finished", 2f);
        }
    }

    private void Finished()
    {
        TutorialManager.Instance.CompletedTutorial();
        flag = false;
    }
}
