/*
 * Each frame, moves this object to where an endless ray from rayPoint along rayDirection first
 * hits rayMask.
 */
using UnityEngine;

public class TwoDRaycast : MonoBehaviour {

    public Transform rayPoint;
    public Vector2 rayDirection;
    public LayerMask rayMask;
    private RaycastHit2D hit;
    void Start()
    {
        
    }
    void Update()
    {
        hit = Physics2D.Raycast(rayPoint.position, rayDirection, Mathf.Infinity, rayMask);
        transform.position = hit.point;
    }
}
