using UnityEngine;

/// <summary>
/// Holds no behaviour yet; both methods are empty.
/// </summary>
public class Pak38Human : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
