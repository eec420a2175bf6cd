/*
 * Builds a two-player falling-block scene in code and runs it in one of two modes chosen by the
 * arguments. BuildScene makes a fresh engine scene with a tile prefab, two Stage agents and the
 * EnvController, and the tests reuse it. With --train, a Trainer is connected once the scene
 * exists, the given number of frames run with no drawing, and the episode counts are printed.
 * Otherwise each loop turns pending console keys into Input presses, steps one engine frame,
 * redraws every fifth frame and sleeps 20 ms, until 'q' is typed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does the host's part: builds what the scene would hold, then plays a keyboard match in the
/// terminal or runs training frames with the trainer stand-in connected.
/// </summary>
public static class Program
{
    // The screen's world window: both boards with their walls, pieces above and previews below.
    private const int Left = -7;
    /// <summary>
    /// Plot maps world x to column x - Left and world y to row Top - y, so x from -7 to 20 and y
    /// from 12 down to -15 fit on screen. For example, the point (0, 0) lands at row 12, column 7,
    /// and tiles outside the window are dropped.
    /// </summary>
    private const int Top = 12;
    private const int Width = 28;
    private const int Height = 28;

    /// <summary>
    /// Keys with no entry are ignored. 'q' and '/' are matched by their character in Main, not
    /// through this table.
    /// </summary>
    private static readonly Dictionary<ConsoleKey, KeyCode> Keys = new Dictionary<ConsoleKey, KeyCode>
    {
        [ConsoleKey.A] = KeyCode.A,
        [ConsoleKey.D] = KeyCode.D,
        [ConsoleKey.S] = KeyCode.S,
        [ConsoleKey.W] = KeyCode.W,
        [ConsoleKey.Spacebar] = KeyCode.Space,
        [ConsoleKey.LeftArrow] = KeyCode.LeftArrow,
        [ConsoleKey.RightArrow] = KeyCode.RightArrow,
        [ConsoleKey.DownArrow] = KeyCode.DownArrow,
        [ConsoleKey.UpArrow] = KeyCode.UpArrow,
    };

    /// <summary>
    /// A fresh scene with the tile prefab, two Stage agents and the EnvController that referees them.
    /// </summary>
    public static EnvController BuildScene(int maxEnvironmentSteps)
    {
        // NewScene drops the previous scene's objects, time and held keys, so a second call starts
        // clean, as the tests do between cases.
        Engine.NewScene();
        // The prefab gets a SpriteRenderer before its Tile, so the Tile finds a renderer when its
        // Awake runs inside AddComponent.
        GameObject tilePrefab = new GameObject("Tile");
        tilePrefab.AddComponent<SpriteRenderer>();
        tilePrefab.AddComponent<Tile>();

        EnvController env = new GameObject("EnvController").AddComponent<EnvController>();
        // The tests expect 0 to mean no step cap.
        env.maxEnvironmentSteps = maxEnvironmentSteps;
        // playerIdx 0 and 1 split the keyboard: in the tests, Space drops only Agent_A's piece and
        // '/' drops only Agent_B's.
        env.Agent_A = BuildStage("Agent_A", 0, tilePrefab);
        env.Agent_B = BuildStage("Agent_B", 1, tilePrefab);
        return env;
    }

    public static void Main(string[] args)
    {
        // The seed is set before BuildScene so that everything random from the first frame on
        // follows it. A bare --seed with no number seeds with 0, and with no --seed at all the
        // generator stays unseeded.
        if (Array.IndexOf(args, "--seed") >= 0)
        {
            UnityEngine.Random.InitState(Option(args, "--seed", 0));
        }
        EnvController env = BuildScene(Option(args, "--max-steps", 0));

        if (Array.IndexOf(args, "--train") >= 0)
        {
            // Connect must come after BuildScene. The Academy is remade for each new scene, so a
            // trainer connected before NewScene would sit on the old scene's Academy, and the
            // agents would decide by Heuristic.
            new Trainer().Connect();
            // "--train 500" runs 500 frames of 0.02 s each. A bare --train gives 0 frames, so only
            // the zero counts are printed.
            for (int frame = Option(args, "--train", 0); frame > 0; frame--)
            {
                Engine.Frame();
            }
            Console.WriteLine($"{env.Agent_A.name}: {env.Agent_A.CompletedEpisodes} episodes, {env.Agent_B.name}: {env.Agent_B.CompletedEpisodes} episodes");
            return;
        }

        // The screen is cleared once; each Draw then writes over it from the top-left corner.
        Console.Clear();
        for (int frame = 0; ; frame++)
        {
            // Every key typed since the last frame is pressed before the frame runs. Pressing the
            // same key twice before it is read still counts as one press, because Input keeps a
            // set.
            while (Console.KeyAvailable)
            {
                ConsoleKeyInfo key = Console.ReadKey(true);
                // Only a lower-case q quits.
                if (key.KeyChar == 'q')
                {
                    return;
                }
                if (key.KeyChar == '/')
                {
                    Input.Press(KeyCode.Slash);
                }
                else if (Keys.TryGetValue(key.Key, out KeyCode code))
                {
                    Input.Press(code);
                }
            }
            Engine.Frame();
            // With the 20 ms sleep this draws about every 100 ms or more, while the game itself
            // advances one 0.02 s step per loop.
            if (frame % 5 == 0)
            {
                Draw(env);
            }
            Thread.Sleep(20);
        }
    }

    /// <summary>
    /// The four nodes are separate root objects, not children of the stage. Draw reaches them
    /// through these fields.
    /// </summary>
    private static Stage BuildStage(string name, int playerIdx, GameObject tilePrefab)
    {
        Stage stage = new GameObject(name).AddComponent<Stage>();
        stage.playerIdx = playerIdx;
        stage.tilePrefab = tilePrefab;
        stage.backgroundNode = new GameObject("Background").transform;
        stage.boardNode = new GameObject("Board").transform;
        stage.tetrominoNode = new GameObject("Tetromino").transform;
        stage.previewNode = new GameObject("Preview").transform;
        return stage;
    }

    /// <summary>
    /// "--max-steps 500" gives 500. A flag that is missing, or that ends the arguments with no
    /// value after it, gives the fallback. A value that is not a number makes int.Parse throw a
    /// FormatException.
    /// </summary>
    private static int Option(string[] args, string name, int fallback)
    {
        int at = Array.IndexOf(args, name);
        return at >= 0 && at + 1 < args.Length ? int.Parse(args[at + 1]) : fallback;
    }

    /// <summary>
    /// The renderer's stand-in: each tile where it stands in the world, '#' for blocks, '.' for the
    /// half-transparent grid and '+' for walls and floor.
    /// </summary>
    private static void Draw(EnvController env)
    {
        // Indexed [row, col]. The default '\0' marks an empty cell and is printed as a space.
        char[,] screen = new char[Height, Width];
        foreach (Stage stage in new[] { env.Agent_A, env.Agent_B })
        {
            // Because of Plot's rule, a block is shown over any grid or wall mark, whatever the
            // order of the nodes.
            foreach (Transform node in new[] { stage.backgroundNode, stage.boardNode, stage.tetrominoNode, stage.previewNode })
            {
                Plot(screen, node);
            }
        }

        StringBuilder text = new StringBuilder();
        for (int row = 0; row < Height; row++)
        {
            for (int col = 0; col < Width; col++)
            {
                text.Append(screen[row, col] == '\0' ? ' ' : screen[row, col]);
            }
            text.AppendLine();
        }
        foreach (Stage stage in new[] { env.Agent_A, env.Agent_B })
        {
            // Reward is right-aligned to seven characters with three decimals, for example "
            // 0.200".
            text.Append($"{stage.name}: reward {stage.GetCumulativeReward(),7:0.000}, episodes {stage.CompletedEpisodes}   ");
        }
        // Clears what a longer line left behind.
        text.Append("\u001b[K");
        Console.SetCursorPosition(0, 0);
        Console.WriteLine(text);
    }

    private static void Plot(char[,] screen, Transform node)
    {
        foreach (Transform child in node)
        {
            Tile tile = child.GetComponent<Tile>();
            // For example, a tile at world y 12 goes to row 0 and one at y -3 goes to row 15.
            // Rounding absorbs small float error left by rotations.
            int row = Top - Mathf.RoundToInt(child.position.y);
            int col = Mathf.RoundToInt(child.position.x) - Left;
            // Objects without a Tile, such as the row holders, draw nothing but are still searched
            // for tile children below.
            if (tile != null && row >= 0 && row < Height && col >= 0 && col < Width)
            {
                // For example, a tile with sortingOrder 0 and alpha 0.5 gives '.', and the same
                // tile with alpha 1 gives '+'.
                char mark = tile.sortingOrder > 0 ? '#' : tile.color.a < 1f ? '.' : '+';
                // '#' always overwrites. '.' and '+' only fill an empty cell, so the first grid or
                // wall mark plotted there stays.
                if (mark == '#' || screen[row, col] == '\0')
                {
                    screen[row, col] = mark;
                }
            }
            Plot(screen, child);
        }
    }
}
