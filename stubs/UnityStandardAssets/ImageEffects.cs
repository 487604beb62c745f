// Stand-in for Unity Standard Assets image effects (UnityStandardAssets.ImageEffects): components with nothing but enabled.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
    }

    public class FastMobileBloom : MonoBehaviour
    {
    }

    public class SunShafts : MonoBehaviour
    {
    }
}
