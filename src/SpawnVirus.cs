/*
 * Fills the level with viruses above the player. Each spawn picks one of five prefabs at random,
 * places it at a random x and the current height y, then raises y for the next one.
 */
using UnityEngine;

public class SpawnVirus : MonoBehaviour
{
    public GameObject VirusBlue, VirusPurple, VirusGreen, VirusRed, VirusGrowing;
    int RandomVirus;
    float y = 15f;
    GameObject[] gCount;

    void Spawn()
    {
        RandomVirus = Random.Range(0, 5);
        if (RandomVirus == 0)
        {
            Instantiate(VirusBlue, new Vector3(Random.Range(-3.7f, 3.7f), y, 0), Quaternion.identity);
        }
        else if (RandomVirus == 1)
        {
            Instantiate(VirusRed, new Vector3(Random.Range(-3.7f, 3.7f), y, 0), Quaternion.identity);
        }
        else if (RandomVirus == 2)
        {
            Instantiate(VirusGreen, new Vector3(Random.Range(-3.7f, 3.7f), y, 0), Quaternion.identity);
        }
        else if (RandomVirus == 3)
        {
            Instantiate(VirusPurple, new Vector3(Random.Range(-3.7f, 3.7f), y, 0), Quaternion.identity);
        }
        else if (RandomVirus == 4)
        {
            Instantiate(VirusGrowing, new Vector3(Random.Range(-3.6f, 3.6f), y + 1, 0), Quaternion.identity);
        }
        
        y += Random.Range(2.8f, 4.5f);
    }
    void Start()
    {
      
    }

    void Update()
    {
        gCount = GameObject.FindGameObjectsWithTag("Virus");
        // While 25 or fewer Virus-tagged objects exist, every frame schedules another Spawn half a
        // second later. Several spawns can therefore be queued before the count catches up.
        if (gCount.Length <= 25)
        {
            Invoke("Spawn", 0.5f);
        }
    }
}
