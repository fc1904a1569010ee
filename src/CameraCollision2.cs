using UnityEngine;

/// <summary>
/// Each frame it logs whether a linecast from this object to the player hits anything. It never
/// moves the camera.
/// </summary>
public class CameraCollision2 : MonoBehaviour
{

    public Transform player;
    public float minDistance = 1.0f;
    public float maxDistance = 5.0f;
    public float smooth = 10.0f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void LateUpdate()
    {
        RaycastHit hit;

        // This runs in LateUpdate, so the check sees positions after this frame's movement.
        if (Physics.Linecast(transform.position, player.position, out hit))
        {
            // The raycast hit something, return with the distance.
            Debug.Log("Hit this target: " + hit.transform.name);
            

        }
        else
        {
            // The raycast did not hit anything, meaning the object is not obstructed. 
            Debug.Log("Hitting nothing");
            
        }
        
    }
}
