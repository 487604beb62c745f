/*
 * Scatters random prefabs over colliders, both in the editor and at runtime. Each Bounds entry is
 * a rectangle held rayOffset above this object. Generate first destroys everything it spawned last
 * time, then fires raysCount random downward rays per rectangle and places a chosen prefab at each
 * hit. Ray origins, hit points and spawned objects are recorded per rectangle, so the next
 * Generate can remove them and the gizmos can draw them.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class EnvironmentGenerator : MonoBehaviour 
{
    [System.Serializable]
    public class Bounds
    {
        public Transform parent;
        public GameObject[] objects = new GameObject[1];
        public Vector3 offset;
        /// <summary>
        /// Half extents on x and z: rays start within plus or minus box, and the gizmo is drawn
        /// twice this size.
        /// </summary>
        public Vector2 box;
        public int raysCount;
        public float hitOffset;

        [HideInInspector]
        public List<Vector3> lastRays;
        [HideInInspector]
        public List<Vector3> lastHits;
        [HideInInspector]
        public List<GameObject> lastObjects;
    }

    [Header("Debug")]
    public bool visualizeRays;
    [HideInInspector]
    public int objectsCount = 0;

    [Header("Raycasting")]
    public LayerMask rayMask;

    public bool lookAtNormal;

    private RaycastHit hit;

    [Header("Bounds")]
    public bool showBounds = true;

    public Color wireColor = new Color(1, 1, 1, 0.25f);
    public Color boundsColor = new Color(0, 0, 1, 0.35f);

    public Vector3 rayOffset = new Vector3(0, 50, 0);

    public List<Bounds> bounds = new List<Bounds>();

    private void Start()
    {
    }

    private void OnDrawGizmosSelected()
    {
        if (showBounds)
        {
            for (int b = 0; b < bounds.Count; b++)
            {
                Gizmos.color = wireColor;
                // The box is drawn one unit tall at the height where rays start, not where they
                // land.
                Gizmos.DrawWireCube(transform.position + rayOffset + bounds[b].offset, new Vector3(bounds[b].box.x * 2, 1, bounds[b].box.y * 2));

                Gizmos.color = boundsColor;
                Gizmos.DrawCube(transform.position + rayOffset + bounds[b].offset, new Vector3(bounds[b].box.x * 2, 1, bounds[b].box.y * 2));
            }
        }

        if (visualizeRays)
        {
            for (int b = 0; b < bounds.Count; b++)
            {
                // Generate appends to lastRays and lastHits together, so index i refers to the
                // same ray in both.
                for (int i = 0; i < bounds[b].lastRays.Count; i++)
                {
                    Gizmos.color = wireColor;
                    Gizmos.DrawWireSphere(bounds[b].lastRays[i], 2f);
                    Gizmos.color = boundsColor;
                    Gizmos.DrawSphere(bounds[b].lastHits[i], 3f);
                }
            }
        }
    }

    public void Generate()
    {
        for (int i = 0; i < bounds.Count; i++)
        {
            bounds[i].lastRays.Clear();
            bounds[i].lastHits.Clear();

            for(int j = 0; j < bounds[i].lastObjects.Count; j++)
            {
                // DestroyImmediate is required because this also runs in edit mode, where Unity
                // does not allow deferred Destroy.
                DestroyImmediate(bounds[i].lastObjects[j]);
            }

            bounds[i].lastObjects.Clear();
        }

        objectsCount = 0;

        for (int b = 0; b < bounds.Count; b++)
        {
            for (int i = 0; i < bounds[b].raysCount; i++)
            {
                Vector3 offset = new Vector3(Random.Range(-bounds[b].box.x, bounds[b].box.x), 0, Random.Range(-bounds[b].box.y, bounds[b].box.y)) + rayOffset + bounds[b].offset;

                // A ray that hits nothing in rayMask adds no record and no object, so a rectangle
                // can yield fewer objects than raysCount; objectsCount counts hits only.
                if (Physics.Raycast(transform.position + offset, Vector3.down, out hit, Mathf.Infinity, rayMask))
                {
                    bounds[b].lastRays.Add(transform.position + offset);
                    bounds[b].lastHits.Add(hit.point);

                    objectsCount++;

                    Quaternion rotation;
                    // The integer Random.Range excludes its upper bound, giving 0 to Length-1, so
                    // objects needs at least one entry.
                    int objectIndex = Random.Range(0, bounds[b].objects.Length);

                    if (lookAtNormal)
                        rotation = Quaternion.LookRotation(hit.normal);
                    else
                        rotation = bounds[b].objects[objectIndex].transform.rotation;

                    // The object is lifted hitOffset units off the surface along its normal and
                    // parented under this rectangle's parent.
                    var temp = Instantiate(bounds[b].objects[objectIndex], hit.point + hit.normal * bounds[b].hitOffset, 
                        rotation, bounds[b].parent);

                    bounds[b].lastObjects.Add(temp);
                }
            }
        }
    }
}
