using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the hint button: the same cost display as the undo button.
/// </summary>
public class HintButton : UndoButton {

	public bool isEnabled() {
		return GetComponent<Button>().interactable;
	}
}
