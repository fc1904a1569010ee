using UnityEngine;

/// <summary>
/// Fades the layer-9 object between the main camera and this object to half alpha. Its colour is
/// restored when the view clears or moves to another object.
/// </summary>
public class DisableOnRaycast : MonoBehaviour
{
    public GameObject sign;
    float maxDistance = 2f;
    Transform prevObjectHit;
    Color prevObjectColor;
    Color tempColor;
    /// <summary>
    /// Selects layer 9 only: 1 &lt;&lt; 9 = 512.
    /// </summary>
    int layerMask = 1 << 9;

    // Start is called before the first frame update
    void Start()
    {
        prevObjectHit = null;
        prevObjectColor = Color.black;
        tempColor = Color.black;
    }

    // Update is called once per frame
    void Update()
    {
        // Used for testing the PartyInfoCanvas
        if (Input.GetKeyDown(KeyCode.Z))
        {
            if (sign.activeSelf) { sign.SetActive(false); }
            else {  sign.SetActive(true); }
        }

        // The ray runs from the main camera toward this object and stops at 2 units, so only
        // obstacles within 2 units of the camera count.
        Ray screenCenterRay = new Ray(Camera.main.transform.position, (transform.position - Camera.main.transform.position).normalized);
        RaycastHit hit;

        if (Physics.Raycast(screenCenterRay, out hit, maxDistance, layerMask))
        {
            Transform objectHit = hit.transform;

            if (prevObjectHit != objectHit)
            {
                if (prevObjectHit != null)
                {
                    // The previous object's colour is restored before the new one's is recorded,
                    // so at most one object is faded at a time.
                    prevObjectHit.GetComponent<Renderer>().material.color = prevObjectColor;
                    prevObjectHit = objectHit;
                    prevObjectColor = objectHit.GetComponent<Renderer>().material.color;
                }
                else
                {
                    prevObjectHit = objectHit;
                    prevObjectColor = objectHit.GetComponent<Renderer>().material.color;
                }
            }

            // Make it half translucent       
            tempColor = objectHit.GetComponent<Renderer>().material.color; // get the color of that object
            tempColor.a = 0.5f; // set the alpha of that color
            // The 0.5 alpha is visible only if the material's shader renders transparency.
            objectHit.GetComponent<Renderer>().material.color = tempColor;  // apply the color to translucid
        }
        else
        {
            if (prevObjectHit != null)
            {
                prevObjectHit.GetComponent<Renderer>().material.color = prevObjectColor;
                prevObjectHit = null;
                prevObjectColor = new Color(1f, 1f, 1f, 1f);
            }
        }
    }
}
