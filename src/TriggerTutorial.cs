/*
 * Tutorial step that completes when HitTransform enters this trigger, counted only after
 * CheckIfHappening marks it current, and once per marking.
 */
using UnityEngine;

public class TriggerTutorial : Tutorial
{
    private bool isCurrentTutorial;
    public Transform HitTransform;
    public override void CheckIfHappening()
    {
        isCurrentTutorial = true;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!isCurrentTutorial) return;

        if(other.transform == HitTransform)
        {
            TutorialManager.Instance.CompletedTutorial();
            isCurrentTutorial = false;
        }
    }
}
