/*
 * Drives the end-of-level panel. Each of the three enable methods first hides every piece through
 * disable. It then writes the tip and acknowledgement texts, tints the panel, places the retry and
 * next buttons and shows only the pieces for that outcome. Gold shows the next button alone,
 * silver shows both buttons spread apart, and game over shows retry alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishScreen : MonoBehaviour {

    public GameObject next_button;
    public GameObject retry_button;
    public GameObject finish_screen;

    public GameObject win;

    public GameObject gold;
    public GameObject silver;

    public GameObject gold_count;

    /// <summary>
    /// Horizontal offset from default_pos, used only by enableSilver to set the two buttons apart;
    /// with 0 and 170, retry sits at x -170 and next at x 170.
    /// </summary>
    public int y_dist_buttons = 170;

    /// <summary>
    /// X position the buttons are centred on; Start sets it to 0, the same value this float holds
    /// before Start runs.
    /// </summary>
    private float default_pos;

	// Use this for initialization
	void Start () {
        default_pos = 0;
	}

    /// <summary>
    /// Hides the panel, both buttons, both medals and the win label, leaving gold_count untouched;
    /// every enable method calls it first so pieces shown for an earlier outcome, such as the
    /// silver medal or the +N label, do not stay visible.
    /// </summary>
    public void disable()
    {
        finish_screen.SetActive(false);
        retry_button.SetActive(false);
        next_button.SetActive(false);
        gold.SetActive(false);
        silver.SetActive(false);
        win.SetActive(false);
    }

    public void enableGold(bool is_next_exit, int nr_golds_win)
    {
        disable();

        finish_screen.transform.FindChild("Tip").
            GetComponent<Text>().text
                = "Keep it up!";

        finish_screen.transform.FindChild("Acknowledge").
            GetComponent<Text>().text
                = "Perfect!";

        finish_screen.
            GetComponent<Image>().
            color = GameColors.GOLDEN;

        // Only the label text on the next button's first child changes between Exit and Next.
        if (is_next_exit)
            next_button.transform.GetChild(0).
                GetComponent<Text>().text
                    = "Exit";
        else
            next_button.transform.GetChild(0).
                GetComponent<Text>().text
                    = "Next";

        // Only x is replaced; y and z are read back so the buttons keep their vertical place. Both
        // are centred here because enableSilver may have left them apart.
        Vector3 retry_position = retry_button.GetComponent<RectTransform>().localPosition;
        Vector3 next_position = next_button.GetComponent<RectTransform>().localPosition;

        retry_button.GetComponent<RectTransform>().localPosition = new Vector3(default_pos, retry_position.y, retry_position.z);
        next_button.GetComponent<RectTransform>().localPosition = new Vector3(default_pos, next_position.y, next_position.z);
        
        finish_screen.SetActive(true);
        next_button.gameObject.SetActive(true);
        gold.SetActive(true);



        // The +N label appears only for a positive count; zero or a negative value leaves it
        // hidden from disable.
        if (nr_golds_win > 0)
        {
            win.transform.FindChild("Text").
                GetComponent<Text>().text
                    = "+" + nr_golds_win;

            win.SetActive(true);
        }

        // GoldCount.refresh reloads saved data before writing the total, so the shown count is
        // whatever gold was saved before this call.
        gold_count.GetComponent<GoldCount>().refresh();
    }

    public void enableSilver(bool is_next_exit, int turns_to_gold)
    {
        disable();


        // turns_to_gold is negated for display, so it is expected to be negative: -1 gets the
        // singular wording, and -3 gives "Next time try with 3 less moves."
        if (turns_to_gold == -1)
            finish_screen.transform.FindChild("Tip").
                GetComponent<Text>().text
                    = "Next time try with 1 less move.";
        else
            finish_screen.transform.FindChild("Tip").
                GetComponent<Text>().text
                    = "Next time try with " + (-turns_to_gold) + " less moves.";

        finish_screen.transform.FindChild("Acknowledge").
            GetComponent<Text>().text
                = "Well done!";

        finish_screen.
            GetComponent<Image>().
            color = GameColors.SILVER;

        if (is_next_exit)
            next_button.transform.GetChild(0).
                GetComponent<Text>().text
                    = "Exit";
        else
            next_button.transform.GetChild(0).
                GetComponent<Text>().text
                    = "Next";

        Vector3 retry_position = retry_button.GetComponent<RectTransform>().localPosition;
        Vector3 next_position = next_button.GetComponent<RectTransform>().localPosition;

        // Spreads the buttons symmetrically around default_pos, since both are shown in this
        // outcome.
        retry_button.GetComponent<RectTransform>().localPosition = new Vector3(default_pos - y_dist_buttons, retry_position.y, retry_position.z);
        next_button.GetComponent<RectTransform>().localPosition = new Vector3(default_pos + y_dist_buttons, next_position.y, next_position.z);

        finish_screen.SetActive(true);
        next_button.gameObject.SetActive(true);
        retry_button.gameObject.SetActive(true);
        silver.SetActive(true);
    }

    public void enableGameOver()
    {
        disable();

        finish_screen.transform.FindChild("Tip").
            GetComponent<Text>().text
                = "You can always try different approaches!";

        finish_screen.transform.FindChild("Acknowledge").
            GetComponent<Text>().text
                = "Don't give up!";

        finish_screen.
            GetComponent<Image>().
            color = GameColors.BRONZE;

        // Both buttons are centred, though only retry is shown afterwards.
        Vector3 retry_position = retry_button.GetComponent<RectTransform>().localPosition;
        Vector3 next_position = next_button.GetComponent<RectTransform>().localPosition;

        retry_button.GetComponent<RectTransform>().localPosition = new Vector3(default_pos, retry_position.y, retry_position.z);
        next_button.GetComponent<RectTransform>().localPosition = new Vector3(default_pos, next_position.y, next_position.z);

        finish_screen.SetActive(true);
        retry_button.gameObject.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
