using UnityEngine;

//Xrhsh twn scripts autwn gia xAPI statements otan o user pianei to antikeimeno
using Assets.Scripts.xAPI;
using TinCan;

public class TrigerHandler : MonoBehaviour
{
    private InfoHandler iH;
    //Variable thou pou dinete analoga to artifakt pou pianete
    public int colTheme;
    //Artificial Flag pou damaste pshfio syportaei to chrono nou ekana Triger ton theatriko xoro  (Koiloon)
    [HideInInspector]
    public bool flag;

    private int visits;


    private SettingsController controller;
    private Themes themes;

    Data data;

    // Start is called before the first frame update
    void Start()
    {
        //Looking for known Data, controller and theme holder
        data = GameObject.Find("Data").GetComponent<Data>();
        // Start needs an object named Data and one tagged MVC in the scene, otherwise these
        // lookups throw.
        controller = GameObject.FindWithTag("MVC").GetComponent<SettingsController>();
        iH = FindObjectOfType<InfoHandler>();
        flag = false;
        visits = 0;
        themes = FindObjectOfType<Themes>();
    }

    //Kaleite otan aggizete to collider
    void OnTriggerEnter(Collider other)
    {
        iH.ShowInfo(colTheme);
        // Info and a statement go out on every entry, but FindArtifact runs only on the first
        // entry into this trigger.
        visits++;
        if (visits < 2)
        {
            controller.FindArtifact();

        }

        //Pragma gia xAPI

        JsonValue interactStatement = data.getSpecificStatement(1);
        // Always asks for the English name (1), whatever language the player uses.
        InteractionStatement myStatement = new InteractionStatement(data.getUser(), interactStatement, themes.GetTheme(colTheme, 1));
        Statement finalStatement = myStatement.CreateStatement();
        myStatement.SendStatement(finalStatement);
    }
}
