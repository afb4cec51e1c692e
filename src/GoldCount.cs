using UnityEngine;
using UnityEngine.UI;

public class GoldCount : MonoBehaviour {

	// Use this for initialization
	void Start () {
        refresh();
	}
	
    public void refresh()
    {
        // Reloads from storage on every call, so the text always reflects saved data.
        SaveLoad.Load();
        transform.FindChild("Text").GetComponent<Text>().text = "" + SaveLoad.meta.gold;
    }

	// Update is called once per frame
	void Update () {
	}
}
