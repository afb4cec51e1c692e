using UnityEngine;

public class BuyMultiplier : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		SaveLoad.Load();
		// The test item's saved flag hides this purchase button once it has been bought.
		if (SaveLoad.meta.bool_values.ContainsKey("IAP_TEST")){
			gameObject.SetActive(false);
		}
	}
}
