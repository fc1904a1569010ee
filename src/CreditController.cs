using UnityEngine;
using UnityEngine.UI;

public class CreditController : MonoBehaviour
{
    float targetTime = 10.0f;
    public Button btn;
    Text btnText;

    public Canvas credits;
    public Canvas escMenu;

    // Start is called before the first frame update
    void Start()
    {
        btn.enabled = false;
        btnText = btn.GetComponentInChildren<Text>();
        btnText.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        targetTime -= Time.deltaTime;

        if (targetTime <= 0.0f)
        {
            btn.enabled = true;
            btnText.enabled = true;
        }
    }

    public void btnClicked()
    {
        credits.enabled = false;
    }
}
