/*
 * Base tutorial step that adds itself to TutorialManager's list on Awake; subclasses override
 * CheckIfHappening.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public int Order;
    [TextArea(3, 10)]
    public string Explanation;

    private void Awake()
    {
        TutorialManager.Instance.Tutorials.Add(this);
    }

    public virtual void CheckIfHappening() { }
}
