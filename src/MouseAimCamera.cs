/*
 * Orbits this object around a target with the mouse: horizontal mouse movement spins the target
 * about its vertical axis, and the camera keeps its starting offset turned by the target's yaw.
 */
using UnityEngine;

public class MouseAimCamera : MonoBehaviour
{

    public GameObject target;
    public float rotateSpeed = 5;
    Vector3 offset;
    // Use this for initialization
    void Start()
    {
        offset = target.transform.position - transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        float horizontal = Input.GetAxis("Mouse X") * rotateSpeed;
        target.transform.Rotate(0, horizontal, 0);

        float desiredAngle = target.transform.eulerAngles.y;
        Quaternion rotation = Quaternion.Euler(0, desiredAngle, 0);
        // E.g. an offset of (0,0,5) at yaw 90 places the camera at target minus (5,0,0).
        transform.position = target.transform.position - (rotation * offset);

        transform.LookAt(target.transform);
    }
}
