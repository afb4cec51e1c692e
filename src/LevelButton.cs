using UnityEngine;
using UnityEngine.UI;


public class LevelButton : MonoBehaviour {

    /// <summary>
    /// Public, so Unity serializes it and shows it in the inspector.
    /// </summary>
    public LevelInfo info;

    /// <summary>
    /// Click: hands this level, and its stage's last level, over to the game scene and starts it.
    /// </summary>
    public void startLevel()
    {
        GameProperties.class_level = info.class_level;
        GameProperties.min_level = info.min_level;
        GameProperties.max_level = info.max_level;
        GameProperties.last_class = info.class_level;
        Application.LoadLevel("GameLevel");
    }

	void Start () {
        
	
	}
	
	void Update () {
	
	}
}
