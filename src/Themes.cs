/*
 * Holds two parallel 25-entry tables of theme names, one Greek and one English, filled in Start.
 * GetTheme returns the name at a theme index in the chosen language. A given index names the same
 * theme in both tables, so TrigerHandler can pass a trigger's colTheme with language 1 to get the
 * English name for its xAPI statement.
 */
using UnityEngine;

public class Themes : MonoBehaviour
{


    string[] themesEl;
    string[] themesEn;

    // Start is called before the first frame update
    void Start()
    {
        // Both arrays must keep the same length and order. A new theme has to go at the same index
        // in each, and the size must grow with it.
        themesEl = new string[25];
        themesEn = new string[25];

        //0 exception
        themesEl[0] = "Exception";
        themesEl[1] = "Θυμέλη";
        themesEl[2] = "Εκκύκλημα";
        themesEl[3] = "Μηχανή";
        themesEl[4] = "Περίακτος";
        themesEl[5] = "Βροντείο";
        themesEl[6] = "Εισαγωγή αρχαίου θεάτρου";
        themesEl[7] = "Εξέλιξη Αρχαίου Θεάτρου";
        themesEl[8] = "Αρχιτεκτονική";
        themesEl[9] = "Σκηνή";
        themesEl[10] = "Προσκήνιο";
        themesEl[11] = "Παρασκήνια";
        themesEl[12] = "Πάροδοι";
        themesEl[13] = "Λογείο";
        themesEl[14] = "Ορχήστρα";
        themesEl[15] = "Εύριπος";
        themesEl[16] = "Χαρώνειος Κλίμαξ";
        themesEl[17] = "Κοίλον";
        themesEl[18] = "Διάζωμα";
        themesEl[19] = "Κλίμακες";
        themesEl[20] = "Κερκίδες";
        themesEl[21] = "Εδώλια";
        themesEl[22] = "προεδρία";
        themesEl[23] = "Αναλυμματικοί τοιχοι";
        themesEl[24] = "Αντιρίδες";

        themesEn[0] = "Exception";
        themesEn[1] = "Thimele";
        themesEn[2] = "Ekkiklima";
        themesEn[3] = "Machina";
        themesEn[4] = "Periaktos";
        themesEn[5] = "Vrontion";
        themesEn[6] = "Intoduction to Ancient Theater";
        themesEn[7] = "Evolution of Ancient Theater";
        themesEn[8] = "Architecture";
        themesEn[9] = "Skene";
        themesEn[10] = "Proskenio";
        themesEn[11] = "Paraskenio";
        themesEn[12] = "Parodi";
        themesEn[13] = "Logio";
        themesEn[14] = "Orchestra";
        themesEn[15] = "Evripos";
        themesEn[16] = "Charonios Klimax";
        themesEn[17] = "Koilon";
        themesEn[18] = "Diazoma";
        themesEn[19] = "Klimakes";
        themesEn[20] = "Kerkides";
        themesEn[21] = "Edolia";
        themesEn[22] = "Peroedria";
        themesEn[23] = "Analimatiki Tichi";
        themesEn[24] = "Antirides";
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// theme must lie in 0..24, or the indexing throws IndexOutOfRangeException, and calling before
    /// Start runs hits null arrays. Any language other than 1 and 2 gets English. Example:
    /// GetTheme(14, 1) and GetTheme(14, 9) both return "Orchestra", while GetTheme(14, 2) returns
    /// Greek entry 14.
    /// </summary>
    public string GetTheme(int theme, int language)
    {
        switch (language)
        {
            case 1: //short Name for English
                return themesEn[theme];
            case 2: //short Name for Greek
                return themesEl[theme];
            default: //English default
                return themesEn[theme];
           

        }
    }
}
