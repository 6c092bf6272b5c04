using UnityEngine;

[RequireComponent(typeof(DragRecognizer))]
public class TouchCamera : MonoBehaviour
{
    // Declarations
    private Transform cachedTransform;
    public Camera _camera; // Represents the camera if it has a real camera component.

    // Exposed variables
    public float sensitivity = 1.0f;
    public float smoothSpeed = 10f;
    public float mapWidth = 40f; // Represents the map width
    public float mapHeight = 40f; // Represents the map height
    public float perspectiveDistanceToMap = 10.0f; // The distance from the perspective camera to the map.
    public bool disableYMove = false; // If true, this deactivate the Y axis movement of the camera.
    public bool disableXMove = false; // If true, this deactivate the X axis movement of the camera.
    public bool enableScroll = true;

    private Vector3 idealPos;

    private float horizontalExtent; // Represents the horizontal screen limit. Used for the camera bounds.
    private float verticalExtent; // Represents the vertical screen limit. Used for the camera bounds.

    private float minX;
    private float maxX;

    private float cameraSize;

    public Vector3 referencePosition;
    public Transform CameraPivot;

    void Awake()
    {
        _camera = GetComponent<Camera>();
        cachedTransform = transform;
        referencePosition = new Vector3(cachedTransform.position.x, CameraPivot.position.y, cachedTransform.position.z);
        idealPos = referencePosition;

        if (!GetComponent<DragRecognizer>()) // IMPORTANT: Verify that the component exists before using it.
        {
            Debug.LogWarning("No drag recognizer found on " + name + ". Disabling TBPan.");
            enabled = false;
        }

        CalculateMapBounds();
    }

    void Start()
    {

    }

    #region Dragging Methods

    // Represents the drag gesture associated to the game object
    private DragGesture dragGesture;

    void OnDrag(DragGesture gesture)
    {
        if (enableScroll)
        {
            // A finished drag clears the stored gesture so Update stops panning; with scrolling
            // off every drag is dropped.
            dragGesture = (gesture.State == GestureRecognitionState.Ended) ? null : gesture;
        }
        else
        {
            dragGesture = null;
        }
    }

    #endregion

    void OnTap(TapGesture gesture)
    {
        if (gesture.Selection != null)
        {
            Eltanix.MapBase mb = gesture.Selection.GetComponent<Eltanix.MapBase>();

            if (mb != null && mb.GetComponent<UnityEngine.UI.Button>().enabled)
            {
                mb.Select();
            }
        }
    }

    void Update()
    {
        if (dragGesture != null)
        {
            if (dragGesture.DeltaMove.SqrMagnitude() > 0)
            {
                // Drag distance is measured in centimeters, not pixels, so pan speed per finger
                // movement does not depend on screen density.
                Vector2 delta = sensitivity * dragGesture.DeltaMove.In(DistanceUnit.Centimeters);
                Vector3 movement = (delta.x * cachedTransform.right + delta.y * cachedTransform.up);

                // The camera moves opposite to the finger so the map appears to follow it.
                idealPos -= movement;
            }
        }

        //Smooth camera movement
        if (smoothSpeed > 0f)
        {
            // Lerp by deltaTime times smoothSpeed eases toward idealPos; with smoothSpeed 10 at 60
            // fps each frame covers about a sixth of the remaining gap.
            cachedTransform.position = Vector3.Lerp(cachedTransform.position, idealPos, Time.deltaTime * smoothSpeed);
        }
        else
        {
            cachedTransform.position = idealPos;
        }

        // Clamping runs after the move, so z is always forced back to referencePosition.z whatever
        // the lerp produced.
        ClampCameraPosition();
    }

    void CalculateMapBounds()
    {
        if (_camera.orthographic == true)
        {
            // cameraSize is never assigned in this class, so the orthographic extents come out as
            // zero unless it is set elsewhere.
            verticalExtent = cameraSize;
            horizontalExtent = verticalExtent * _camera.aspect;
			// With mapWidth 40 and horizontalExtent 5, minX is -15 and maxX is 15; if the view is
			// wider than the map, minX exceeds maxX.
			minX = horizontalExtent - mapWidth / 2.0f;
			maxX = mapWidth / 2.0f - horizontalExtent;
        }
        else
        {
            float distanceToMap = perspectiveDistanceToMap; // the distance from the camera to the map.

            // fieldOfView is vertical: half the visible height at the map distance is
            // tan(fov/2)·distance, and times aspect gives the horizontal half extent.
            float x = (Mathf.Tan(_camera.fieldOfView / 2.0f * Mathf.Deg2Rad) * distanceToMap * _camera.aspect);
            float vSize = x / _camera.aspect;
            verticalExtent = vSize;
            horizontalExtent = x;

            minX = horizontalExtent - mapWidth / 2.0f;
            maxX = mapWidth / 2.0f - horizontalExtent;
        }
    }

    public void SetNewConfig(Vector3 newReferencePosition, Vector3 offset, float distance, float fov)
    {
        // Updates the camera's position values
        referencePosition = new Vector3(newReferencePosition.x + offset.x, newReferencePosition.y + offset.y, newReferencePosition.z + offset.z);
        // Only the distance and fov are stored here; bounds are recomputed right after, so call
        // order matters for the new extents.
        perspectiveDistanceToMap = distance;
        _camera.fieldOfView = fov;

        // Updates the map boundaries
        CalculateMapBounds();
    }

    // Updates the camera's position according to the boundaries of the map. 
    void ClampCameraPosition()
    {
        // Holds the camera's current position.
        float x = _camera.transform.position.x;
        float y = _camera.transform.position.y;
        float z = referencePosition.z;

        // If the X movement is disabled, the camera will preserve its original X value
        if (disableXMove == true)
        {
            // referencePosition.x is the X locked in at Awake or by SetNewConfig.
            x = referencePosition.x;
        }

        // If the Y movement is disabled, the camera will preserve its original Y value
        if (disableYMove == true)
        {
            y = referencePosition.y;
        }

        _camera.transform.position = new Vector3(x, y, z);
    }

    public Vector3 ConstrainToPanningPlane(Vector3 p)
    {
        // Returns the zero vector when called before Awake has cached the transform.
        Vector3 q = Vector3.zero;

        if (cachedTransform != null)
        {
            Vector3 local = cachedTransform.InverseTransformPoint(p);
            // Dropping the local z keeps the point on the camera's own plane, so flying or
            // teleporting never changes the camera's depth.
            local.z = 0f;
            q = cachedTransform.TransformPoint(local);
        }

        return q;
    }

    public void TeleportTo(Vector3 worldPos)
    {
        if (cachedTransform != null)
        {
            // Setting both position and idealPos stops the smoothing from easing back toward the
            // old target.
            cachedTransform.position = idealPos = ConstrainToPanningPlane(worldPos);
        }
    }

    // Flies smoothly to the given world coordinates
    public void FlyTo(Vector3 worldPos)
    {
        idealPos = ConstrainToPanningPlane(worldPos);
    }

    /// <summary>
    /// Focus the camera on the objet given as parameter. 
    /// </summary>
    /// <param name="transform">The transform to focus on.</param>
    public void FocusOnTransform(Transform transform)
    {
        if (transform != null)
        {
            FlyTo(transform.position);
        }
    }

    void LateUpdate()
    {
        Vector3 p = idealPos;
        
        // After Clamp, x already lies in range, so the two checks below only matter when minX is
        // greater than maxX.
        p.x = Mathf.Clamp(p.x, minX, maxX);

        if ( p.x < minX)
            p.x = minX-1;

        if (p.x > maxX)
            p.x = maxX+1;

        if (p.y < 0)
            p.y = 0;

        // Vertical limits are fixed numbers here and do not use mapHeight or verticalExtent.
        if (p.y > 40)
            p.y = 40;

        // Update camera position
        idealPos = p;


    }

    // To verify the bounds..

    void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(mapWidth, mapHeight, 0));
    }
}
