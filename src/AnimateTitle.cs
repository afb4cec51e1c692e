using UnityEngine;

public class AnimateTitle : MonoBehaviour {
	public float direction = 0.012f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Reverses rotation once z leaves the five degree band; eulerAngles are 0 to 360, so
		// the angle is taken as -180 to 180 first.
		if (Mathf.Abs(Mathf.DeltaAngle(0, transform.rotation.eulerAngles.z)) > 5.0f)
			direction *= -1.0f;
		transform.Rotate (direction, direction, direction);
	}
}
