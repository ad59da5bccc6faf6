/*
 * Shows "Tip: " and the map's tip while preparing, or blank otherwise; with no map info or an
 * empty tip it clears the text and deactivates itself.
 */
using UnityEngine;

public class helpfulTip : MonoBehaviour
{

    string text = string.Empty;
    // Update is called once per frame
    void Update()
    {
        if (mapInfo.inst != null && mapInfo.inst.tip != string.Empty)
        {
            if (preparationsMenu.preparing)
            {
                GetComponent<readOut>().SetText("Tip: " + mapInfo.inst.tip);
            }
            else
            {
                GetComponent<readOut>().SetText(string.Empty);
            }
        }
        else
        {
            GetComponent<TextMesh>().text = string.Empty;
            gameObject.SetActive(false);
        }
    }
}
