using UnityEngine;

/// <summary>
/// On the hint button: the same cost display as the undo button.
/// </summary>
public class HintButton : UndoButton {
}
