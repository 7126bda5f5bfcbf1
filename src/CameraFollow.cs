/*
 * Keeps the main camera three units above the player each frame, at z of -10.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform player;
    void Start()
    {
       
    }
    void Update()
    {
        Camera.main.transform.position = new Vector3(player.position.x, player.position.y + 3, -10);
    }
}
