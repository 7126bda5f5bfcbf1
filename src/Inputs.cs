/*
 * Steers the player sideways by touch. Each touch outside a top strip sets horizontal velocity to
 * plus or minus 10 and keeps the vertical velocity. With several touches, the last one processed
 * in the frame decides the direction.
 */
using UnityEngine;

public class Inputs : MonoBehaviour
{
    private float LRSpeed = 10;
    public Rigidbody2D rbody;
   
    void Start()
    {
      
    }
    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            if (Input.touchCount > 0)
            {
                // Touches within 96 pixels of the top edge are ignored, since touch y is measured
                // from the bottom of the screen.
                if (touch.position.y <= Screen.height - 96)
                {
                    if (touch.position.x >= Screen.width / 2)
                    {
                        rbody.velocity = new Vector3(LRSpeed, rbody.velocity.y, 0f);
                    }
                    else
                    {
                        if (Input.touchCount > 0)
                        {
                            if (touch.position.y <= Screen.height - 96)
                            {
                                if (touch.position.x <= Screen.width / 2)
                                {
                                    rbody.velocity = new Vector3(-LRSpeed, rbody.velocity.y, 0f);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
