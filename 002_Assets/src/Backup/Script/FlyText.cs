/*
 * Sets the text, color and size of a Text. The Text is looked up in OnEnable, so the object must
 * have been enabled before SetData is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class BCFlyText : MonoBehaviour
{
    private Text txtFly;

    private void OnEnable()
    {
        txtFly = GetComponent<Text>();
    }

    public void SetData(string text, Color fontColor, int fontSize)
    {
        this.txtFly.text = text;
        this.txtFly.color = fontColor;
        this.txtFly.fontSize = fontSize;
    }
}
