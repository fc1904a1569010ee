/*
 * Translates the first scene's title, main menu, how-to-play, credits and continue texts using the
 * two Language objects held by the scene's LanguageManager, and applies the default language in
 * Start. TranslateScene1 remembers the language it chose so that TranslateErrors can show the
 * message for ButtonHandler's current failState in that same language.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scene1Localization : MonoBehaviour
{
    private const int DEFAULT_LANGUAGE = 1; // EN : 1 - GR : 2
    private LanguageManager LM;
    private Language el, en;
    private Language lastLanguage;

    // Title
    public Text title;

    // Main Menu
    public Text exit;
    public Text register;
    public Text login;
    public Text guest;
    public Text credits;

    // How to play
    public Text h1;
    public Text h2;
    public Text h3;
    public Text h4;
    public Text h5;
    public Text h6;

    // Devs
    public Text melbetix;
    public Text tordetro;
    public Text alriren;
    public Text cydatix;
    public Text filologos1;
    public Text filologos2;

    // Continue
    public Text click2continue;

    public ButtonHandler bh;
    private Text failText;

    // Start is called before the first frame update
    void Start()
    {
        // failureText is found by name here, and only TranslateErrors writes to it.
        this.failText = GameObject.Find("failureText").GetComponent<Text>();

        LM = GameObject.Find("LanguageManager").GetComponent<LanguageManager>();

        el = LM.El;
        en = LM.En;

        TranslateScene1(Scene1Localization.DEFAULT_LANGUAGE);
    }

    /// <summary>
    /// Code 1 selects en and code 2 selects el; any other code falls back to en, so a bad code
    /// never leaves the texts blank.
    /// </summary>
    public void TranslateScene1(int langua)
    {
        Language currLanguage;

        if (langua == 1)
        {
            currLanguage = en;
        }
        else if (langua == 2)
        {
            currLanguage = el;
        }
        else
        {
            currLanguage = en;
        }

        // Kept so TranslateErrors can also be called on its own later, which works only after
        // TranslateScene1 has run at least once.
        this.lastLanguage = currLanguage;

        // Title
        title.text = currLanguage.title;

        // Main Menu
        exit.text = currLanguage.exit;
        register.text = currLanguage.register;
        login.text = currLanguage.login;
        guest.text = currLanguage.guest;
        credits.text = currLanguage.credits;

        // How to play
        h1.text = currLanguage.h1;
        h2.text = currLanguage.h2;
        h3.text = currLanguage.h3;
        h4.text = currLanguage.h4;
        h5.text = currLanguage.h5;
        h6.text = currLanguage.h6;

        // Devs
        melbetix.text = currLanguage.melbetix;
        tordetro.text = currLanguage.tordetro;
        alriren.text = currLanguage.alriren;
        cydatix.text = currLanguage.cydatix;
        filologos1.text = currLanguage.filologos1;
        filologos2.text = currLanguage.filologos2;

        // Continue
        click2continue.text = currLanguage.click2continue;

        // The failure message is refreshed as well, so an error already on screen switches
        // language with the rest of the scene.
        TranslateErrors();
    }

    /// <summary>
    /// failState values 1 to 4 pick the invaliduser, invalidpass, insufficient and terriblywrong
    /// texts in that order; any other value, such as 0, leaves failText unchanged.
    /// </summary>
    public void TranslateErrors()
    {
        if(this.bh.failState == 1)
        {
            this.failText.text = lastLanguage.invaliduser;
        }
        else if (this.bh.failState == 2)
        {
            this.failText.text = lastLanguage.invalidpass;
        }
        else if (this.bh.failState == 3)
        {
            this.failText.text = lastLanguage.insufficient;
        }
        else if (this.bh.failState == 4)
        {
            this.failText.text = lastLanguage.terriblywrong;
        }
    }
}
