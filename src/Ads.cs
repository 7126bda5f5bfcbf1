using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no behaviour; ads are shown from Colliders.GameOver.
/// </summary>
public class Ads : MonoBehaviour
{
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
     
    }
}
