/*
 * Checked every frame: key 1 locks and hides the cursor, and key 2 frees it and shows it again.
 */
using UnityEngine;

public class MouseLock : MonoBehaviour
{

    void Update()
    {
        if (Input.GetKeyDown("1"))
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        if (Input.GetKeyDown("2"))
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
}
