/*
 * Handles the player's death and the game-over screen. Touching an object tagged "Engel" or
 * "Virus" plays the death animation and sound (the sound only once), saves a new best score, and
 * turns the collider into a trigger so the body falls through. It also clears the shared
 * CanGainScore flag, which Fly reads to stop climbing and scoring. A coroutine waits 1.5 seconds,
 * freezes the body and shows the game-over canvas, sometimes with an ad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Colliders : MonoBehaviour
{
    public Canvas GameOverCanvas;
    public Text Scoretxt, BestScoretxt;
    public Rigidbody2D rbody;
    public Animation anim;
    public static bool CanGainScore;
    bool isPlayed, isDead;
    int AdsOrder; bool AdisReady;
    public AudioClip DieSfx;

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Engel" || coll.gameObject.tag == "Virus")
        {
            if (anim.isPlaying == false)
            {
                anim.Play("Die");
            }
            if (GetComponent<AudioSource>().isPlaying == false && isPlayed == false)
            {
                GetComponent<AudioSource>().PlayOneShot(DieSfx);
                isPlayed = true;
            }
            // PlayerPrefs.GetFloat returns 0 for a missing key, so the first positive score is
            // always saved.
            if (Fly.Score > PlayerPrefs.GetFloat("BestScore"))
                PlayerPrefs.SetFloat("BestScore", Fly.Score);

            GetComponent<Collider2D>().isTrigger = true;
            rbody.gravityScale = 8f;
            StartCoroutine(OverMenu());
            transform.position = new Vector3(0, transform.position.y, transform.position.z);
            CanGainScore = false;
        }
    }
    public void Home()
    {
        Application.LoadLevel(0);
    }
    public void Again()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
    public void Rate()
    {
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.SelteRix.MrVirus");
    }
    IEnumerator OverMenu()
    {
        AdisReady = true;
        yield return new WaitForSeconds(1.5f);
        rbody.isKinematic = true;
        GameOver();
    }
    public void GameOver()
    {
        // The integer Random.Range excludes its upper bound, so AdsOrder is 0 to 4 and about one
        // game over in five shows an ad.
        AdsOrder = Random.Range(0, 5);
        Debug.Log(AdsOrder);
        if (AdsOrder == 1 && AdisReady == true)
        {
            Advertisement.Show(null, null);
        }
        GameOverCanvas.enabled = true;
        Scoretxt.text = "SCORE\n" + Fly.Score.ToString("N0");
        BestScoretxt.text = "BEST SCORE\n" + PlayerPrefs.GetFloat("BestScore").ToString("N0");
    }
    void Start()
    {
        AdisReady = false;
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        AdsOrder = 8; isPlayed = false;
    }
    void Update()
    {
       
    }
}
