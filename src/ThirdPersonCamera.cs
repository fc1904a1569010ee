using UnityEngine;

/// <summary>
/// Keeps the camera dstFromTarget behind its target, along the target's view; CameraChange sets 2 for
/// third person and 0 for first person.
/// </summary>
public class ThirdPersonCamera : MonoBehaviour
{
    public Transform target;
    public float dstFromTarget = 2;

    void LateUpdate()
    {
        transform.rotation = target.rotation;
        transform.position = target.position - transform.forward * dstFromTarget;
    }
}
