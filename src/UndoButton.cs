using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the undo button: shows the cost in its "Cost" child, hidden while the undo is free.
/// </summary>
public class UndoButton : MonoBehaviour {

	private bool is_free;

	public void updateCostValue(int cost) {
		transform.FindChild("Cost").GetComponent<Text>().text = "" + cost;
	}

	public void setFree(bool state) {
		is_free = state;
		transform.FindChild("Cost").gameObject.SetActive(!state);
	}

	public bool isFree() {
		return is_free;
	}

	public void enable(bool state) {
		GetComponent<Button>().interactable = state;
	}
}
