/*
 * Writes a sign and an amount into the Text on this object, recolors it from an HTML color string,
 * then activates the object so the value appears.
 */
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

public class BCFloatingText : MonoBehaviour
{
    private Text txt;

    public void SetData(long addValue, string mark = "+", string colorString = "#26FF66FF")
    {
        txt = gameObject.GetComponent<Text>();

        if (txt == null)
        {
            return;
        }
        //change color
        Color outColor;
        // A color string that cannot be parsed keeps the Text's current color, and the value is
        // still written.
        if (ColorUtility.TryParseHtmlString(colorString, out outColor))
        {
            txt.color = outColor;
        }

        //change value
        txt.text = mark + addValue;
        
        //active
        gameObject.SetActive(true);
    }
}
