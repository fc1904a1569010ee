/*
 * Keeps the player's score and reward count and shows them in UI texts that Start finds by name;
 * Start has to run before AddScore or AddStafili.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardSystem : MonoBehaviour
{

    private Image stafili;
    private Text scoreTable;
    private Text stafText;
    private int score;
    private int numRew;

    // Use this for initialization
    void Start()
    {
        stafili = GameObject.Find("Reward").GetComponent<Image>();
        scoreTable = GameObject.Find("ScoreVal").GetComponent<Text>();
        stafText = GameObject.Find("RewardText").GetComponent<Text>();
        numRew = 0;
        score = 0;
        scoreTable.text = "" + score;
        stafText.text = "x " + numRew;
    }

    /* Score Methods */
    public void AddScore() {
        score++;
        scoreTable.text = "" + score;
    }

    public void AddStafili() {
        stafili.enabled = true;
        // The pre-increment shows the new count, so the first reward reads x 1, and the reward
        // image stays shown from then on.
        stafText.text = "x " + ++numRew;
    }

    /// <summary>
    /// Setting Score does not refresh scoreTable; the new value appears at the next AddScore.
    /// </summary>
    public int Score {
        get { return score; }
        set { score = value; }
    }
}
