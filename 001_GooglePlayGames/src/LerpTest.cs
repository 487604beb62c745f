/*
 * Moves target around a closed loop of points. value grows by speed per second, each point owns
 * 0.1 of value, and target is placed by lerping between the previous point and the current one.
 */
using UnityEngine;

public class LerpTest : MonoBehaviour {

    public float value, speed;

    public Transform target;
    public Transform[] points;

    // Update is called once per frame
    void Update () {
		
        value += Time.deltaTime * speed;
        
        // value wraps back into the range 0 to points.Length/10; for example, 5 points give a
        // length of 0.5.
        float length = points.Length / 10f;
        float buff = 0;

        if (value < 0)
        {
            buff = length + value;
            value = buff;
        }

        buff = 0;

        if (value > length)
        {
            buff = value - length;
            value = buff;
        }
        
        // Example with 5 points and value 0.23: the indices are 1 and 2 and the lerp is 0.3. At
        // value 0.03 the previous index wraps from -1 to 4, which closes the loop.
        target.position = Vector3.Lerp(points[CalculateIndex(-1)].position, points[CalculateIndex(0)].position, CalculateLerp());
    }
    
    private float CalculateLerp()
    {
        float lerp = (value - (CalculateIndex(0) / 10f)) * 10;
        return lerp;
    }

    private int CalculateIndex(int v)
    {
        int i = Mathf.FloorToInt((value * 10) + v);

        int b = 0;

        if (i < 0)
        {
            b = points.Length + i;
            i = b;
        }

        b = 0;

        if (i > points.Length)
        {
            b = i - points.Length;
            i = b;
        }

        i = Mathf.Clamp(i, 0, points.Length - 1);

        return i;
    }
}
