/*
 * Destroys this object 1.5 seconds after it leaves every camera's view.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyWhenInvisible : MonoBehaviour
{
    void OnBecameInvisible()
    {
        Destroy(gameObject, 1.5f);
    }
    void Start()
    {
    }
    void Update()
    {
     
    }
}
