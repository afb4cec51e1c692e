using System;
using System.Collections.Generic;

/// <summary>
/// The saved score of one level, keyed by its hash. highscore stays -1 until the level is
/// finished; int_values["H"] holds the number of hints bought.
/// </summary>
[Serializable]
public class LevelScoreFieldV2 {

	public long hash;
	public bool is_unlocked;
	public bool is_done;
	public bool is_gold;
	public int highscore = -1;
	public Dictionary<string, int> int_values = new Dictionary<string, int>();
}
