using UnityEngine;

/// <summary>
/// Camera base that follows the player and turns with the mouse. SettingsController sets
/// inputSensitivity from the learner's mouse speed, and 0 freezes the camera.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public float CameraMoveSpeed = 120.0f;
    public float inputSensitivity = 150.0f;
    public float clampAngle = 80.0f;
    private float rotY = 0.0f;
    private float rotX = 0.0f;

    void Start()
    {
        Vector3 rot = transform.localRotation.eulerAngles;
        rotY = rot.y;
        rotX = rot.x;
    }

    void Update()
    {
        // Mouse movement is scaled by sensitivity and frame time, so the turn rate does not depend
        // on the frame rate.
        rotY += Input.GetAxis("Mouse X") * inputSensitivity * Time.deltaTime;
        rotX -= Input.GetAxis("Mouse Y") * inputSensitivity * Time.deltaTime;
        rotX = Mathf.Clamp(rotX, -clampAngle, clampAngle);
        transform.rotation = Quaternion.Euler(rotX, rotY, 0.0f);
    }

    void LateUpdate()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, CameraMoveSpeed * Time.deltaTime);
    }
}
