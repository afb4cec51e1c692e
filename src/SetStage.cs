using UnityEngine;

/// <summary>
/// On each stage button: its click opens the stage's level list.
/// </summary>
public class SetStage : MonoBehaviour {

	public GameObject levels; // container for level buttons
	public GameObject state_unlock;

	public void openLevels() {
		int class_level = transform.FindChild("Stage").GetComponent<LevelInfo>().class_level;
		StageParser stage_parser = new StageParser();
		if (stage_parser.LoadFile(class_level, "stages/" + class_level + "/S")) {
			levels.SetActive(true);
			levels.GetComponent<StageUpdate>().updateLevelButtons(stage_parser);
		}
	}
}
