using UnityEngine;
using Soomla.Store;

public class BuyMultiplier : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Click: buys the test item through the store; ExampleWindowScript saves its flag once paid.
	public void buy() {
		StoreInventory.BuyItem(ExampleAssets.TEST_ID);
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
