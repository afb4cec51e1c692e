using UnityEngine;

public class CheckLastStage : MonoBehaviour {

	public GameObject levels;
	// Use this for initialization
	void Start () {
		// -1 means no stage has been played yet. Otherwise its level list reopens only if that
		// stage's file loads.
		if (GameProperties.last_class != -1)
		{
			StageParser stage_parser = new StageParser();
			if (stage_parser.LoadFile(GameProperties.last_class, "stages/"+GameProperties.last_class+"/S"))
			{
				levels.SetActive(true);
				levels.GetComponent<StageUpdate>().updateLevelButtons(stage_parser);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
