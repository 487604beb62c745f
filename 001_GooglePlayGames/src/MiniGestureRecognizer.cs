using UnityEngine;

/// <summary>
/// Records a single swipe direction per touch gesture from the first touch.
/// </summary>
public class MiniGestureRecognizer: MonoBehaviour
{
    public enum SwipeDirection
    {
        Up,
        Down,
        Right,
        Left
    }
    public SwipeDirection Swipe;

    bool swiping = false; //Swiping started, but not ended
    bool eventSent = false; //Event of swiping has been sent, ignore movements until swiping ends

    Vector2 lastPosition; //Last position of touch, used to determine direction

    void Update()
    {
        if (Input.touchCount == 0)
            return;

        // A frame with no movement is taken as the end of the gesture, so holding the finger still
        // also resets it and lets a new swipe be detected.
        if (Input.GetTouch(0).deltaPosition.sqrMagnitude != 0) //If there's movement, but swipe isn't detected
        {
            if (!swiping) //If swiping isn't detected yet, start detecting it
            {
                swiping = true;
                lastPosition = Input.GetTouch(0).position;
            }
            else if (!eventSent) //If swiping is detected, but event isn't sent
            {
                Vector2 delta = Input.GetTouch(0).position - lastPosition;
                // The dominant axis decides; equal magnitudes count as vertical, and zero movement
                // as Down.
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                {
                    if (delta.x > 0)
                        Swipe = SwipeDirection.Right;
                    else
                        Swipe = SwipeDirection.Left;
                }
                else
                {
                    if (delta.y > 0)
                        Swipe = SwipeDirection.Up;
                    else
                        Swipe = SwipeDirection.Down;
                }

                eventSent = true;
            }
        }
        else //If there's no movement, so user released his mouse
        {
            swiping = false;
            eventSent = false;
        }
    }
}
