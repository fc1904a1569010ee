/*
 * Closes the loading screen the first time the left, right or middle mouse button is pressed.
 */
using UnityEngine;

public class MouseClickLoadingCanvas : MonoBehaviour
{
    GameSettings settings;
    // Start is called before the first frame update
    void Start()
    {
        settings = FindObjectOfType<GameSettings>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            settings.CloseLoadingScreen();
            Debug.Log("Still Running");
            // Removing only this component, not its GameObject, stops Update so the close runs
            // once.
            Destroy(this);
        }
        if (Input.GetMouseButtonDown(1))
        {
            settings.CloseLoadingScreen();
            Debug.Log("Still Running");
            Destroy(this);
        }
        if (Input.GetMouseButtonDown(2))
        {
            settings.CloseLoadingScreen();
            Debug.Log("Still Running");
            Destroy(this);
        }
    }
}
