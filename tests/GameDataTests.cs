/*
 * Checks the readers of game data: GridParser on level texts, StageParser on stage files and the
 * round trip of SaveLoad through Application.persistentDataPath. Level texts are written beside
 * the test binary under Resources and loaded by a path without .txt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the save are global, as in Unity: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GridParserTests
{
    /// <summary>
    /// Overwrites the one Resources/test/level.txt and asserts that LoadFile returns parses.
    /// </summary>
    static GridParser Parse(string text, bool parses)
    {
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "test");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "level.txt"), text);
        var parser = new GridParser();
        Assert.Equal(parses, parser.LoadFile("test/level"));
        return parser;
    }

    [Fact]
    public void ReadsCellsBlocksMovesAndTheSolutionLastMoveFirst()
    {
        // 12 is the hash and 2 3 gives two rows of three cells; then come turns and tolerance, the
        // solution lines and the tutorial text.
        GridParser p = Parse("12\n2 3\nrsr wor w_w\nwow gsb wob\n2 1\n1 3\n0 1\nSwipe it.", true);
        Assert.Equal(12, p.hash);
        Assert.Equal((2, 3), (p.x_size, p.y_size));
        // Indexes are [row, column]: w_w is no cell, and gsb starts green and must end blue.
        Assert.False(p.cells[0, 2].is_cell);
        Assert.True(p.cells[1, 0].is_cell);
        Assert.Equal((GridParser.CellColor.Green, GridParser.CellColor.Blue), (p.cells[1, 1].starting_color, p.cells[1, 1].solution_color));
        // Cells with a middle s hold a block coloured by their first letter.
        Assert.Equal(new[] { (0, 0, GridParser.CellColor.Red), (1, 1, GridParser.CellColor.Green) },
            p.list_cubes.ConvertAll(b => (b.x, b.y, b.color)));
        Assert.All(p.list_cubes, b => Assert.Equal(GridParser.BlockType.Cube, b.type));
        Assert.Equal((2, 1), (p.nr_turns, p.tolerance));
        Assert.Equal(new[] { (0, DrawSquared.Direction.Right), (1, DrawSquared.Direction.Down) },
            p.list_solution.ConvertAll(s => (s.block_id, s.direction)));
        Assert.Equal("Swipe it.", p.tutorial_message);
    }

    /// <summary>
    /// The third text asks for two turns but gives one solution line.
    /// </summary>
    [Theory]
    [InlineData("12 13\n1 2\nrsr wor\n1\n0 1\n")]      // a header of two numbers
    [InlineData("12\n1 3\nrsr wor\n1\n0 1\n")]         // a row of the wrong width
    [InlineData("12\n1 2\nrsr wor\n2\n0 1\n")]         // a solution line missing
    public void RejectsAMalformedLevel(string text)
    {
        Assert.False(Parse(text, false).has_parsed_file);
    }

    [Fact]
    public void EveryShippedLevelParsesWithItsOwnHash()
    {
        // Twenty shipped levels; HashSet.Add returns false on a repeated hash.
        var hashes = new HashSet<long>();
        for (int stage = 0; stage < 2; stage++)
            for (int level = 0; level < 10; level++)
            {
                var parser = new GridParser();
                Assert.True(parser.LoadFile("stages/" + stage + "/" + level), stage + "/" + level);
                Assert.True(hashes.Add(parser.hash));
            }
    }
}

public class SaveLoadTests
{
    [Fact]
    public void KeepsGoldFlagsAndLevelRecordsAndLoadsEmptyWhenNothingIsSaved()
    {
        // A new empty folder holds no save, so Load must drop the gold set just before it.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        SaveLoad.meta.gold = 5;
        SaveLoad.Load();
        Assert.Equal(0, SaveLoad.meta.gold);
        Assert.Empty(SaveLoad.stages.info);

        SaveLoad.meta.gold = 7;
        SaveLoad.meta.bool_values["IAP_TEST"] = true;
        var score = new LevelScoreFieldV2 { hash = 42, is_unlocked = true, is_gold = true, highscore = 3 };
        score.int_values["H"] = 2;
        SaveLoad.stages.info[42] = score;
        SaveLoad.Save();
        // A fresh GameMeta makes the later checks read the file.
        SaveLoad.meta = new GameMeta();
        SaveLoad.Load();

        Assert.Equal(7, SaveLoad.meta.gold);
        Assert.True(SaveLoad.meta.bool_values["IAP_TEST"]);
        LevelScoreFieldV2 loaded = SaveLoad.stages.info[42];
        Assert.Equal((true, false, true, 3, 2), (loaded.is_unlocked, loaded.is_done, loaded.is_gold, loaded.highscore, loaded.int_values["H"]));
    }
}

public class StageParserTests
{
    [Fact]
    public void ReadsTheLevelCountAndEachLevelsHash()
    {
        var stage = new StageParser();
        // The hash listed for the tenth level of stage 1 must equal the hash read from its level 9
        // file.
        Assert.True(stage.LoadFile(1, "stages/1/S"));
        Assert.Equal(10, stage.nr_levels);
        var level = new GridParser();
        level.LoadHashOnly("stages/1/9");
        Assert.Equal(level.hash, stage.level_hashes[9]);
    }

    [Fact]
    public void AMissingStageFileDoesNotLoad()
    {
        Assert.False(new StageParser().LoadFile(7, "stages/7/S"));
    }
}
