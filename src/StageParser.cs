using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads a stage file: its first line holds the number of levels, and each level's hash comes
/// from that level's own file.
/// </summary>
public class StageParser
{
    public int class_level = -1;
    public int nr_levels = -1;
    public List<long> level_hashes = new List<long>();

    public bool LoadFile(int class_level, string filename)
    {
        TextAsset asset = Resources.Load(filename) as TextAsset;
        int count;
        if (asset == null || !Int32.TryParse(new StringReader(asset.text).ReadLine(), out count))
            return false;

        this.class_level = class_level;
        nr_levels = count;
        level_hashes = new List<long>();
        for (int i = 0; i < nr_levels; i++)
        {
            GridParser parser = new GridParser();
            if (!parser.LoadHashOnly("stages/" + class_level + "/" + i))
                return false;
            level_hashes.Add(parser.hash);
        }
        return true;
    }
}
