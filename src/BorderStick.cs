/*
 * Trims a border stick's two end images by setting each one's fill amount on its own.
 */
using UnityEngine;
using UnityEngine.UI;


public class BorderStick : MonoBehaviour {

	public Image image1;
	public Image image2;

 
    public void cropLeftOrTop(float value)
    {
        image1.fillAmount = value;
    }

    public void cropRightOrBottom(float value)
    {
        image2.fillAmount = value;
    }
}
