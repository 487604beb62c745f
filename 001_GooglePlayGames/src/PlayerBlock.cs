/*
 * Keeps this object at offset from the tank but moves it only forward along x. The tank is looked
 * up in Awake or, if it appears later, in Update.
 */
using UnityEngine;

public class PlayerBlock : MonoBehaviour {

    Transform player;
    public Vector3 offset;
    float prevX;
    Vector3 newPos;
    /// <summary>
    /// Ensures the one-time snap to the player happens once, whether in Awake or in the first
    /// Update that finds a tank.
    /// </summary>
    bool awaked;

    void Awake()
    {
        if (!player)
        {
            if (FindObjectOfType<TankController>())
            {
                player = FindObjectOfType<TankController>().transform;
            }
        }
        if (player)
        {
            prevX = player.position.x;
            newPos = player.position + offset;
            transform.position = player.position + offset;
            awaked = true;
        }
    }

    void Update()
    {
        if (!player)
        {
            if (FindObjectOfType<TankController>())
            {
                player = FindObjectOfType<TankController>().transform;
            }
        }
        if (player)
        {
            if (!awaked)
            {
                awaked = true;
                prevX = player.position.x;
                newPos = player.position + offset;
                transform.position = player.position + offset;
            }
            else
            {
                // Example: the tank at x 5 backs up to 4 and then moves to 4.5. newPos becomes 4.5
                // plus offset, which is behind the current position, so the block stays where it
                // is.
                if (player.position.x > prevX)
                {
                    newPos = player.position + offset;
                }
                if (newPos.x > transform.position.x)
                {
                    transform.position = newPos;
                }
                prevX = player.position.x;
            }
        }
    }
}
