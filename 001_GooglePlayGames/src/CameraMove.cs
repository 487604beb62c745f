/*
 * Drives an orbiting camera rig where this object is the pivot and camPos is a child moved along
 * its local z axis. Both locks start true, so input is ignored until MoveLock(false) or
 * ZoomLock(false) is called. Each FixedUpdate folds mouse or touch input into a target rotation
 * and a zoom amount. It then sphere-casts forward to keep the camera in front of obstacles and
 * eases the child's distance and the pivot's rotation toward their targets.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    [Header("Rotation")]
    public Vector3 startRotation;

    public Vector2 rotateSpeed;
    /// <summary>
    /// Pitch range in x and y and yaw range in z and w, in degrees, enforced on rotation every
    /// physics step.
    /// </summary>
    public Vector4 limits;

    [Header("Raycasting")]
    public LayerMask rayMask;

    public Transform camPos;
    public Vector2 distLimits;
    public Vector2 posSmooth;

    private RaycastHit hit;
    private float newZ;
    private float zoom;
    private float currentZ;
    private Vector3 rotation;
    private float currentSmooth;

    public float smooth = 7.5f;
    public float startZoom = 3f;
    public float zoomSpeed = 1f;
    public float rayRadius = 1f;

    private bool moveLock = true;
    private bool zoomLock = true;

    private void Awake()
    {
        rotation = startRotation;
        newZ = distLimits.y;
        zoom = startZoom;
    }

    private void FixedUpdate()
    {
        if (!moveLock)
            Move();

        if (!zoomLock)
            Zoom();

        // The cast reaches only distLimits.y - zoom, so it finds obstacles closer than where the
        // zoomed camera would sit; a hit uses posSmooth.x for easing, open space uses posSmooth.y.
        if (Physics.SphereCast(transform.position, rayRadius, transform.TransformDirection(Vector3.forward), out hit, distLimits.y - zoom, rayMask))
        {
            newZ = Vector3.Distance(transform.position, hit.point);
            currentSmooth = posSmooth.x;
        }
        else
        {
            newZ = distLimits.y;
            currentSmooth = posSmooth.y;
        }
        
        // Example with distLimits (2,10) and zoom 3: no hit gives 10 - 3 = 7; a hit at distance 5
        // gives 2, which the clamp holds at the minimum of 2.
        currentZ = (newZ - zoom);
        currentZ = Mathf.Clamp(currentZ, distLimits.x, distLimits.y);
        camPos.localPosition = Vector3.Lerp(camPos.localPosition, new Vector3(0, 0, currentZ), Time.deltaTime * currentSmooth);
        
        rotation.x = Mathf.Clamp(rotation.x, limits.x, limits.y);
        rotation.y = Mathf.Clamp(rotation.y, limits.z, limits.w);

        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rotation), Time.deltaTime * smooth);
    }

    public void MoveLock(bool b)
    {
        moveLock = b;
    }

    public void ZoomLock(bool b)
    {
        zoomLock = b;
    }

    private void Move()
    {
        if (Input.GetMouseButton(0))
        {
            rotation.x += Input.GetAxis("Mouse Y") * rotateSpeed.x;
            rotation.y += Input.GetAxis("Mouse X") * rotateSpeed.y;
        }

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Touch touchZero = Input.GetTouch(0);
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;

                // The touch drag is scaled down by 500000, and its sign matches the mouse path
                // because the bracket equals minus the frame's delta.
                rotation.x -= (touchZeroPrevPos.y - touchZero.position.y) * rotateSpeed.x / 500000;
                rotation.y -= (touchZeroPrevPos.x - touchZero.position.x) * rotateSpeed.y / 500000;
            }
        }
        
    }

    private void Zoom()
    {
        zoom += Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;

        if(Input.touchCount == 2)
        {

            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

            // Fingers spreading apart make prevMagnitude smaller than currentMagnitude, so zoom
            // grows and currentZ shrinks toward the pivot.
            zoom -= (prevMagnitude - currentMagnitude) / 500 * zoomSpeed;

        }
        // Keeps zoom within the span of distLimits (0 to 8 for (2,10)), so newZ - zoom can reach
        // the minimum distance.
        zoom = Mathf.Clamp(zoom, 0f, distLimits.y - distLimits.x);
    }
}
