/*
 * Runs the main menu. It applies the saved Sound preference to the menu audio and sound button,
 * and labels the best score with a league name and colour. Its buttons play, rate, show or hide
 * the info panel, toggle sound and quit. The Sound key is shared with Fly, which reads it to set
 * in-game volume.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Animation anim;
    public Text BestScore;
    public Button SoundButton;
    public Sprite SoundON,SoundOFF;

    /// <summary>
    /// Only the values 1 and 0 change anything here. An unset Sound key reads as 0, so sound starts
    /// off until the player toggles it.
    /// </summary>
    void Awake()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            GetComponent<AudioSource>().volume = 1f;
            SoundButton.image.sprite = SoundON;
        }
        else if (PlayerPrefs.GetInt("Sound") == 0)
        {
            GetComponent<AudioSource>().volume = 0f;
            SoundButton.image.sprite = SoundOFF;
        }
        // Each league range excludes its lower bound except the first, so 20 is Beginner and 21 is
        // Silver. Because the score is a float, 20.4 stays Beginner but displays as 20. A best
        // score below 0 or above 10000 matches no branch, and the text keeps its current value.
        if (PlayerPrefs.GetFloat("BestScore") >= 0 && PlayerPrefs.GetFloat("BestScore") <= 20)
        {
            BestScore.color = new Color32(41, 41, 41, 255);
            BestScore.text = "Beginner League\n".ToUpper() + PlayerPrefs.GetFloat("BestScore").ToString("N0");
        }
        else if (PlayerPrefs.GetFloat("BestScore") > 20 && PlayerPrefs.GetFloat("BestScore") <= 50)
        {
            BestScore.color = new Color32(170, 170, 170, 255);
            BestScore.text = "Silver League\n".ToUpper() + PlayerPrefs.GetFloat("BestScore").ToString("N0");
        }
        else if (PlayerPrefs.GetFloat("BestScore") > 50 && PlayerPrefs.GetFloat("BestScore") <= 100)
        {
            BestScore.color = new Color32(255, 145, 3, 255);
            BestScore.text = "★Gold League\n".ToUpper() + PlayerPrefs.GetFloat("BestScore").ToString("N0");
        }
        else if (PlayerPrefs.GetFloat("BestScore") > 100 && PlayerPrefs.GetFloat("BestScore") <= 150)
        {
            BestScore.color = new Color32(190, 90, 235, 255);
            BestScore.text = "★Elite League\n".ToUpper() + PlayerPrefs.GetFloat("BestScore").ToString("N0");
        }
        else if (PlayerPrefs.GetFloat("BestScore") > 150 && PlayerPrefs.GetFloat("BestScore") <= 200)
        {
            BestScore.color = new Color32(18, 226, 74, 255);
            BestScore.text = "★Legend League\n".ToUpper() + PlayerPrefs.GetFloat("BestScore").ToString("N0");
        }
        else if (PlayerPrefs.GetFloat("BestScore") > 200 && PlayerPrefs.GetFloat("BestScore") <= 800)
        {
            BestScore.color = new Color32(26, 174, 245, 255);
            BestScore.text = "★Master League\n".ToUpper() + PlayerPrefs.GetFloat("BestScore").ToString("N0");
        }
        else if (PlayerPrefs.GetFloat("BestScore") > 800 && PlayerPrefs.GetFloat("BestScore") <= 10000)
        {
            BestScore.color = new Color32(245, 41, 41, 255);
            BestScore.text = "★Mr.Anti-Virus\n".ToUpper() + PlayerPrefs.GetFloat("BestScore").ToString("N0");
        }
    }
    public void Play()
    {
        Application.LoadLevel(1);
    }
    public void Rate()
    {
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.SelteRix.MrVirus");
    }
    public void Info()
    {
        // A tap is ignored while any animation plays, so a tap during the slide cannot restart or
        // reverse it.
        if(anim.isPlaying==false)
        {
            anim.Play("infoDrag");
        }
    }
    public void SoundSet()
    {
        // Flips the stored preference between 1 and 0 and updates the audio and icon to match. A
        // stored value other than 0 or 1 is left unchanged.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            PlayerPrefs.SetInt("Sound", 0);
            GetComponent<AudioSource>().volume = 0f;
            SoundButton.image.sprite = SoundOFF;
        }
        else if (PlayerPrefs.GetInt("Sound") == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
            GetComponent<AudioSource>().volume = 1f;
            SoundButton.image.sprite = SoundON;
        }
    }
    public void InfoBack()
    {
        if (anim.isPlaying == false)
        {
            anim.Play("infoDragBack");
        }
    }
    public void Quit()
    {
        Application.Quit();
    }
    void Start()
    {

    }
    void Update()
    {
        
    }
}
