using UnityEngine;

/// <summary>
/// Sits on the GameHandler object with the score; owns the loading screen shown when MainGame opens.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public Canvas loadingScreen;

    public void CloseLoadingScreen()
    {
        loadingScreen.enabled = false;
    }
}
