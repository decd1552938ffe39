// The start: loads "menu" on the engine stand-in and reads commands from standard input, each
// followed by one second of frames (README lists them).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reads one command per line until input ends or Engine.quit is set, then saves PlayerPrefs
    /// once more before the program exits.
    /// </summary>
    public static void Main()
    {
        Player.Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Player.Run(line);
        PlayerPrefs.Save();
    }
}

public static class Player
{
    /// <summary>
    /// Screen distance, in pixels, that a swipe drags from the press point: a swipe right from
    /// (300, 400) drags to (500, 400).
    /// </summary>
    const float pixelsPerSwipe = 200;

    /// <summary>
    /// The builder goes to Engine.Reset before LoadScene, because the scene is built when the load
    /// completes at the end of a frame. The second of frames that follows lets the menu load and
    /// start before the first command.
    /// </summary>
    public static void Start()
    {
        Engine.Reset(Scenes.Build);
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
        Frames(1);
    }

    public static void Run(string line)
    {
        // Extra spaces are dropped, so a blank or all-space line does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "click":
                // Only an enabled, interactable button with exactly that name counts, and the
                // first such one in FindAll order is clicked.
                var button = Engine.FindAll<Button>().FirstOrDefault(b => b.name == words[1] && b.enabled && b.IsInteractable());
                if (button == null) Console.WriteLine("no button to click: " + words[1]);
                else Engine.Guard(button.onClick.Invoke);
                break;
            case "slide":
                var slider = Engine.FindAll<Slider>().FirstOrDefault(s => s.name == words[1]);
                if (slider == null) Console.WriteLine("no slider: " + words[1]);
                else Engine.Guard(() => slider.value = float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "tap":
            case "swipe":
                // A cell is named column*9+row, so tap 2 3 looks for the cell named 21.
                var cell = Engine.FindAll<Tile>().FirstOrDefault(t => t.name == (int.Parse(words[1]) * 9 + int.Parse(words[2])).ToString());
                if (cell == null)
                {
                    Console.WriteLine("no cell there");
                    break;
                }
                // The first camera found turns the cell's world position into a screen point. That
                // point is pressed, held one frame, dragged for a swipe, and then released.
                var at = Engine.FindAll<Camera>().First().WorldToScreenPoint(cell.transform.position);
                Engine.Press(at);
                Engine.Frame();
                if (words[0] == "swipe")
                {
                    // Any word other than left, right or up swipes down.
                    var direction = words[3] switch { "left" => Vector2.left, "right" => Vector2.right, "up" => Vector2.up, _ => Vector2.down };
                    Engine.Drag(at + (Vector3)direction * pixelsPerSwipe);
                    Engine.Frame();
                }
                Engine.Release();
                break;
            case "key":
                Engine.Key(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                Frames(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            // An unknown command returns before the trailing second of frames, so no time passes.
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        Frames(1);
    }

    static void Frames(float seconds)
    {
        // The frame count is seconds/deltaTime, rounded: with a deltaTime of 0.02, wait 1 runs 50
        // frames. The loop also stops once Engine.quit is set.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Engine.quit; i++) Engine.Frame();
    }

    /// <summary>What a player would see and hear: texts, panels and indicators, the board and the next cubes.</summary>
    static void Show()
    {
        Console.WriteLine("scene: " + Engine.sceneName);
        var music = Engine.FindAll<MusicManager>().First().GetComponent<AudioSource>();
        Console.WriteLine("music: " + (music.isPlaying ? music.clip.name : "off"));
        Console.WriteLine("banner: " + (Advertisement.Banner.isShowing ? "on" : "off"));
        Console.WriteLine("background: " + Engine.FindAll<Camera>().First().backgroundColor);
        foreach (var text in Engine.FindAll<Text>().Where(t => t.text != "")) Console.WriteLine(text.name + ": " + text.text);
        Console.WriteLine("shown: " + string.Join(" ", Scenes.shown.Where(o => o.activeInHierarchy).Select(o => o.name)));
        var tiles = Engine.FindAll<Tile>().ToDictionary(t => t.name);
        // Only the game scene has Tile objects, so the menu prints no board.
        if (tiles.Count == 0) return;
        // Row 8 prints first, so row 0 is the bottom line; each line runs from column 0 to column
        // 8.
        for (int row = 8; row >= 0; row--)
        {
            Console.WriteLine(string.Join(" ", Enumerable.Range(0, 9).Select(col => tiles[(col * 9 + row).ToString()].Render.sprite.name)));
        }
        Console.WriteLine("next: " + Scenes.next[0].sprite.name + " " + Scenes.next[1].sprite.name);
    }
}
