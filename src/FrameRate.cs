using UnityEngine;

public class FrameRate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// vSync must be off, or targetFrameRate is ignored.
		QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
