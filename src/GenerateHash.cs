using UnityEngine;

/// <summary>
/// Has no fields; Unity still calls its empty Start and Update.
/// </summary>
public class GenerateHash : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
