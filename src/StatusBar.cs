/*
 * Shows save-wide progress: refresh reloads saved data and counts finished stages and gold stages
 * into two labels, while a separate unlock counter lives only in this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusBar : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        refresh();
	}

    public void refresh()
    {
        SaveLoad.Load();

        int gold_count = 0;
        int done_count = 0;

        // Each stage is checked for both flags independently, so a stage with both set adds to
        // both counts.
        foreach(var entry in SaveLoad.stages.info)
        {
            if (entry.Value.is_done)
                done_count++;

            if (entry.Value.is_gold)
                gold_count++;
        }

        transform.FindChild("StarCount").FindChild("Text").
            GetComponent<Text>().text
            = ""+gold_count;

        transform.FindChild("FinishCount").FindChild("Text").
            GetComponent<Text>().text
            = "" + done_count;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Starts at 0 for each instance and is neither read from nor written to saved data; each
    /// incrementUnlock call adds one and redraws the label.
    /// </summary>
    private int unlock_count;
    public void incrementUnlock()
    {
        unlock_count++;

        transform.FindChild("Unlocked").FindChild("Text").
            GetComponent<Text>().text
            = "" + unlock_count;

    }
}
