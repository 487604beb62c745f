using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: starts from an empty engine, and builds objects as a scene file would.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineHost.Reset();
    }

    protected static T Make<T>(string name = null, Component parent = null) where T : Component
    {
        GameObject g = new GameObject(name ?? typeof(T).Name, typeof(T) == typeof(RectTransform) ? typeof(RectTransform) : typeof(Transform));
        if (parent != null)
            g.transform.parent = parent.transform;
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    protected static AnimationCurve Curve(float t0, float v0, float t1, float v1)
    {
        return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
    }
}
