using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the tutorials one at a time, lowest Order first, showing the current one's Explanation.
/// Each tutorial registers itself in its Awake.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public List<Tutorial> Tutorials = new List<Tutorial>();
    public Text expText;
    private Tutorial currentTutorial;

    private static TutorialManager instance;
    public static TutorialManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TutorialManager>();
            }
            return instance;
        }
    }

    void Start()
    {
        SetNextTutorial(0);
    }

    void Update()
    {
        if (currentTutorial)
        {
            currentTutorial.CheckIfHappening();
        }
    }

    public void CompletedTutorial()
    {
        SetNextTutorial(currentTutorial.Order + 1);
    }

    /// <summary>
    /// Picks the tutorial with the lowest Order from order up; after the last the text is cleared.
    /// </summary>
    private void SetNextTutorial(int order)
    {
        currentTutorial = null;
        foreach (Tutorial tutorial in Tutorials)
        {
            if (tutorial.Order >= order && (currentTutorial == null || tutorial.Order < currentTutorial.Order))
            {
                currentTutorial = tutorial;
            }
        }

        expText.text = currentTutorial ? currentTutorial.Explanation : "";
    }
}
