/*
 * Checks the game's rules end to end by building each scene with Program.BuildScene and stepping
 * Engine.Frame as the program does. The tests press keys through Input or call Stage and
 * EnvController members directly, then inspect the stage's transform tree, rewards and episode
 * counts. Start runs one frame so that every component has had OnEnable and Start before a test
 * acts. Hold presses its key again each frame because GetKey consumes a press. Cells and AddTile
 * convert between world positions and board columns and rows in opposite directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Unity.MLAgents.Actuators;
using Xunit;

// The engine stand-in's state is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene with the example's builder and runs frames as the program does.
/// </summary>
public class GameTests
{
    [Fact]
    public void KeyPressHardDropsOnlyThatPlayersPieceAndThePreviewComesNext()
    {
        // Index 1 of GetInfo is read as the preview piece, which should become the current piece
        // (index 0) after the drop.
        EnvController env = Start();
        int preview = env.Agent_A.GetInfo()[1];

        Input.Press(KeyCode.Space);
        // Ten frames leave time for a decision to act on the press and for the piece to lock.
        // Blocks counts only locked tiles on the board.
        Run(10);
        Assert.Equal(4, Blocks(env.Agent_A));
        Assert.Equal(0, Blocks(env.Agent_B));
        Assert.Equal(preview, env.Agent_A.GetInfo()[0]);
        Assert.Equal(4, env.Agent_A.previewNode.childCount);

        Input.Press(KeyCode.Slash);
        Run(10);
        Assert.Equal(4, Blocks(env.Agent_A));
        Assert.Equal(4, Blocks(env.Agent_B));

        // A board wider than 10 takes pieces in its last columns.
        env = Program.BuildScene(0);
        env.Agent_A.boardWidth = 12;
        Hold(KeyCode.D, 36);
        Input.Press(KeyCode.Space);
        Run(15);
        Assert.Contains(env.Agent_A.tileInfo, row => row[11] == 1);
    }

    [Fact]
    public void GravityDropsThePieceOneRowEachFallCycle()
    {
        EnvController env = Start();
        Vector3 position = env.Agent_A.tetrominoNode.position;

        // With no key held the piece only falls.
        Run(40);
        // Start's frame plus these 40 bring Time.time to 0.82 s with no fall, and 20 more frames
        // (1.22 s) give exactly one row down. So the first fall comes after 0.82 s and no later
        // than 1.22 s.
        Assert.Equal(position, env.Agent_A.tetrominoNode.position);
        Run(20);
        Assert.Equal(position + Vector3.down, env.Agent_A.tetrominoNode.position);
    }

    [Fact]
    public void FullRowClearsAndBecomesAGarbageRowOnTheOtherBoard()
    {
        EnvController env = Start();
        // Row 0 is full apart from the cells under the piece, so the drop clears it. The tile at
        // row 1, column 9 should then move down to row 0.
        FillRowUnderPiece(env.Agent_A);
        AddTile(env.Agent_A, 1, 9);
        AddTile(env.Agent_B, 0, 0);

        Input.Press(KeyCode.Space);
        Run(10);
        Assert.NotNull(env.Agent_A.boardNode.Find("0").Find("9"));
        Assert.Equal(0, env.Agent_A.boardNode.Find("1").childCount);
        Assert.Equal(0.2f, env.Agent_A.GetCumulativeReward(), 4);

        // The garbage row has 9 tiles, leaving one gap, and Agent_B's tile at row 0 moves up to
        // row 1.
        Transform garbage = env.Agent_B.boardNode.Find("0");
        Assert.Equal(9, garbage.childCount);
        Assert.Equal(70f / 255f, garbage.GetChild(0).GetComponent<Tile>().color.r, 4);
        Assert.NotNull(env.Agent_B.boardNode.Find("1").Find("0"));

        // A second batch before the next lock lifts the first one too.
        env.Agent_B.CreateBlocks(1);
        Assert.NotNull(env.Agent_B.boardNode.Find("2").Find("0"));
        Assert.Equal(9, env.Agent_B.boardNode.Find("1").childCount);
    }

    [Fact]
    public void PlacementRewardFollowsTheHeightsAndRepeatedSideMovesArePenalised()
    {
        EnvController env = Start();
        // Raised height flags on both stages are paid on the next frame: the lower stack gains and
        // the higher one loses by the same amount.
        env.Agent_A.tileHeight = 2;
        env.Agent_B.tileHeight = 6;
        env.Agent_A.added = true;
        env.Agent_B.added = true;
        Run(1);
        Assert.Equal(0.1333f, env.Agent_A.GetCumulativeReward(), 4);
        Assert.Equal(-0.1333f, env.Agent_B.GetCumulativeReward(), 4);

        // Each side move counts as an idle move, even against the wall.
        float reward = env.Agent_A.GetCumulativeReward();
        // While unActionCnt stays at or below 0.7 the reward must not change, even though the
        // piece is pinned against the left wall. After the loop, one more frame must lower it.
        while (env.Agent_A.unActionCnt <= 0.7f)
        {
            Assert.Equal(reward, env.Agent_A.GetCumulativeReward());
            Hold(KeyCode.A, 1);
        }
        Run(1);
        Assert.True(env.Agent_A.GetCumulativeReward() < reward);
    }

    [Fact]
    public void TopOutPaysBothSidesEndsBothEpisodesAndResetsBothBoards()
    {
        EnvController env = Start();
        new Trainer().Connect();
        // A tile on row 10 of the board that did not top out checks that both boards are reset,
        // not only the loser's.
        AddTile(env.Agent_A, 10, 0);
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured because the connected trainer prints each ended episode.
        Console.SetOut(output);

        // Garbage that would lift the stack to boardHeight is a top-out.
        env.Agent_B.CreateBlocks(env.Agent_B.boardHeight);
        // The top-out is flagged at once, but the rewards and the episode ends wait for the next
        // frame.
        Assert.True(env.Agent_B.gameOver);
        Run(1);
        Console.SetOut(console);

        Assert.Contains("Agent_A: reward 1.000, ended", output.ToString());
        Assert.Contains("Agent_B: reward -1.000, ended", output.ToString());
        Assert.Equal(1, env.Agent_A.CompletedEpisodes);
        Assert.Equal(1, env.Agent_B.CompletedEpisodes);
        Assert.False(env.Agent_B.gameOver);
        Assert.Equal(0, env.Agent_A.boardNode.Find("10").childCount);
        // After the reset the board again has one row holder per row, and row 10 is empty.
        Assert.Equal(env.Agent_A.boardHeight, env.Agent_A.boardNode.childCount);
    }

    [Fact]
    public void StepCapInterruptsBothCountingFromTheLastTopOutAndZeroDisablesIt()
    {
        EnvController env = Start(10);
        // The top-out lands on the fifth frame after Start. After it, 10 frames pass with no
        // interrupt and the 11th interrupts both agents, so the count restarts at the top-out.
        Run(4);
        env.Agent_B.CreateBlocks(env.Agent_B.boardHeight);
        Run(1);
        Assert.Equal(1, env.Agent_A.CompletedEpisodes);

        Run(10);
        Assert.Equal(1, env.Agent_A.CompletedEpisodes);
        Run(1);
        Assert.Equal(2, env.Agent_A.CompletedEpisodes);
        Assert.Equal(2, env.Agent_B.CompletedEpisodes);

        env = Start(0);
        Run(45);
        Assert.Equal(0, env.Agent_A.CompletedEpisodes);
    }

    [Fact]
    public void WithTheTrainerEachAgentDecidesEveryStepAndWithoutItOncePerWaitingTime()
    {
        EnvController env = Start();
        // With no trainer, the piece changes only 1 to 5 times in 30 frames with S held.
        Assert.InRange(Changes(env.Agent_A, 30), 1, 5);

        // The seed makes the trainer's random actions repeatable, so the count above 20 does not
        // vary from run to run.
        UnityEngine.Random.InitState(7);
        env = Start();
        new Trainer().Connect();
        Assert.True(Changes(env.Agent_A, 30) > 20);
    }

    [Fact]
    public void TileWithoutSpriteRendererLogsAnError()
    {
        Engine.NewScene();
        TextWriter console = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        // Awake runs inside AddComponent, so the error is written before the error stream is
        // restored on the next line.
        new GameObject("Block").AddComponent<Tile>();
        Console.SetError(console);
        Assert.Contains("SpriteRenderer", errors.ToString());
    }

    [Fact]
    public void MoveOrTurnIntoAWallOrATileIsUndone()
    {
        EnvController env = Start();
        Hold(KeyCode.A, 45);
        // After 45 frames of A, the leftmost cell is still column 0, never past the wall.
        Assert.Equal(0, Cells(env.Agent_A).Min(cell => cell.column));

        env = Start();
        List<(int column, int row)> piece = Cells(env.Agent_A);
        // Rows 17 to 19 are filled around the piece, so any turn would overlap a tile.
        for (int row = 17; row < 20; row++)
        {
            for (int column = 0; column < 10; column++)
            {
                if (!piece.Contains((column, row)))
                {
                    AddTile(env.Agent_A, row, column);
                }
            }
        }
        Input.Press(KeyCode.W);
        // Fifteen frames with Start's one bring Time.time to 0.32 s, before the first fall, so the
        // cells can only differ by a rotation.
        Run(15);
        Assert.Equal(piece, Cells(env.Agent_A));
    }

    [Fact]
    public void TileHeightFallsAfterAClear()
    {
        EnvController env = Start();
        env.Agent_A.tileHeight = 12;
        FillRowUnderPiece(env.Agent_A);

        Input.Press(KeyCode.Space);
        Run(10);
        Assert.Equal(0, env.Agent_A.tileHeight);
    }

    [Fact]
    public void PieceMovedInTheFrameOfAResetLandsOnTheNewBoard()
    {
        EnvController env = Start();
        for (int row = 0; row < 6; row++)
        {
            AddTile(env.Agent_A, row, 0);
        }

        env.Agent_A.ResetScene();
        // Action 4 is applied straight after the reset, without waiting for a decision. The next
        // frame must lock the piece's 4 blocks on the new, empty board, with none of the six old
        // tiles left.
        env.Agent_A.OnActionReceived(new ActionBuffers(new[] { 4 }));
        Run(1);
        Assert.Equal(4, Blocks(env.Agent_A));
    }

    private static EnvController Start(int maxEnvironmentSteps = 0)
    {
        EnvController env = Program.BuildScene(maxEnvironmentSteps);
        Engine.Frame();
        return env;
    }

    private static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Keeps the key pressed for the given frames.
    /// </summary>
    private static void Hold(KeyCode key, int frames)
    {
        // GetKey consumes a press the first time it returns true, so the key is pressed again
        // before every frame to keep it held.
        for (int i = 0; i < frames; i++)
        {
            Input.Press(key);
            Engine.Frame();
        }
    }

    private static int Blocks(Stage stage)
    {
        int count = 0;
        foreach (Transform line in stage.boardNode)
        {
            count += line.childCount;
        }
        return count;
    }

    private static List<(int column, int row)> Cells(Stage stage)
    {
        List<(int column, int row)> cells = new List<(int column, int row)>();
        foreach (Transform block in stage.tetrominoNode)
        {
            // This is the inverse of AddTile. With boardWidth 10, a block at world x = distance -
            // 5 is column 0; the row is offset by boardHeight / 2 - 1 in the same way.
            cells.Add((Mathf.RoundToInt(block.position.x) + stage.boardWidth / 2 - stage.distance, Mathf.RoundToInt(block.position.y) + stage.boardHeight / 2 - 1));
        }
        return cells;
    }

    private static void AddTile(Stage stage, int row, int column)
    {
        GameObject tile = UnityEngine.Object.Instantiate(stage.tilePrefab);
        tile.name = column.ToString();
        // The parent is set first, because setting it keeps the world position. localPosition then
        // places the tile relative to its row holder, and the name lets Find locate it by column.
        tile.transform.parent = stage.boardNode.Find(row.ToString());
        tile.transform.localPosition = new Vector3(column - stage.boardWidth / 2 + stage.distance, 0);
    }

    /// <summary>
    /// Fills the bottom row but for the columns under the piece's lowest blocks, so that a hard drop
    /// completes it.
    /// </summary>
    private static void FillRowUnderPiece(Stage stage)
    {
        List<(int column, int row)> piece = Cells(stage);
        // The lowest row the piece covers. Its cells in that row are left open in row 0 so the
        // dropped piece fills them.
        int bottom = piece.Min(cell => cell.row);
        for (int column = 0; column < stage.boardWidth; column++)
        {
            if (!piece.Contains((column, bottom)))
            {
                AddTile(stage, 0, column);
            }
        }
    }

    /// <summary>
    /// Counts the frames in which the stage's piece moved, turned or was replaced, with player 0's
    /// down key held.
    /// </summary>
    private static int Changes(Stage stage, int frames)
    {
        int changes = 0;
        for (int i = 0; i < frames; i++)
        {
            List<(int column, int row)> before = Cells(stage);
            // The first block is compared as an object too, so a new piece that happens to cover
            // the same cells still counts as a change.
            Transform block = stage.tetrominoNode.GetChild(0);
            Hold(KeyCode.S, 1);
            if (!before.SequenceEqual(Cells(stage)) || block != stage.tetrominoNode.GetChild(0))
            {
                changes++;
            }
        }
        return changes;
    }
}
