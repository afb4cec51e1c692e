/*
 * Defines the game's shared colors as static fields and converts a parser cell color into the
 * color used to paint it. The remaining colors are plain values read by other code.
 */
using UnityEngine;

public static class GameColors {
	public static Color GOLDEN = new Color(0.922f, 0.624f, 0.039f); //#EB9F0A
	public static Color SILVER = new Color(0.741f, 0.765f, 0.765f); //#BDC3C3
	public static Color BRONZE = new Color(0.651f, 0.333f, 0.776f); //#A655C6
	public static Color WHITE = new Color (0.9f, 0.9f, 0.9f); //#E6E6E6
	public static Color NONE = new Color (0, 0, 0, 0); //#000000 with 100% transparency
	public static Color UNDEFINED = new Color(0, 0, 0, 0);
	public static Color RED = new Color(0.812f, 0.29f, 0.29f);
	public static Color GREEN = new Color(0.431f, 0.765f, 0.482f);
	public static Color BLUE = new Color(0.408f, 0.604f, 0.769f);
	public static Color YELLOW = new Color(0.749f, 0.745f, 0.478f);
	public static Color PURPLE = new Color(0.659f, 0.329f, 0.71f);
	public static Color STAGE_UI_BUTTON_UNSELECTED = new Color(0.5f, 0.5f, 0.5f);
	public static Color STAGE_UI_BUTTON_SELECTED = new Color(0.9f, 0.9f, 0.9f);

	public static Color getColorFromParser(GridParser.CellColor cell_color) {
		switch (cell_color) {
			case GridParser.CellColor.Red: return RED;
			case GridParser.CellColor.Blue: return BLUE;
			case GridParser.CellColor.Green: return GREEN;
			// White cells get NONE, which is fully transparent, rather than the WHITE color.
			case GridParser.CellColor.White: return NONE;
			case GridParser.CellColor.Yellow: return YELLOW;
			case GridParser.CellColor.Purple: return PURPLE;
		}

		// Any other cell color lands here. UNDEFINED holds the same transparent value as NONE but
		// is a separate field.
		return UNDEFINED;
	}
}
