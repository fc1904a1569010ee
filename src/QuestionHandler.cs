/*
 * Runs a themed multiple-choice quiz panel. Questions are loaded once from a JSON file in
 * StreamingAssets into a static array, and StartQuestionLogic filters them by theme, school type
 * and language into pos, locks the player and opens the canvas. activeQ indexes pos: the
 * navigation methods move it, and UpdateQuestion or NextPending redraw the tabs, question text and
 * answer buttons for it. bClick scores an answer, sends an xAPI statement and schedules DecideNext
 * one second later, which either advances or calls ClosePanel. ClosePanel unlocks the player, sets
 * the theme's mini map state to 2 or 3 and may grant a reward through HandleReward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using Assets.Scripts.xAPI;

public class QuestionHandler : MonoBehaviour
{
    // Για το αντικείμενο PlayerController
    private PlayerController pController;

    /// <summary>
    /// Number of answer buttons that SetButtons works with, so ans needs at least this many
    /// entries.
    /// </summary>
    private int MAXIMUM_OPTIONS = 4;

    //maximum size of options

    //name of questions file
    private string quizDataFileName = "questions.json";

    // an array to store question data
    private static Questions[] questions;

    GameSettings gameSettings;

    //UI Text Component to display Question Title
    public Text QuestionThemeTitle;

    // UI Text component to display current score
    public Text scoreVal;

    // Συμβολο νικητη
    public Image rewardImg;

    //a canvas to display question panel
    public Canvas qCanvas;

    public Canvas helperCanvas;

    // UI Text elements to hold type and options of current question
    public Text qText;
    /// <summary>
    /// Answer buttons indexed 0 to 3; their Image color and enabled flag show whether the active
    /// question is still open.
    /// </summary>
    public Button[] ans;
    public Image checkSign;
    public Image wrongSign;
    /// <summary>
    /// One tab per question in pos; UpdateTabs touches indexes up to 4, so a theme's set of
    /// questions fits in five tabs.
    /// </summary>
    public Button[] tabs;
    public AudioSource rightSound;
    public AudioSource wrongSound;

    private Data data;

    // Score System
    private RewardSystem rewardSystem;

    /* Αντικειμενα για controller και text */
    private SettingsController controller;
    private Themes themeList;
    private Text[] textEle;

    //other private variables
    private int rightAns;// right answer    
    private int score;
    private int[] tries;
    /// <summary>
    /// Index into pos of the question shown. DecideNext can push it to pos.Count, which NextPending
    /// and UpdateQuestion treat as out of range.
    /// </summary>
    private int activeQ;
    /// <summary>
    /// Questions of the current theme. Its entries are the same objects as in the static array, so
    /// the done and tries values set here survive closing and reopening the theme.
    /// </summary>
    private List<Questions> pos;
    private int activeID;
    private GameObject player;
    /// <summary>
    /// Tab tints set in Start: gkri is a grey for untried inactive tabs, while prasino and kokkino
    /// color the active tab once it is done or has been tried.
    /// </summary>
    private Color gkri;
    private Color prasino;
    private Color kokkino;

    // Start is called before the first frame update
    void Start()
    {
        // Αρχικοποιηση δεδομενων αναγνωρισης
        pController = FindObjectOfType<PlayerController>();

        data = GameObject.Find("Data").GetComponent<Data>();

        // Runs before the other lookups so the static questions array is filled before any theme
        // can be opened.
        LoadData();

        player = GameObject.FindGameObjectWithTag("Player");

        gameSettings = GameObject.Find("GameHandler").GetComponent<GameSettings>();

        rewardSystem = GameObject.Find("GameHandler").GetComponent<RewardSystem>();

        gkri = new Color(0.79f, 0.79f, 0.79f, 1);
        prasino = new Color(0.1f, 0.95f, 0.2f, 1);
        kokkino = new Color(0.95f, 0.1f, 0.1f, 1);

        // The panel and both feedback signs start hidden; StartQuestionLogic and bClick show them.
        qCanvas.enabled = false;
        checkSign.enabled = false;
        wrongSign.enabled = false;

        controller = GameObject.FindWithTag("MVC").GetComponent<SettingsController>();

        // Slot 0 is the question text and slots 1 to 4 are the option labels, all found by object
        // name; RefreshFont styles all five.
        textEle = new Text[5];
        textEle[0] = GameObject.Find("Question").GetComponent<Text>();
        textEle[1] = GameObject.Find("Option1").GetComponentInChildren<Text>();
        textEle[2] = GameObject.Find("Option2").GetComponentInChildren<Text>();
        textEle[3] = GameObject.Find("Option3").GetComponentInChildren<Text>();
        textEle[4] = GameObject.Find("Option4").GetComponentInChildren<Text>();


        themeList = GameObject.Find("Interests").GetComponent<Themes>();
    }

    /// <summary>
    /// Reads questions.json from StreamingAssets and parses it with JsonHelper into the static
    /// questions array, which every QuestionHandler shares. tries is then sized to the question
    /// count and zeroed.
    /// </summary>
    private void LoadData()
    {
        // Constructs the full file path
        string filePath = Path.Combine(Application.streamingAssetsPath, quizDataFileName);

        // Security before loading and parsing
        if (File.Exists(filePath))
        {
            // Parse the loaded data with helper class
            questions = JsonHelper.FromJson<Questions>(File.ReadAllText(filePath));
        }
        else
        {
            Debug.LogError("Cannot load game data!");
        }

        tries = new int[questions.Length];

        for (int i = 0; i < questions.Length; i++) {
            tries[i] = 0;
        }
    }

    /* Για το language */
    public void RefreshFont() {
        // Copies the controller's current font size, style and color onto the question and option
        // texts, so a settings change shows the next time a theme opens.
        for (int i = 0; i < textEle.Length; i++) {
            textEle[i].fontSize = controller.getFontSize();
            textEle[i].fontStyle = controller.getFontStyle();
            textEle[i].color = controller.getFontColor();
        }
    }

    /// <summary>
    /// Rebuilds pos from every loaded question that matches the theme and the controller's school
    /// type and language, and returns true when at least one matches. Example: theme 2 with three
    /// matching entries gives pos.Count 3.
    /// </summary>
    public bool RetrieveQuestions(int thematiki) {
        pos = new List<Questions>();
        int school_type = controller.GetSchoolType();
        int language = controller.GetLanguage();

        for (int i = 0; i < questions.Length; i++) {
            if (questions[i].theme == thematiki && questions[i].school_type == school_type && questions[i].language == language) {
                this.pos.Add(questions[i]);
            }
        }

        if (pos.Count > 0) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Entry point for opening a theme, with movement locked first. If no question matches,
    /// movement is unlocked again, the helper canvas is hidden, the theme gets state 3 on the mini
    /// map and in the controller, and false is returned.
    /// </summary>
    public bool StartQuestionLogic(int thematiki) {
        RefreshFont();

        pController.LockMovement();

        // Γεμιζει τα questions που χρειαζονται από το αρχείο
        if (!RetrieveQuestions(thematiki)) {
            this.pController.UnlockMovement();

            controller.UpdateMiniMap();

            helperCanvas.enabled = false;
            controller.UpdateMiniMap(thematiki, 3);
            controller.SetThemeState(thematiki, 3);
            return false;
        }
        else {
            // Otherwise the title is localised and activeQ starts at 0. NextPending shows the
            // first question, or the next one if the first is already done, before the canvas is
            // shown.
            QuestionThemeTitle.text = themeList.GetTheme(thematiki, controller.GetLanguage());

            this.activeQ = 0;
            this.NextPending();

            this.UpdateTabs(activeQ);
            qCanvas.enabled = true;
        }

        return true;
    }

    /// <summary>
    /// Redraws the tab strip. Each tab for pos is shown with anchors 0.30 to 0.85 and colored gkri
    /// when untried, green when done, or red when tried but not done; tabs from pos.Count up to
    /// index 4 are hidden. The tab for act is then raised to anchor 1.00.
    /// </summary>
    private void UpdateTabs(int act) {
        for (int i = 0; i < pos.Count; i++) {
            tabs[i].gameObject.SetActive(true);
            tabs[i].GetComponent<RectTransform>().anchorMax = new Vector2(tabs[i].GetComponent<RectTransform>().anchorMax.x, 0.85f);
            tabs[i].GetComponent<RectTransform>().anchorMin = new Vector2(tabs[i].GetComponent<RectTransform>().anchorMin.x, 0.30f);

            if (!pos[i].done && pos[i].tries == 0) {
                tabs[i].GetComponent<Image>().color = gkri;
                continue;
            }
            else if (pos[i].done) {
                tabs[i].GetComponent<Image>().color = Color.green;
                continue;
            }

            tabs[i].GetComponent<Image>().color = Color.red;
        }

        for (int i = pos.Count; i < 5; i++) {
            tabs[i].gameObject.SetActive(false);
        }

        tabs[act].GetComponent<RectTransform>().anchorMax = new Vector2(tabs[act].GetComponent<RectTransform>().anchorMax.x, 1.00f);

        // tries is tested before done, so a question marked done with zero tries still shows
        // white.
        if (pos[act].tries == 0) {
            tabs[act].GetComponent<Image>().color = Color.white;
        }
        else if (pos[act].done) {
            tabs[act].GetComponent<Image>().color = prasino;
        }
        else {
            tabs[act].GetComponent<Image>().color = kokkino;
        }

    }

    /// <summary>
    /// i is the tab number counted from 1, so tab 1 sets activeQ to 0; UpdateQuestion ignores
    /// values outside pos.
    /// </summary>
    public void GoToQuestion(int i) {
        this.activeQ = i - 1;

        this.UpdateQuestion();
    }

    /// <summary>
    /// Moves to the next question and wraps to 0 after the last one; for example, with three
    /// questions activeQ 2 becomes 0. Source 1 also resets an activeQ that already equals
    /// pos.Count.
    /// </summary>
    public void RaiseActive(int source) {
        if (source == 1 && this.activeQ == pos.Count) {
            this.activeQ = 0;
            this.UpdateQuestion();
        }
        else if (this.activeQ + 1 < pos.Count) {
            this.activeQ++;
            this.UpdateQuestion();
        }
        else {
            this.activeQ = 0;
            this.UpdateQuestion();
        }
    }

    /// <summary>
    /// Moves to the previous question; at 0 it wraps to the last one only when source is 1, and
    /// otherwise nothing changes.
    /// </summary>
    public void DecreaseActive(int source) {
        if (this.activeQ > 0) {
            this.activeQ--;
            this.UpdateQuestion();
        }
        else if (this.activeQ == 0 && source == 1) {
            this.activeQ = pos.Count - 1;
            this.UpdateQuestion();
        }
    }

    /// <summary>
    /// Redraws the tabs, question text, answer labels and answer state for activeQ, and does
    /// nothing when activeQ is outside pos.
    /// </summary>
    public void UpdateQuestion() {

        if (this.activeQ >= 0 && this.activeQ < pos.Count) {
            this.UpdateTabs(activeQ);
            qText.text = pos[activeQ].question;
            this.SetButtons();
            this.SetAnswersCondition(activeQ);
        }

    }

    /// <summary>
    /// An answered question locks every button grey and shows the right one in green. correct
    /// counts from 1, so correct 2 colors ans[1]. An open question gets white, enabled buttons.
    /// </summary>
    private void SetAnswersCondition(int i) { // condition for answering the questions and colors
        if (pos[i].done) { // aka answered question
            for (int j = 0; j < ans.Length; j++) {
                ans[j].enabled = false;
                ans[j].GetComponent<Image>().color = Color.gray;

                if ((pos[i].correct - 1) == j) {
                    ans[j].GetComponent<Image>().color = Color.green;
                }
            }
        }
        else { // To answer - White Color
            for (int j = 0; j < ans.Length; j++) {
                ans[j].GetComponent<Image>().color = Color.white;
                ans[j].enabled = true;
            }
        }
    }

    /// <summary>
    /// Τοποθετεί το κείμενο στις απαντήσεις
    /// </summary>
    private void SetButtons() { // to add the questions on answers
        // Εμφάνιση στοιχείων κειμένου στα κουμπιά
        for (int i = 0; i < pos[activeQ].options.Count; i++) {
            // Labels the first buttons with the options of the active question.
            ans[i].GetComponentInChildren<Text>(true).text = pos[activeQ].options[i];
            ans[i].GetComponent<Image>().color = Color.white;
        }

        //Απενεργποίηση επιπλέον στοιχείων γραφικών διεπαφής

        int n = this.MAXIMUM_OPTIONS;
        // n counts down from MAXIMUM_OPTIONS and hides the extra buttons: with three options
        // ans[3] is hidden, and ans[0] to ans[2] are shown by the next loop.
        while (n > pos[activeQ].options.Count) {
            n--;
            ans[n].enabled = false;
            ans[n].gameObject.SetActive(false);
        }

        // Buttons that remain are turned back on because an earlier question may have hidden them.
        // rightAns then keeps the correct number, counted from 1, for bClick.
        for (int j = 0; j < n; j++) {
            ans[j].enabled = true;
            ans[j].gameObject.SetActive(true);
        }


        // Αποθήκευση ορθής απάντησης
        rightAns = pos[activeQ].correct;
    }

    /// <summary>
    /// Shows the active question, first stepping once with RaiseActive if it is already done. Only
    /// one done question is skipped per call, and the step wraps to 0 after the last. An activeQ
    /// out of range closes the panel instead.
    /// </summary>
    public void NextPending() { // next question that needs to be answered
        if (this.activeQ >= 0 && this.activeQ < pos.Count) {
            if (pos[activeQ].done) {
                this.RaiseActive(0);
            }

            this.UpdateTabs(activeQ);

            qText.text = pos[activeQ].question;
            this.SetButtons();
            this.SetAnswersCondition(activeQ);
        }
        else {
            this.ClosePanel();
        }
    }

    /// <summary>
    /// Scores a click on answer choise, which is numbered from 1 like correct. Every click adds a
    /// try, the statement, tab color, sign and sound follow the result, and DecideNext runs one
    /// second later.
    /// </summary>
    public void bClick(int choise) { // button clicked
        // A click while the last answer's sign is still shown is ignored.
        if (IsInvoking("DecideNext")) {
            return;
        }

        pos[activeQ].tries++;
        JsonValue curr;

        //Για το xAPI
        if (choise == rightAns) {
            curr = this.data.getSpecificStatement(4); // Correct

            // Score is added only the first time a question is answered right.
            if (!pos[activeQ].done) {
                rewardSystem.AddScore();
            }

            pos[activeQ].done = true;

            tabs[activeQ].GetComponent<Image>().color = Color.green;

            checkSign.enabled = true;

            rightSound.Play();
        }
        else {
            curr = this.data.getSpecificStatement(5); // Incorrect


            tabs[activeQ].GetComponent<Image>().color = Color.red;

            wrongSign.enabled = true;

            wrongSound.Play();
        }

        // Sends an xAPI statement built from the user, the chosen correct or incorrect statement
        // and the question text.
        QuestionStatement newQuestion = new QuestionStatement(this.data.getUser(), curr, pos[activeQ].question);
        newQuestion.CreateStatement();

        // The one-second delay keeps the sign visible, and the IsInvoking check above blocks
        // further clicks until it ends.
        Invoke("DecideNext", 1);
    }

    /// <summary>
    /// Hides the signs and moves activeQ forward by one. If questions remain and not all are done,
    /// NextPending shows the next open one; otherwise the panel closes. Example: with three
    /// questions, answering the third makes activeQ 3 and closes the panel.
    /// </summary>
    private void DecideNext() { // next question or closing
        this.SignalsOff();

        activeQ++;
        if (activeQ < pos.Count && !this.CheckDone()) {

            this.NextPending();

        }
        else {
            this.ClosePanel();
        }
    }


    private void SignalsOff() {
        checkSign.enabled = false;
        wrongSign.enabled = false;
    }

    /// <summary>
    /// Sets theme state 3 when every question in pos is done and 2 otherwise. pos[0] supplies the
    /// theme because all entries share it, and pos is never empty once StartQuestionLogic has
    /// opened the panel.
    /// </summary>
    public void ClosePanel() { // Closing the questions panel and refreshing the mini map

        qCanvas.enabled = false;
        helperCanvas.enabled = false;

        if (CheckDone()) {
            HandleReward();

            controller.UpdateMiniMap(pos[0].theme, 3);
            controller.SetThemeState(pos[0].theme, 3);
        }
        else {
            controller.UpdateMiniMap(pos[0].theme, 2);
            controller.SetThemeState(pos[0].theme, 2);
        }

        this.pController.UnlockMovement();
    }

    /// <summary>
    /// True only when every question in pos is done; an empty pos also gives true.
    /// </summary>
    public bool CheckDone() {
        for (int i = 0; i < pos.Count; i++) {
            if (!pos[i].done) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True only when no question in pos has been tried yet.
    /// </summary>
    public bool CheckInteracted() {
        for (int i = 0; i < pos.Count; i++) {
            if (pos[i].tries > 0) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Gives a reward only when no question took more than one try. It then looks for colliders
    /// tagged Interest within radius 2 of the player. An already flagged TrigerHandler stops the
    /// search, and an unflagged one is flagged and adds one reward, so each point pays out once.
    /// </summary>
    public void HandleReward() {
        for (int i = 0; i < pos.Count; i++) {
            if (pos[i].tries > 1) {
                return;
            }
        }

        Collider[] hitColliders = Physics.OverlapSphere(player.transform.position, 2);
        for (int i = 0; i < hitColliders.Length; i++) {
            if (hitColliders[i].tag == "Interest") {

                if (hitColliders[i].GetComponent<TrigerHandler>() == true) {
                    if (hitColliders[i].GetComponent<TrigerHandler>().flag) {
                        return;
                    }
                    hitColliders[i].GetComponent<TrigerHandler>().flag = true;

                    rewardSystem.AddStafili();
                }
            }
        }
    }
}

/// <summary>
/// Marked Serializable so JsonHelper can fill it from questions.json. correct is the number of the
/// right option counted from 1, and done and tries record progress at runtime.
/// </summary>
[System.Serializable]
public class Questions {
    // Important class on retrieving data from json file
    public string question;
    public List<string> options;
    public int correct; //holds the right answer number
    public int id; // id for different questions inside of the same theme
    public int theme;
    public bool done;
    public int tries;
    public int school_type;
    public int language;
}
