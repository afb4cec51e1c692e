// The start: does Unity's part with the stand-in engine in stubs/. It loads a scene, runs frames
// and plays the commands read from standard input, printing the screen after each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    static int Main(string[] args)
    {
        int save = Array.IndexOf(args, "--save");
        // The save folder is the word after --save; without that flag it is a folder named save in
        // the current directory, which Start creates if it is missing.
        string folder = save >= 0 ? args[save + 1] : System.IO.Path.Combine(Directory.GetCurrentDirectory(), "save");
        // The scene is the first argument that neither starts with -- nor follows --save. For
        // example, "--save out GameLevel --android" picks GameLevel. With no such argument the
        // game opens on MainMenu.
        string scene = args.Where((a, i) => !a.StartsWith("--") && (i == 0 || args[i - 1] != "--save")).FirstOrDefault() ?? "MainMenu";
        Start(scene, args.Contains("--android"), folder);
        Console.Write(Screen());
        string line;
        // Reading stops at the end of input or once a frame has called Application.Quit. The
        // screen is printed after every command that does not quit.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
            if (!Application.quit)
                Console.Write(Screen());
        }
        return 0;
    }

    public static void Start(string scene, bool android, string save_folder)
    {
        // Clearing the roots lets Start be called again without leaving the objects of an earlier
        // scene behind.
        Player.roots.Clear();
        Application.quit = false;
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        // CreateDirectory makes the folder if needed and returns it, so persistentDataPath is a
        // full path where SaveLoad keeps savedGames.gd.
        Application.persistentDataPath = Directory.CreateDirectory(save_folder).FullName;
        // The scenes must be registered before Player.Load looks one up by name.
        Scenes.Register();
        Player.Load(scene);
        Settle();
    }

    public static void Command(string line)
    {
        // Runs of spaces are dropped. An empty line gives no first word and falls through to the
        // help text.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "swipe": Swipe(int.Parse(w[1]), w[2]); break;
            // The rest of the line is joined back together, so "tap Level 3" presses the object
            // named "Level 3".
            case "tap": Tap(string.Join(" ", w.Skip(1))); break;
            case "back": Back(); break;
            case "video": Video(); break;
            case "frames": Frames(int.Parse(w[1])); break;
            default: Console.WriteLine("commands: swipe N left|right|up|down, tap NAME, back, video, frames N"); break;
        }
    }

    // Runs frames until the scene has started and no block moves.
    static void Settle()
    {
        Frames(2);
        // At most 1000 more frames are run while any active GameController reports that a turn is
        // running.
        for (int i = 0; i < 1000 && Player.Active<GameController>().Any(g => g.isTurnRunning()); i++)
            Player.Frame();
    }

    public static void Frames(int n)
    {
        // Stops early if a frame quits the application.
        for (int i = 0; i < n && !Application.quit; i++)
            Player.Frame();
    }

    static IEnumerable<Transform> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);

    /// <summary>
    /// These are the clones of the Block template, in their order under each board. A block's index
    /// here is the number that swipe takes and that Board prints.
    /// </summary>
    static List<Transform> Blocks() =>
        Player.Active<GameController>().SelectMany(g => Children(g.transform)).Where(t => t.name == "Block(Clone)").ToList();

    // Press on block n, hold over it for a frame, release 50 pixels away.
    public static void Swipe(int n, string direction)
    {
        // The stub camera maps world x and z to pixels at 80 per unit about the screen centre. A
        // block at x 1, z -0.5 lands at (440, 600).
        Vector3 start = Camera.main.WorldToScreenPoint(Blocks()[n].position);
        // Any word other than left, right or up swipes down.
        Vector3 end = start + direction switch
        {
            "left" => new Vector3(-50, 0),
            "right" => new Vector3(50, 0),
            "up" => new Vector3(0, 50),
            _ => new Vector3(0, -50)
        };
        // Three frames: press at the block, hold there, then release 50 pixels away. On Android
        // these are touches; otherwise they are the mouse flags. The flags are set anew each frame
        // because the end of every frame clears Input.
        var phases = new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended };
        for (int i = 0; i < 3; i++)
        {
            Vector3 at = i < 2 ? start : end;
            if (Application.platform == RuntimePlatform.Android)
                Input.touches.Add(new Touch { phase = phases[i], position = at });
            else
            {
                Input.mouse_position = at;
                Input.mouse_down = i == 0;
                Input.mouse_held = i < 2;
                Input.mouse_up = i == 2;
            }
            Player.Frame();
        }
        // Settle lets the moved blocks come to rest before the screen is printed.
        Settle();
    }

    // Clicks the active button of that name, or presses the OnGUI button of that label.
    public static void Tap(string name)
    {
        // Only the first active Button with that object name is tried.
        Button button = Player.Active<Button>().FirstOrDefault(b => b.name == name);
        if (button != null && button.interactable)
            button.onClick.Invoke();
        else if (button == null && Player.gui_labels.Contains(name))
            Player.gui_pressed = name;
        else
            Console.WriteLine(button == null ? "no button " + name : name + " can't be pressed");
        Settle();
    }

    public static void Back()
    {
        // The key stays down for one frame only, because the end of the frame clears it.
        Input.key_down = KeyCode.Escape;
        Settle();
    }

    public static void Video()
    {
        AdvertiseVideo.LoadAdvertisement();
        Settle();
    }

    // The scene's name, the board, every active text and button, and the OnGUI buttons.
    public static string Screen()
    {
        var s = new StringBuilder("== " + Application.loadedLevelName + "\n");
        foreach (GameController game in Player.Active<GameController>())
            Board(game, s);
        // Texts are printed with their full path and with line breaks shown as " / ", and empty
        // texts are left out. Buttons are printed under the object name that Tap expects.
        foreach (Transform t in Player.Active<Transform>())
        {
            Text text = t.GetComponent<Text>();
            if (text != null && text.text != "")
                s.Append(Path(t) + ": " + text.text.Replace("\n", " / ") + "\n");
            Button button = t.GetComponent<Button>();
            if (button != null)
                s.Append("[" + t.name + "]" + (button.interactable ? "" : " (can't be pressed)") + "\n");
        }
        if (Player.gui_labels.Count > 0)
            s.Append("OnGUI: " + string.Join(" | ", Player.gui_labels.Select(l => "[" + l + "]")) + "\n");
        return s.ToString();
    }

    /// <summary>
    /// For example, Canvas/BestScore/Text.
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    // Each cell as its colour, its solution colour in lower case and the number of the block on
    // it (or '.'), row by row; a hole shows as blanks.
    static void Board(GameController game, StringBuilder s)
    {
        var cells = new Dictionary<(int, int), string>();
        var solution = new Dictionary<(int, int), string>();
        var blocks = new Dictionary<(int, int), int>();
        List<Transform> block_list = Blocks();
        foreach (Transform t in Children(game.transform))
        {
            // Positions are in half units, so x 1.5 and z -0.5 give row 1, column 3. Rows grow as
            // z falls, which puts the top of the screen first.
            var at = ((int)Math.Round(-2 * t.localPosition.z), (int)Math.Round(2 * t.localPosition.x));
            // The first letter of the material's name, such as R for Red. It is null when there is
            // no renderer or material.
            string colour = t.GetComponent<MeshRenderer>()?.material?.name.Substring(0, 1);
            if (t.name == "GridCell(Clone)")
                cells[at] = colour;
            else if (t.name == "SolutionCell(Clone)")
                solution[at] = colour.ToLower();
            else if (block_list.Contains(t))
                blocks[at] = block_list.IndexOf(t);
        }
        // Rows and columns come from the grid cells only. A position between them with no grid
        // cell prints four blanks.
        foreach (int row in cells.Keys.Select(k => k.Item1).Distinct().OrderBy(k => k))
        {
            foreach (int col in cells.Keys.Select(k => k.Item2).Distinct().OrderBy(k => k))
                s.Append(cells.TryGetValue((row, col), out string colour)
                    ? " " + colour + solution[(row, col)] + (blocks.TryGetValue((row, col), out int b) ? "" + b : ".")
                    : "    ");
            s.Append("\n");
        }
    }
}
