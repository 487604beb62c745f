/*
 * Slides a row of items so the entry at index sits at startPosition, with entries xOffset apart,
 * and wraps index at either end.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Selector : MonoBehaviour {

    public RectTransform[] prefabs;
    public Vector2 startPosition;
    public float xOffset;
    public int index;

    public float speed = 30;
    public float smooth = 10;

    private float offset;
    private Vector3 newPos;

    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update () {
        // Easing happens in two stages: newPos moves toward the target at a constant speed, then
        // the real position eases toward newPos.
        newPos = Vector3.MoveTowards(newPos, startPosition + new Vector2(offset, 0), Time.deltaTime * speed);
        transform.localPosition = Vector2.Lerp(transform.localPosition, newPos, Time.deltaTime * smooth);
    }

    public void SetScrollValue(float value)
    {
        // For example, a value of 1 gives 1.5, which rounds to index 2.
        index = Mathf.RoundToInt(value * 1.5f);
        offset = xOffset * index;
    }

    public void ChangeValue(bool left)
    {
        if (left)
        {
            if(index != 0)
            {
                index--;
                offset = offset - xOffset;
            }
            else
            {
                // Stepping left from the first entry jumps to the last one.
                index = prefabs.Length - 1;
                offset = xOffset * index;
            }
        }
        else
        {
            if (index != prefabs.Length-1)
            {
                index++;
                offset = offset + xOffset;
            }
            else
            {
                // Stepping right from the last entry returns to the first, at zero offset.
                index = 0;
                offset = 0;
            }
        }
    }
}
