/*
 * Toggles the camera distance on the "Camera" button: CamMode flips between 0 and 1, and a
 * coroutine a hundredth of a second later sets the child ThirdPersonCamera's dstFromTarget to 2
 * for mode 0 and 0 for mode 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraChange : MonoBehaviour
{
    public GameObject MainCamera;
    public int CamMode = 0;
    void Update()
    {
        if (Input.GetButtonDown("Camera"))
        {
            // Any value other than 1 steps up by one, so 0 gives 1 and 1 wraps to 0.
            if (CamMode == 1) {
                CamMode = 0;
            } else
            {
                CamMode = CamMode + 1;
            }
            
            StartCoroutine(CamChange());
        }
    }

    IEnumerator CamChange() {
        yield return new WaitForSeconds(0.01f);
        if (CamMode == 0) { 
             MainCamera.GetComponentInChildren<ThirdPersonCamera>().dstFromTarget = 2;

        }
        if (CamMode == 1)
        {
            MainCamera.GetComponentInChildren<ThirdPersonCamera>().dstFromTarget = 0;
        }
    }
}
