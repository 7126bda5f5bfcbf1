// The start, the host's part: builds the menu (scene 0) and the game (scene 1) from the scripts with
// blank placeholders for art and sound, runs frames on typed commands, prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes as live objects wired to the game scripts, then drives the engine from
/// console commands and prints a text view after each one. Start puts the scene builders into
/// Engine.Scenes and asks for level 0, and the first Engine.Frame clears the objects, runs the
/// builder and sends Awake then Start to everything it made. Do turns a typed line into a button
/// press, a held touch or idle frames. Show reads texts, buttons, animations and, in the game
/// scene, the player and camera back out. The tests reuse Start, Do and Find as their own driver.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        Show();
        // Show runs as the loop's step, so it follows every command; the loop ends at end of input
        // or once Engine.Quit is set, and Quit is checked before reading so a quit ends without
        // waiting for another line.
        for (string line; !Engine.Quit && (line = Console.ReadLine()) != null; Show())
            Do(line);
    }

    public static void Start()
    {
        Engine.Scenes[0] = Menu;
        Engine.Scenes[1] = Game;
        // LoadLevel only records the level as pending; the scene is built inside the next Frame,
        // so without this Frame the first Show would print nothing from the menu.
        Application.LoadLevel(0);
        Engine.Frame();
    }

    // click NAME | touch X Y SECONDS | wait SECONDS
    public static void Do(string line)
    {
        // Empty entries are dropped so extra spaces don't count as words in the length checks;
        // numbers parse with the invariant culture, so "0.2" reads the same on any locale.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Func<int, float> number = i => float.Parse(w[i], CultureInfo.InvariantCulture);
        if (w.Length == 2 && w[0] == "click")
        {
            // A button is found by its handler's method name, so "click Play" presses the one
            // wired to main.Play; an unknown name finds nothing and ?. skips the press, but a
            // frame still runs, which is where a LoadLevel from the handler takes effect.
            Engine.All<Button>().FirstOrDefault(b => b.onClick.Method.Name == w[1])?.onClick();
            Engine.Frame();
        }
        else if (w.Length == 4 && w[0] == "touch")
        {
            // The touch is held for every frame of the run, for example "touch 900 1000 0.2" gives
            // round(0.2 * 60) = 12 frames, and is cleared afterwards so later waits see no touch.
            Input.touches = new[] { new Touch { position = new Vector2(number(1), number(2)) } };
            Engine.Run(number(3));
            Input.touches = new Touch[0];
        }
        else if (w.Length == 2 && w[0] == "wait")
            Engine.Run(number(1));
        else
            Console.WriteLine("commands: click NAME, touch X Y SECONDS, wait SECONDS");
    }

    /// <summary>
    /// Gives null when no live object has the name; with repeated names such as the two walls, the
    /// first one added wins.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    static void Show()
    {
        Console.WriteLine("-- scene " + Application.loadedLevel);
        // A Color32 left unset is all zero, so only texts whose colour was set (non-zero alpha)
        // print one; newlines become " | " to keep each text on one output line.
        foreach (Text t in Engine.All<Text>().Where(t => t.text != ""))
        {
            Color32 c = t.color;
            Console.WriteLine("text " + t.gameObject.name + ": " + t.text.Replace("\n", " | ") + (c.a > 0 ? $" (colour {c.r},{c.g},{c.b})" : ""));
        }
        foreach (Button b in Engine.All<Button>().Where(b => b.image.sprite != null))
            Console.WriteLine("button " + b.gameObject.name + ": " + b.image.sprite.name);
        foreach (Animation a in Engine.All<Animation>().Where(a => a.clip != null))
            Console.WriteLine("animation " + a.gameObject.name + ": " + a.clip + (a.isPlaying ? " (playing)" : ""));
        // The game scene is expected to hold Player, GameOverCanvas and a Camera, which Game
        // always builds.
        if (Application.loadedLevel == 1)
        {
            Vector3 p = Find("Player").transform.position, c = Camera.main.transform.position;
            Console.WriteLine($"player ({p.x:0.00}, {p.y:0.00}), camera ({c.x:0.00}, {c.y:0.00}, {c.z:0})");
            Console.WriteLine("viruses " + GameObject.FindGameObjectsWithTag("Virus").Length + ", game over menu " + (Find("GameOverCanvas").GetComponent<Canvas>().enabled ? "shown" : "hidden"));
        }
    }

    static void Menu()
    {
        var menu = new GameObject("Menu");
        menu.AddComponent<AudioSource>();
        MainMenu main = menu.AddComponent<MainMenu>();
        main.anim = menu.AddComponent<Animation>();
        // Both info clips last half a second; Animation.isPlaying stays true until Time.time
        // passes that end.
        main.anim.clips["infoDrag"] = main.anim.clips["infoDragBack"] = 0.5f;
        main.BestScore = AddText("BestScore");
        main.SoundButton = AddButton(main.SoundSet);
        main.SoundON = new Sprite { name = "SoundON" };
        main.SoundOFF = new Sprite { name = "SoundOFF" };
        // Each button takes its handler's name (Play, Rate, Info, InfoBack, Quit), which is what
        // "click NAME" matches.
        foreach (Action press in new Action[] { main.Play, main.Rate, main.Info, main.InfoBack, main.Quit })
            AddButton(press);
    }

    static void Game()
    {
        var player = new GameObject("Player");
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        // With gravityScale 0 the physics step leaves velocity.y unchanged, so vertical motion
        // comes only from what scripts write into velocity.
        body.gravityScale = 0f;
        player.AddComponent<Collider2D>();
        player.AddComponent<AudioSource>();
        Animation anim = player.AddComponent<Animation>();
        anim.clips["Die"] = 1f;
        Fly fly = player.AddComponent<Fly>();
        player.AddComponent<Inputs>().rbody = body;
        Colliders colliders = player.AddComponent<Colliders>();
        fly.Player = player.transform;
        // Fly, Inputs and Colliders share this one body, so a change made by any of them is seen
        // by the others.
        fly.rbody = colliders.rbody = body;
        fly.trail = player.AddComponent<TrailRenderer>();
        fly.ses = new GameObject("Music").AddComponent<AudioSource>();
        fly.MainScore = AddText("MainScore");
        fly.PauseTxt = AddText("PauseTxt");
        fly.Pause = new Sprite { name = "Pause" };
        fly.Resume = new Sprite { name = "Resume" };
        fly.PauseButton = AddButton(fly.Pause_Resume);
        // The pause button starts with the Pause sprite so Show lists it from the first frame.
        fly.PauseButton.image.sprite = fly.Pause;
        colliders.anim = anim;
        colliders.DieSfx = new AudioClip { name = "Die" };
        colliders.GameOverCanvas = new GameObject("GameOverCanvas").AddComponent<Canvas>();
        colliders.GameOverCanvas.enabled = false;
        colliders.Scoretxt = AddText("Scoretxt");
        colliders.BestScoretxt = AddText("BestScoretxt");
        // Rate also exists on the menu, but the scenes never coexist, so "click Rate" always finds
        // a single button.
        foreach (Action press in new Action[] { colliders.Home, colliders.Again, colliders.Rate })
            AddButton(press);

        var cam = new GameObject("Camera");
        // Size 8 gives a view 16 tall and 16 * 1080 / 1920 = 9 wide, so half width 4.5, as the
        // wall comment assumes.
        cam.AddComponent<Camera>().orthographicSize = 8f;
        cam.AddComponent<CameraFollow>().player = player.transform;

        SpawnVirus spawner = new GameObject("Spawner").AddComponent<SpawnVirus>();
        foreach (string kind in new[] { "VirusBlue", "VirusPurple", "VirusGreen", "VirusRed", "VirusGrowing" })
        {
            // Prefabs stay out of Engine.Objects, so they get no Update, physics or tag search
            // until Instantiate makes live copies; the Collider2D is needed because visibility
            // reads its size for the Renderer.
            var virus = new GameObject(kind, true) { tag = "Virus" };
            virus.AddComponent<Collider2D>();
            virus.AddComponent<Renderer>();
            virus.AddComponent<DestroyWhenInvisible>();
            // The kind must match a public field name of SpawnVirus exactly, for example
            // "VirusBlue" fills spawner.VirusBlue.
            typeof(SpawnVirus).GetField(kind).SetValue(spawner, virus);
        }
        // Walls just outside the view (half width 4.5), tall enough for any run.
        foreach (float x in new[] { -5f, 5f })
        {
            // Walls have no Rigidbody2D, and collisions are only reported where one side has one,
            // so a wall meets the player but never the other wall or a virus; at x = ±5 with width
            // 1, each inner edge sits at 4.5.
            var wall = new GameObject("Wall") { tag = "Engel" };
            wall.transform.position = new Vector3(x, 0, 0);
            wall.AddComponent<Collider2D>().size = new Vector2(1, 100000);
        }
    }

    static Text AddText(string name) => new GameObject(name).AddComponent<Text>();

    // A button is named after the handler it is wired to.
    static Button AddButton(Action press)
    {
        Button button = new GameObject(press.Method.Name).AddComponent<Button>();
        button.onClick = press;
        return button;
    }
}
