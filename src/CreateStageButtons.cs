using UnityEngine;
using UnityEngine.UI;

public class CreateStageButtons : MonoBehaviour {

	public GameObject stage_prefab; // stage button prefab
	public Sprite[] sprites; // thumbnail image

	public int pos_x0 = 186; // x position of the first stage 
	public int pos_y0 = -206; // y position of the first stage

	public int dist_y1_y0 = 418; // distance between the first and second buttons 

	public GameObject levels; // container for level buttons
	public GameObject state_unlock;

	private GameObject[] stage_buttons; // stage buttons containter
	private int nr_stages = -1; // number of stage packs

	// Use this for initialization
	void Start () {
		parseNrStagePacks();
		if (nr_stages != -1) {
			stage_buttons = new GameObject[nr_stages];
			int row = 0;
			// Buttons fill two columns: even indices go at -pos_x0 and odd ones at +pos_x0, and
			// the row advances after each odd index. For example, i=3 lands at (186, -206-418) =
			// (186, -624).
			for (int i = 0; i < nr_stages; i++) {
				// create a new stage at the specified position in the scene
				Vector3 button_position = new Vector3 (i % 2 == 0 ? -pos_x0 : pos_x0, pos_y0 - dist_y1_y0 * row);
				stage_buttons [i] = (GameObject)Instantiate (stage_prefab, button_position, Quaternion.identity);
				// Passing false keeps the computed position as local coordinates under this
				// transform instead of world space.
				stage_buttons [i].transform.SetParent (transform, false);
				stage_buttons [i].name = "StageOption " + i;
				// update with params
				stage_buttons [i].GetComponent<SetStage> ().levels = levels;
				stage_buttons [i].GetComponent<SetStage> ().state_unlock = state_unlock;

				// get the stage options component and update the class level
				// min_level and max_level are always 0 and 9, because each stage is
				// composed of 10 levels

				stage_buttons [i].transform.FindChild ("Stage").GetComponent<LevelInfo> ().min_level = 0;
				stage_buttons [i].transform.FindChild ("Stage").GetComponent<LevelInfo> ().max_level = 9;
				stage_buttons [i].transform.FindChild ("Stage").GetComponent<LevelInfo> ().class_level = i;

				// if the thumbail image is defined
				if (sprites [i] != null) {
					stage_buttons [i].transform.FindChild ("Thumbnail").GetComponent<Image> ().sprite = sprites [i];
				}

				if (i % 2 != 0) {
					row ++;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// gets the number of existing stage packs
	private void parseNrStagePacks() {
		// The first line of stages/S holds the pack count. An empty first line leaves nr_stages at
		// -1, and then no buttons are built.
		if (nr_stages == -1) {
			string line = string.Empty;
			TextAsset stages = Resources.Load("stages/S") as TextAsset;
			System.IO.StringReader reader = new System.IO.StringReader(stages.text);
			using (reader) {
				line = reader.ReadLine ();
				if (line != string.Empty)
					nr_stages = int.Parse (line);
			}
		}
	}
}
