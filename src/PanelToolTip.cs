/*
 * Tooltip that activates its own GameObject with the given text on show and deactivates it on
 * close.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelToolTip : MonoBehaviour {


    public TMPro.TMP_Text message;
    

    public void show(string text)
    {

        gameObject.SetActive(true);
        message.text = text;

    }

    public void close()
    {
        gameObject.SetActive(false);
    }


}
