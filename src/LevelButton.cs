using UnityEngine;
using UnityEngine.UI;


public class LevelButton : MonoBehaviour {

    /// <summary>
    /// Public, so Unity serializes it and shows it in the inspector.
    /// </summary>
    public LevelInfo info;

	void Start () {
        
	
	}
	
	void Update () {
	
	}
}
