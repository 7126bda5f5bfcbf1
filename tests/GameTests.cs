// The game through the scenes example/ builds: what a player can do, and the rules it rests on. The
// engine's state is static: the tests stay in this one class, which xunit runs one at a time.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from the menu: the constructor captures console output, clears preferences,
/// resets time scale and the random source, and loads level 0 through Program.Start. Tests then
/// play through Program.Do commands, read components by object name through Find, and compare
/// texts, sprites, positions and printed lines against the game's rules. Hit and GameOver drop
/// tagged copies of a virus prefab onto the player to cause collisions, and Draws fixes integer
/// draws so the ad chance can be forced.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Output is captured per test, so the regex counts see only this test's printing.
        System.Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        // A test that ends paused leaves timeScale at 0, which would make deltaTime 0 and freeze
        // the next test.
        Time.timeScale = 1f;
        // Restores real draws after OneGameOverInFiveShowsAnAd has put Draws in place.
        Random.source = new System.Random();
        Program.Start();
    }

    static T Get<T>(string name) where T : Component => Program.Find(name).GetComponent<T>();

    static Vector3 Player => Get<Transform>("Player").position;

    /// <summary>
    /// A value tuple, so Assert.Equal compares time scale, sprite name and text together.
    /// </summary>
    static object PauseState => (Time.timeScale, Get<Button>("Pause_Resume").image.sprite.name, Get<Text>("PauseTxt").text);

    static void Do(params string[] commands) => commands.ToList().ForEach(Program.Do);

    // Puts a virus of each tag on the player, and runs a frame.
    static void Hit(params string[] tags)
    {
        foreach (string tag in tags)
            Object.Instantiate(Get<SpawnVirus>("Spawner").VirusBlue, Player, Quaternion.identity).tag = tag;
        Engine.Frame();
    }

    static void GameOver()
    {
        Do("click Play", "wait 1");
        Hit("Virus");
        // HitEndsTheRunAndGameOverMenuFollows shows the menu appears between 1.4 and 1.6 seconds
        // after the hit, so 1.6 is enough.
        Do("wait 1.6");
    }

    class Draws(int value) : System.Random
    {
        /// <summary>
        /// Only Next(min, max) is overridden, so integer Random.Range returns value while float
        /// Range still draws from NextDouble.
        /// </summary>
        public override int Next(int min, int max) => value;
    }

    /// <summary>
    /// The rows mark the league edges: 50 is still silver, 50.4 already gold yet shows as 50, and
    /// 801 gives no league name; EndsWith checks only the text's tail.
    /// </summary>
    [Theory]
    [InlineData(20f, "BEGINNER LEAGUE\n20", 41, 41, 41)]
    [InlineData(50f, "SILVER LEAGUE\n50", 170, 170, 170)]
    [InlineData(50.4f, "★GOLD LEAGUE\n50", 255, 145, 3)]
    [InlineData(150f, "★ELITE LEAGUE\n150", 190, 90, 235)]
    [InlineData(200f, "★LEGEND LEAGUE\n200", 18, 226, 74)]
    [InlineData(800f, "★MASTER LEAGUE\n800", 26, 174, 245)]
    [InlineData(801f, "\n801", 245, 41, 41)]
    public void MenuShowsBestScoreInItsLeague(float best, string text, byte r, byte g, byte b)
    {
        PlayerPrefs.SetFloat("BestScore", best);
        // The menu is rebuilt so it reads the preference set just above.
        Program.Start();
        Assert.EndsWith(text, Get<Text>("BestScore").text);
        Assert.Equal(new Color32(r, g, b, 255), Get<Text>("BestScore").color);
    }

    [Theory]
    [InlineData(1, 1f, "SoundON")]
    [InlineData(2, 0f, "SoundOFF")]
    public void SoundSetTogglesAndBothScenesTakeItUp(int clicks, float volume, string sprite)
    {
        // One click turns the sound preference and menu volume to 1, a second click to 0; both
        // scenes then take that value on their next load.
        Do(Enumerable.Repeat("click SoundSet", clicks).ToArray());
        Assert.Equal((volume, volume), (PlayerPrefs.GetInt("Sound"), Get<AudioSource>("Menu").volume));
        Program.Start();
        Assert.Equal(sprite, Get<Button>("SoundSet").image.sprite.name);
        Do("click Play");
        Assert.Equal((volume, volume), (Get<AudioSource>("Player").volume, Get<AudioSource>("Music").volume));
        Do("click Pause_Resume", "click Pause_Resume");
        // After pause and resume the music plays at 0.8 of the sound volume, so 0 stays 0.
        Assert.Equal(volume * 0.8f, Get<AudioSource>("Music").volume);
    }

    [Fact]
    public void PlayLoadsGameAndScoreRises()
    {
        Do("click Play", "wait 2");
        // The click frame plus 120 frames gives a score text of "2".
        Assert.Equal((1, "2"), (Application.loadedLevel, Get<Text>("MainScore").text));
    }

    [Fact]
    public void RateOpensStorePageFromBothMenus()
    {
        Do("click Rate");
        GameOver();
        Do("click Rate");
        Assert.Equal(2, Regex.Matches(output.ToString(), "open URL: http://play.google.com/store/apps/").Count);
    }

    [Fact]
    public void InfoSlidesInAndBackIgnoringTapsWhileAClipPlays()
    {
        // InfoBack right after Info is ignored while the 0.5 s infoDrag clip plays; after 30 more
        // frames time is past its end, so InfoBack plays infoDragBack and the Info right after it
        // is ignored.
        Do("click Info", "click InfoBack");
        Assert.Equal("infoDrag", Get<Animation>("Menu").clip);
        Do("wait 0.5", "click InfoBack", "click Info");
        Assert.Equal("infoDragBack", Get<Animation>("Menu").clip);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Do("click Quit");
        Assert.True(Engine.Quit);
    }

    [Theory]
    [InlineData(0f, 6f)]
    [InlineData(50f, 7f)]
    [InlineData(150f, 9f)]
    [InlineData(400f, 10f)]
    [InlineData(600f, 12f)]
    [InlineData(800f, 13f)]
    public void FlightSpeedRisesWithHeight(float y, float speed)
    {
        Do("click Play");
        Get<Transform>("Player").position = new Vector3(0, y, 0);
        Do("wait 0.1");
        // Velocity is exact because gravityScale 0 means physics never changes it; the rows are
        // the heights where speed steps up.
        Assert.Equal(speed, Get<Rigidbody2D>("Player").velocity.y);
    }

    [Fact]
    public void PauseStopsTheGameAndResumeGoesOn()
    {
        Do("click Play", "wait 1", "click Pause_Resume");
        // While paused, timeScale 0 makes deltaTime 0, so neither the position nor the score may
        // change over the next second.
        var paused = (Player, Fly.Score);
        Do("wait 1");
        Assert.Equal((paused, (0f, "Resume", "GAME PAUSED")), ((Player, Fly.Score), PauseState));
        Do("click Pause_Resume", "wait 0.5");
        Assert.Equal((1f, "Pause", ""), PauseState);
        Assert.True(Fly.Score > paused.Score);
    }

    [Theory]
    [InlineData(900, 1000, 2)]
    [InlineData(100, 1000, -2)]
    [InlineData(900, 1830, 0)]
    public void TouchSteersToItsSideButNotNearTheTopAndCameraFollows(int x, int y, int moved)
    {
        Do("click Play", $"touch {x} {y} 0.2");
        // Precision 0 rounds both sides, so a touch at x 900 of the 1080 wide screen must move the
        // player to about 2, at 100 to about -2, and one at y 1830 not at all.
        Assert.Equal(moved, Player.x, 0);
        Assert.Equal(new Vector3(Player.x, Player.y + 3, -10), Camera.main.transform.position);
    }

    [Fact]
    public void SpawnerPlacesVirusesUpwardWhileTwentyFiveOrFewerLive()
    {
        Do("click Play", "wait 1.5");
        GameObject[] viruses = GameObject.FindGameObjectsWithTag("Virus");
        // A VirusGrowing sits one unit higher than its slot, so that unit is taken off before the
        // spacing is checked.
        float[] ys = viruses.Select(v => v.transform.position.y - (v.name == "VirusGrowing" ? 1 : 0)).ToArray();
        Assert.Equal(15f, ys[0]);
        Assert.All(ys.Zip(ys.Skip(1), (low, high) => high - low), step => Assert.InRange(step, 2.79f, 4.51f));
        Assert.All(viruses, v => Assert.InRange(v.transform.position.x, -3.7f, 3.7f));
        // Keeps the first 26; none are added at 26, but once one is removed to leave 25, spawning
        // resumes.
        Engine.Objects.RemoveAll(viruses.Skip(26).Contains);
        Do("wait 0.6");
        Assert.Equal(26, GameObject.FindGameObjectsWithTag("Virus").Length);
        Engine.Objects.Remove(viruses[0]);
        Do("wait 0.6");
        Assert.True(GameObject.FindGameObjectsWithTag("Virus").Length > 25);
    }

    [Fact]
    public void VirusLeavingTheViewGoesAfterADelay()
    {
        Do("click Play", "wait 0.6");
        GameObject virus = GameObject.FindGameObjectsWithTag("Virus")[0];
        // Placed inside the view first so the renderer counts as visible; the move far below then
        // raises OnBecameInvisible.
        virus.transform.position = new Vector3(3, 8, 0);
        Do("wait 0.1");
        virus.transform.position = new Vector3(3, -100, 0);
        Do("wait 1.4");
        Assert.Contains(virus, Engine.Objects);
        Do("wait 0.2");
        Assert.DoesNotContain(virus, Engine.Objects);
    }

    [Fact]
    public void HitEndsTheRunAndGameOverMenuFollows()
    {
        Do("click Play", "touch 900 1000 0.2", "wait 0.8");
        // Two viruses at once still give a single Die sound, and the player is put back to x 0
        // with gravityScale 8 and its collider turned into a trigger.
        Hit("Virus", "Virus");
        Rigidbody2D body = Get<Rigidbody2D>("Player");
        Assert.Equal(("Die", true, 8f, 0f), (Get<Animation>("Player").clip, Get<Collider2D>("Player").isTrigger, body.gravityScale, Player.x));
        Assert.Single(Regex.Matches(output.ToString(), "sound: Die"));
        Do("wait 1.4");
        Assert.False(Get<Canvas>("GameOverCanvas").enabled || body.isKinematic);
        Do("wait 0.2");
        Assert.True(Get<Canvas>("GameOverCanvas").enabled && body.isKinematic);
        // With no saved best, the run's score of 1 also becomes the best.
        Assert.Equal(("SCORE\n1", "BEST SCORE\n1"), (Get<Text>("Scoretxt").text, Get<Text>("BestScoretxt").text));
    }

    [Fact]
    public void BestScoreIsReplacedOnlyWhenBeaten()
    {
        // A saved best of 50 is kept because the short run in GameOver scores less.
        PlayerPrefs.SetFloat("BestScore", 50);
        GameOver();
        Assert.Equal("BEST SCORE\n50", Get<Text>("BestScoretxt").text);
    }

    [Theory]
    [InlineData("Engel", false)]
    [InlineData("Untagged", true)]
    public void OnlyVirusAndEngelEndTheRun(string tag, bool running)
    {
        Do("click Play");
        // An Untagged copy still collides but leaves scoring on; an Engel one ends the run like a
        // Virus.
        Hit(tag);
        Assert.Equal(running, Colliders.CanGainScore);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void OneGameOverInFiveShowsAnAd(int draw, bool shown)
    {
        // An integer draw of 1 shows the ad and 0 does not; the printed line must carry the game
        // id the game initialised with.
        Random.source = new Draws(draw);
        GameOver();
        Assert.Equal(shown, output.ToString().Contains("ad shown for game YOUR_UNITY_ADS_GAME_ID"));
    }

    [Theory]
    [InlineData("Home", 0)]
    [InlineData("Again", 1)]
    public void GameOverMenuLeadsHomeOrAgain(string button, int level)
    {
        GameOver();
        Do("click " + button);
        // Home returns to level 0 with scoring off; Again reloads level 1 with scoring on.
        Assert.Equal((level, level == 1), (Application.loadedLevel, Colliders.CanGainScore));
    }
}
