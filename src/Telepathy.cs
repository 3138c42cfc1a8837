/*
 * Grabs the Rigidbody at screen centre with the right mouse button and keeps it floating at
 * holdDistance in front of the camera. The scroll wheel changes that distance. Pressing the button
 * again while holding starts a charge timer. Releasing the button then drops the object and throws
 * it forward with force proportional to the charge. The object's gravity and kinematic settings
 * are restored on release or when this component is destroyed.
 */
using UnityEngine;

public class Telepathy : MonoBehaviour
{
    [SerializeField] private Camera playerCamera;
    public float maxDistance = 15f;
    public float holdDistance = 3f;
    public float sentensivity = 3f;
    public float throwForce = 500f;
    public LayerMask interactableLayerMask = ~0;

    private Rigidbody grabbedObject;
    private bool isGrabbing = false;
    private bool isObjectKinematic;

    public bool usePhysicsMovement = true;
    public float followSpeed = 10f;
    public float timing; private bool strTiming;

    void Start()
    {
        playerCamera = GetComponent<Camera>();
        if (playerCamera == null)
        {
            playerCamera = Camera.main;
        }
    }

    void Update()
    {
        float scrollInput = Input.GetAxis("Mouse ScrollWheel");
        if (scrollInput != 0)
        {
            holdDistance += scrollInput * sentensivity;
            // The clamp to 2–100 is applied only on scroll, so a freshly grabbed object keeps its
            // raw hit distance until the wheel moves.
            holdDistance = Mathf.Clamp(holdDistance, 2f, 100f);
        }
        if (strTiming)
        {
            timing += Time.deltaTime;
            // This is the only release path. The button-up that follows the first grab does not
            // drop the object, because strTiming is not yet set.
            if (Input.GetMouseButtonUp(1))
            {
                ReleaseObject();
                timing = 0; strTiming = false;
            }
        }

        // This runs after the timing block, so a second press starts counting only from the next
        // frame.
        if (Input.GetMouseButtonDown(1)) 
        {
            if (isGrabbing)
            {
                strTiming = true;
            }
            else
            {
                TryGrabObject();
            }
        }
        if (isGrabbing && grabbedObject != null)
        {
            MoveObjectWithCamera();
        }
    }

    void TryGrabObject()
    {
        Ray ray = playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        if (Physics.Raycast(ray, out RaycastHit hit, maxDistance, interactableLayerMask))
        {
            Rigidbody objectRigidbody = hit.collider.GetComponent<Rigidbody>();

            if (objectRigidbody != null)
            {
                grabbedObject = objectRigidbody;
                isGrabbing = true;
                // Holding starts at the distance where the ray hit, so the object does not jump on
                // grab.
                holdDistance = hit.distance;
                isObjectKinematic = grabbedObject.isKinematic;

                grabbedObject.useGravity = false;
                // The object is made non-kinematic so MovePosition and the throw force act on it.
                grabbedObject.isKinematic = false;
            }
            else
            {
                Debug.Log("Объект не имеет Rigidbody, захват невозможен.");
            }
        }
    }

    void ReleaseObject()
    {
        if (grabbedObject != null)
        {
            grabbedObject.useGravity = true;
            grabbedObject.isKinematic = isObjectKinematic;

            if (throwForce > 0)
            {
                // The impulse scales with charge time: throwForce 500 held for 0.4 seconds gives
                // an impulse of 200 along the view direction.
                grabbedObject.AddForce(playerCamera.transform.forward * throwForce * timing, ForceMode.Impulse);
            }
            grabbedObject = null;
        }
        isGrabbing = false;
    }

    void MoveObjectWithCamera()
    {
        Vector3 targetPosition = playerCamera.transform.position + playerCamera.transform.forward * holdDistance;
        if (usePhysicsMovement && grabbedObject != null)
        {
            // The lerp covers followSpeed × deltaTime of the gap per frame: 10 × 0.016 means 16%
            // each frame.
            Vector3 lerpedPosition = Vector3.Lerp(grabbedObject.position, targetPosition, followSpeed * Time.deltaTime);
            grabbedObject.MovePosition(lerpedPosition);
        }
        else if (grabbedObject != null)
        {
            grabbedObject.transform.position = Vector3.Lerp(grabbedObject.transform.position, targetPosition, followSpeed * Time.deltaTime);
        }
    }

    void OnDestroy()
    {
        if (grabbedObject != null)
        {
            grabbedObject.useGravity = true;
            grabbedObject.isKinematic = isObjectKinematic;
        }
    }
}
