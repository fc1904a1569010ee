/*
 * Keeps a camera on the line from its parent along its starting local direction. It pulls the
 * camera in when geometry blocks that line up to maxDistance and eases it back out when nothing
 * does.
 */
using UnityEngine;

public class CameraCollision : MonoBehaviour
{

    public float minDistance = 0.5f;
    public float maxDistance = 2f;
    public float smooth = 10f;

    Vector3 dollyDir;

    public Vector3 dollyDirAdjusted;

    public float distance;

    // Use this for initialization
    void Awake()
    {
        // Awake captures only the direction. Update then always aims along it at lengths between
        // minDistance and maxDistance.
        dollyDir = transform.localPosition.normalized;
        distance = transform.localPosition.magnitude;

    }

    void Update()
    {
        Vector3 desiredCameraPos = transform.parent.TransformPoint(dollyDir * maxDistance);
        RaycastHit hit;

        if (Physics.Linecast(transform.parent.position, desiredCameraPos, out hit))
        {
            // Example: a hit at 1.5 gives 1.305, which lies inside [0.5, 2]. A hit at 0.3 gives
            // 0.261, which is raised to 0.5.
            distance = Mathf.Clamp(hit.distance * 0.87f, minDistance, maxDistance);
        }
        else
        {
            distance = maxDistance;
        }

        transform.localPosition = Vector3.Lerp(transform.localPosition, dollyDir * distance, Time.deltaTime * smooth);
    }

}
