/*
 * Moves the object around a horizontal circle of the given radius, advancing speed radians per
 * frame. Position and angle are static, so a new instance carries on where the last one stopped
 * unless it sits more than three radii away.
 */
using UnityEngine;

public class AnimateBackground : MonoBehaviour {
	public float speed = 0.012f;
	public float radius = 1.0f;

	static bool first_time = true;
	static float count = 0;
	static Vector3 current_pos;
	// Use this for initialization
	void Start () {
		if (first_time || (current_pos - transform.localPosition).magnitude > 3.0f * radius) {
			current_pos = transform.localPosition;
			count = 0.0f;
			first_time = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 offset = new Vector3((float) (System.Math.Sin (count + speed) - System.Math.Sin (count)) * radius,
		                              0.0f,
		                         (float) (System.Math.Cos (count + speed) - System.Math.Cos (count)) * radius);

		transform.localPosition =  current_pos + offset;
		current_pos = transform.localPosition;
		count += speed;
		// Wraps the angle so it stays within one turn.
		if (count > 2.0f * Mathf.PI)
			count -= 2.0f * Mathf.PI;
	}
}
