using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a theme's info from the GameHub content on the info canvas, then starts that theme's
/// questions. QuestionHandler.ClosePanel hides the canvas again.
/// </summary>
public class InfoHandler : MonoBehaviour
{
    public Canvas infoCanvas;
    public Text infoTitle;
    public Text infoText;

    private Data data;
    private SettingsController controller;
    private QuestionHandler qH;

    void Start()
    {
        data = GameObject.Find("Data").GetComponent<Data>();
        controller = GameObject.FindWithTag("MVC").GetComponent<SettingsController>();
        qH = FindObjectOfType<QuestionHandler>();
    }

    /// <summary>
    /// Only an info of this theme for the learner's school type and language is shown; without one
    /// the canvas stays closed and the questions start alone.
    /// </summary>
    public void ShowInfo(int theme)
    {
        Info info = FindInfo(theme);
        if (info != null)
        {
            infoTitle.text = info.infoTTitle;
            infoText.text = info.infoTText;
            RefreshFont();
            infoCanvas.enabled = true;
        }
        qH.StartQuestionLogic(theme);
    }

    private Info FindInfo(int theme)
    {
        if (data.Infos == null)
        {
            return null;
        }
        foreach (Info info in data.Infos)
        {
            if (info.interestPoint == theme && info.infoTSchType == controller.GetSchoolType() && info.infoTLang == controller.GetLanguage())
            {
                return info;
            }
        }
        return null;
    }

    public void RefreshFont()
    {
        foreach (Text text in new Text[] { infoTitle, infoText })
        {
            text.fontSize = controller.getFontSize();
            text.fontStyle = controller.getFontStyle();
            text.color = controller.getFontColor();
        }
    }
}
