/*
 * Fades a tree's material while the player is behind it. Each frame it probes a circle at the
 * tree's x and the player's y. While something on overlapMask is inside the circle, a _Blend value
 * rises toward blendLimits.y; otherwise it falls. On the first overlap the material slot gets its
 * own copy of defaultMaterial, and when the blend falls to 0 the shared default material is put
 * back.
 */
using UnityEngine;

public class TreeFade : MonoBehaviour {

    public Material defaultMaterial;
    public int materialIndex;
    public AnimationCurve fadeCurve;
    public float fadeSpeed;
    [Header("Physics Overlap")]
    public float overlapRadius;
    public LayerMask overlapMask;
    private Collider2D c;
    private float t;
    private Renderer r;
    private bool check;
    public Vector2 blendLimits = new Vector2(0, 0.85f);
    private GameManager manager;

    void Start()
    {
        manager = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update () {

        // Nothing runs until the GameManager found in Start has a player.
        if (manager.player)
        {
            r = GetComponent<Renderer>();
            c = Physics2D.OverlapCircle(new Vector2(transform.position.x, manager.player.transform.position.y), overlapRadius, overlapMask);

            if (c)
            {
                if (!check)
                {
                    check = true;
                    Material[] materials = r.materials;
                    materials[materialIndex] = new Material(defaultMaterial);
                    r.materials = materials;
                }

                // Example: fadeSpeed 2 at 50 fps adds 0.04 per frame, so t reaches the 0.85 cap
                // after about 22 frames.
                t += Time.deltaTime * fadeSpeed;
                t = Mathf.Clamp(t, blendLimits.x, blendLimits.y);
                r.materials[materialIndex].SetFloat("_Blend", t);

            }
            
            else
            {
                if (check)
                {
                    check = false;
                }
                
                t -= Time.deltaTime * fadeSpeed;
                t = Mathf.Clamp(t, blendLimits.x, blendLimits.y);

                // t becomes exactly 0 only through the clamp, so the default material is restored
                // only when blendLimits.x is 0.
                if (t == 0)
                {
                    Material[] materials = r.materials;
                    materials[materialIndex] = defaultMaterial;
                    r.materials = materials;
                }

                r.materials[materialIndex].SetFloat("_Blend", t);
            }
        }
    }
}
