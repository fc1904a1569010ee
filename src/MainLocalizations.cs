/*
 * Fills the scene's Text labels and dropdown options with strings from one of two Language objects
 * held by the LanguageManager, picked by the language code that SettingsController reports. Start
 * finds its collaborators by scene object name and then runs Translate once for the current
 * language. Translate sets the static labels, calls FixSettingsLabel for the labels that depend on
 * settings values, rebuilds both dropdowns and picks the loading-screen prompt by the user's
 * gender. FixSettingsLabel reads the language from the controller itself, so it can run apart from
 * Translate.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainLocalizations : MonoBehaviour
{
    [SerializeField] private Language el;
    [SerializeField] private Language en;
    SettingsController controller;
    LanguageManager LM;
    public Text score, movement, font, movementSpeed, fontSize, returnGenB, returnB, returnGenB2, returnGenB3,
        exit, fontb, help, colorB, speedB, color, shadows, brightness, fov, fsize, fontColor, speedtext, run,
        mousespeed;
    Text fullMapText;
    public Text artifactCounterTitle;
    public Dropdown shaderDrop, fontColDrop;
    public Text artifactMiddle;
    public Text loadingScreenText;
    public Text loadignScreenContinue;

    // Start is called before the first frame update
    void Start()
    {
        // These lookups go by exact scene object name, so Start needs objects named "MVC",
        // "LanguageManager" and "fullMapText" to be present.
        controller = GameObject.Find("MVC").GetComponent<SettingsController>();
        LM = GameObject.Find("LanguageManager").GetComponent<LanguageManager>();
        // Whatever was assigned to el and en in the Inspector is replaced here by the manager's
        // values.
        el = LM.El;
        en = LM.En;
        fullMapText = GameObject.Find("fullMapText").GetComponent<Text>();
        Translate(controller.GetLanguage());
    }

    public void Translate(int langua)
    {
        Language lang;
        // Code 2 selects el; code 1 and any other value fall back to en.
        switch (langua)
        {
            case 1: // en
                lang = en;
                break;
            case 2: //el
                lang = el;
                break;
            default: // en
                lang = en;
                break;
        }

        // label
        score.text = lang.score;
        returnGenB.text = lang.returnGenB;
        // All three return-to-general buttons share the same string.
        returnGenB2.text = lang.returnGenB;
        returnGenB3.text = lang.returnGenB;
        returnB.text = lang.returnB;
        exit.text = lang.exit;
        fontb.text = lang.fontb;
        help.text = lang.help;
        colorB.text = lang.colorB;
        speedB.text = lang.speedB;
        color.text = lang.color;
        shadows.text = lang.shadows;
        brightness.text = lang.brightness;
        fov.text = lang.fov;
        fsize.text = lang.fsize;
        fontColor.text = lang.fontColor;
        speedtext.text = lang.speedtext;
        run.text = lang.run;
        mousespeed.text = lang.mousespeed;
        fullMapText.text = lang.fullmaptext;
        movement.text = lang.movement;
        font.text = lang.font;
        // FixSettingsLabel takes its language from controller.GetLanguage(), not from langua, and
        // sets movement and font again.
        FixSettingsLabel();

        // drop down
        shaderDrop.ClearOptions();
        var menu = new System.Collections.Generic.List<string>();
        // The order of Add calls sets each option's index: full colors is 0 and grayscale is 1.
        menu.Add(lang.fullcolors);
        menu.Add(lang.grayscale);
        shaderDrop.AddOptions(menu);
        
        fontColDrop.ClearOptions();
        menu = new System.Collections.Generic.List<string>();
        menu.Add(lang.black);
        menu.Add(lang.red);
        menu.Add(lang.yellow);
        menu.Add(lang.green);
        menu.Add(lang.blue);
        menu.Add(lang.white);
        fontColDrop.AddOptions(menu);

        artifactCounterTitle.text = lang.artifactcountertitle;
        artifactMiddle.text = lang.artifactmiddle;
        loadingScreenText.text = lang.loadingtext;
        // The male form is the default; it stays when there is no user or the gender is anything
        // but "f".
        loadignScreenContinue.text = lang.readyloginm;
        if (controller.GetUser() != null && controller.GetUser().gender == "f")
            loadignScreenContinue.text = lang.readyloginf;


    }

    public void FixSettingsLabel()
    {
        Language lang;
        int langua = controller.GetLanguage();
        switch (langua)
        {
            case 1: // en
                lang = en;
                break;
            case 2: //el
                lang = el;
                break;
            default: // en
                lang = en;
                break;
        }
        // MOVEMENT MENU

        movement.text = lang.movement;
        font.text = lang.font;

        // replace settigns buttons vaues with appropriate labels
        if (controller.getFontSize() < 18)
            fontSize.text = lang.small;
        else if (controller.getFontSize() <= 22 && controller.getFontSize() >= 18)
            fontSize.text = lang.medium;
        else if (controller.getFontSize() > 22)
            fontSize.text = lang.large;

        // For example, speed 2 gives slow, 3 or 4 give normal, and 5 or more give fast.
        if (controller.GetMovementSpeed() < 3)
            movementSpeed.text = lang.slow;
        else if (controller.GetMovementSpeed() >= 3 && controller.GetMovementSpeed() < 5)
            movementSpeed.text = lang.normal;
        else
            movementSpeed.text = lang.fast;

    }
}
