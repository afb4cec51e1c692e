using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the level list: points each level button at its level of the chosen stage, pressable when
/// the level is unlocked.
/// </summary>
public class StageUpdate : MonoBehaviour {

	public void updateLevelButtons(StageParser parser) {
		SaveLoad.Load();
		int level = 0;
		for (int i = 0; i < transform.childCount; i++) {
			LevelButton button = transform.GetChild(i).GetComponent<LevelButton>();
			if (button == null)
				continue;

			button.info.class_level = parser.class_level;
			button.info.min_level = level;
			button.info.max_level = parser.nr_levels - 1;

			// The first level is always open; the others once a saved record unlocks them.
			LevelScoreFieldV2 score;
			button.GetComponent<Button>().interactable = level < parser.nr_levels && (level == 0
				|| (SaveLoad.stages.info.TryGetValue(parser.level_hashes[level], out score) && score.is_unlocked));
			level++;
		}
	}
}
