using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// The saved game: gold and flags in meta, and one score record per level hash in stages. Load
/// replaces both with what is saved, or with empty records when nothing is.
/// </summary>
public static class SaveLoad {

	public static GameMeta meta = new GameMeta();
	public static GameStages stages = new GameStages();

	private static string path {
		get { return Path.Combine(Application.persistentDataPath, "savedGames.gd"); }
	}

	public static void Save() {
		BinaryFormatter bf = new BinaryFormatter();
		using (FileStream file = File.Create(path)) {
			bf.Serialize(file, meta);
			bf.Serialize(file, stages);
		}
	}

	public static void Load() {
		if (File.Exists(path)) {
			BinaryFormatter bf = new BinaryFormatter();
			using (FileStream file = File.Open(path, FileMode.Open)) {
				meta = (GameMeta)bf.Deserialize(file);
				stages = (GameStages)bf.Deserialize(file);
			}
		} else {
			meta = new GameMeta();
			stages = new GameStages();
		}
	}
}

[Serializable]
public class GameMeta {
	public int gold;
	public Dictionary<string, bool> bool_values = new Dictionary<string, bool>();
}

[Serializable]
public class GameStages {
	// level hash to its score
	public Dictionary<long, LevelScoreFieldV2> info = new Dictionary<long, LevelScoreFieldV2>();
}
