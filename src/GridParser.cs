/*
 * Loads a puzzle level from a Unity text resource into a grid of cells, a list of starting blocks
 * and a list of solution steps. LoadFile reads the text line by line in a fixed order: hash, grid
 * size, one line per grid row, move count with optional tolerance, that many step lines, and then
 * the rest as free text. Each stage returns false as soon as a line has the wrong token count.
 * Fields filled before that point keep their values, and has_parsed_file stays false. LoadHashOnly
 * reads only the first line, and getColor and getBlockType turn single characters of a cell token
 * into enum values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GridParser
{
    public enum BlockType
    {
        Cube,
        Undefined
    }
    public enum CellColor
    {
        White,
        Red,
        Green,
        Blue,
        Yellow,
        Purple,
        Undefined
    }
    /// <summary>
    /// is_cell false marks a hole in the grid; both colors still come from that cell's token.
    /// </summary>
    public struct GridCell
    {
        public bool is_cell;
        public CellColor starting_color;
        public CellColor solution_color;

        public GridCell(bool is_cell, CellColor starting_color, CellColor solution_color)
        {
            this.is_cell = is_cell;
            this.starting_color = starting_color;
            this.solution_color = solution_color;
        }
    }
    public struct GridStep
    {
        public int block_id;
        public DrawSquared.Direction direction;

        public GridStep(int block_id, int direction_id)
        {
            this.block_id = block_id;
            direction = DrawSquared.Direction.None;//On convertit un nombre en direction, c'est moche mais c'est là pour la compatibilité
            // Ids outside 0 to 3 leave direction as None.
            switch(direction_id)
            {
                case 0:
                    direction = DrawSquared.Direction.Left;
                    break;
                case 1:
                    direction = DrawSquared.Direction.Right;
                    break;
                case 2:
                    direction = DrawSquared.Direction.Up;
                    break;
                case 3:
                    direction = DrawSquared.Direction.Down;
                    break;
            }
        }
    }
    /// <summary>
    /// LoadFile stores the row index in x and the column index in y.
    /// </summary>
    public struct GridBlock
    {
        public int x;
        public int y;

        public BlockType type;
        public CellColor color;

        public GridBlock(int x,int y,BlockType type, CellColor color)
        {
            this.x = x;
            this.y = y;
            this.type = type;
            this.color = color;
        }
    }

    /// <summary>
    /// These stay -1 until LoadFile reads the size line; tolerance becomes 0 when the turns line
    /// holds a single number.
    /// </summary>
    public int x_size = -1;
    public int y_size = -1;
    public int tolerance = -1;

    public long hash;
    public int nr_turns;
    public string filename = String.Empty;
    public string tutorial_message = String.Empty;

    public GridCell[,] cells;

    public List<GridBlock> list_cubes;
    public List<GridStep> list_solution;

    public bool has_parsed_file;

    public GridParser()
    {

    }
	/// <summary>
	/// Returns the tokens of the next line, or null at the end of the text; consecutive spaces
	/// produce empty tokens.
	/// </summary>
	private string []readLineAndSplit(StringReader reader, char breaker)
	{
		string s = reader.ReadLine ();
		if (s != null)
			return s.Split (breaker);
		return null;
	}
    public bool LoadHashOnly(string filename)
    {
        string[] items = new string[0];
        TextAsset asset = Resources.Load(filename) as TextAsset;
        var reader = new StringReader(asset.text);
        using (reader)
        {

            items = readLineAndSplit(reader, ' ');
            if (items != null && items.Length == 1)
            {
                hash = Int64.Parse(items[0]);
            }
            else
                return false;
        }

        return true;
    }

	public bool LoadFile(string filename)
	{
		this.filename = filename;

        // Both lists are replaced on each call, so loading another level does not append to the
        // previous one.
        list_cubes = new List<GridBlock>();
        list_solution = new List<GridStep>();

		string[] items = new string[0];

        TextAsset asset = Resources.Load(filename) as TextAsset;

        var reader = new StringReader(asset.text);
		using(reader)
        {

            items = readLineAndSplit(reader, ' ');
            if (items != null && items.Length == 1)
            {
                hash = Int64.Parse(items[0]);
            }
            else
                return false;

            items = readLineAndSplit(reader, ' ');
			if (items != null && items.Length == 2) {
				y_size = Int32.Parse (items [1]);
				x_size = Int32.Parse (items [0]);
			} else
				return false;
			
			// The first size number counts row lines and the second counts tokens per row line.
			cells = new GridCell[x_size,y_size];
			
			for(int i=0;i<x_size;i++)
			{
				items = readLineAndSplit(reader, ' ');
				if(items != null && items.Length == y_size){

					for(int j=0;j<y_size;j++)
					{
						string item = items[j];
						// Token "wsr" gives a cell starting White with solution Red, and 's' adds
						// a White Cube block there; "g_w" is a hole with no block; "bog" is a
						// plain cell.
						if(item.Length != 3)
							return false;
						cells[i,j].starting_color = getColor(item[0]);
						cells[i,j].solution_color = getColor(item[2]);
						cells[i,j].is_cell = item[1] != '_';

						// Any marker other than 'o' or '_' adds a block, typed Undefined unless
						// the marker is 's'.
						if (item [1] != 'o' && item [1] != '_') {
							GridBlock cube = new GridBlock(i,j,getBlockType(item[1]),getColor(item[0]));
							list_cubes.Add(cube);
						}
					}
				}
				else
					return false;
            }
			items = readLineAndSplit(reader, ' ');
            if (items != null)
            {
                if (items.Length == 1)
                {
                    nr_turns = Int32.Parse(items[0]);
                    tolerance = 0;
                }
                else if (items.Length == 2)
                {
                    nr_turns = Int32.Parse(items[0]);
                    tolerance = Int32.Parse(items[1]);
                }
                else
                    return false;
            }
            else
                return false;

			for(int i=0; i<nr_turns;i++)
			{
				// Each step line is "block_id direction_id"; Int32.Parse throws on non-numeric
				// tokens instead of returning false.
				items = readLineAndSplit(reader, ' ');
				if (items != null && items.Length == 2)
					list_solution.Add (new GridStep (Int32.Parse (items [0]), Int32.Parse (items [1])));
				else
					return false;
			}

			// After this, index 0 holds the last step line of the file.
			list_solution.Reverse();

			// Everything after the last step line, line breaks included, becomes the message, and
			// it is empty when nothing follows.
			tutorial_message = reader.ReadToEnd ();

			has_parsed_file = true;
		}

        return true;
	}
	CellColor getColor(char a)
	{
		switch (a) {
		case 'w':
			return CellColor.White;
		case 'r':
			return CellColor.Red;
		case 'g':
			return CellColor.Green;
		case 'b':
			return CellColor.Blue;
		case 'y':
			return CellColor.Yellow;
		case 'p':
			return CellColor.Purple;
		case '_':
			return CellColor.White;
		}
		return CellColor.Undefined;
	}
	BlockType getBlockType(char a)
	{
		switch (a) {
		case 's':
			return BlockType.Cube;
		}
		return BlockType.Undefined;
	}

}
