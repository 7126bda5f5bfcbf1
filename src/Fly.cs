/*
 * Drives the player's automatic climb, the score and the pause control. While
 * Colliders.CanGainScore is true, Update sets the upward velocity and adds elapsed seconds to the
 * static Score, which Colliders reads at game over. Start resets both. Climb speed rises in steps
 * with height.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fly : MonoBehaviour
{
    private float fSpeed = 6f;
    public Transform Player;
    public Rigidbody2D rbody;
    public static float Score;
    public TrailRenderer trail;
    public Text MainScore;
    public Button PauseButton;
    public Sprite Pause;
    public Sprite Resume;
    public Text PauseTxt;
    public AudioSource ses;

    /// <summary>
    /// Toggles the time scale between 1 and 0, and does nothing at any other scale. On resume,
    /// volume returns to 0.8 only if the Sound preference is 1.
    /// </summary>
    public void Pause_Resume()
    {
        if (Time.timeScale == 1)
        {
            Time.timeScale = 0;
            PauseButton.image.sprite = Resume;
            PauseTxt.text = "GAME PAUSED";
            ses.volume = 0f;
        }
        else if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            PauseButton.image.sprite = Pause;
            PauseTxt.text = string.Empty;
            ses.volume = PlayerPrefs.GetInt("Sound") == 1 ? 0.8f : 0f;
        }
    }
    void Awake()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            GetComponent<AudioSource>().volume = 1f;
            ses.volume = 1f;
        }
        else if (PlayerPrefs.GetInt("Sound") == 0)
        {
            GetComponent<AudioSource>().volume = 0f;
            ses.volume = 0f;
        }
    }
    void Start()
    {
        Score = 0;
        trail.sortingLayerName = "Player";
        trail.sortingOrder = 0;
        Colliders.CanGainScore = true;
    }
    void Update()
    {
        MainScore.text = Score.ToString("N0");
        if (Colliders.CanGainScore == true)
        {
            rbody.velocity = new Vector3(0, fSpeed, 0);
            // Time.deltaTime is 0 while the time scale is 0, so pausing also freezes the score.
            Score += Time.deltaTime;
        }

        // The checks run in ascending order, so the last matching threshold wins: at y 400, speed
        // is set to 7, then 9, then 10.
        if (Player.position.y >= 50)
        {
            fSpeed = 7;
        }
        if (Player.position.y >= 150)
        {
            fSpeed = 9;
        }
        if (Player.position.y >= 350)
        {
            fSpeed = 10;
        }
        if (Player.position.y >= 600)
        {
            fSpeed = 12;
        }
        if (Player.position.y >= 800)
        {
            fSpeed = 13;
        }
    }
}
