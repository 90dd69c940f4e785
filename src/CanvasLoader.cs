/*
 * Scales the canvas to screen width only when the camera aspect truncates to 12 tenths (1.2 to
 * just under 1.3); otherwise it scales to height.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasLoader : MonoBehaviour
{
	public CanvasScaler canvasScaler;

	private void Awake()
	{
		int aspectTenths = (int)(Camera.main.aspect * 10f);
		if (aspectTenths == 12)
		{
			canvasScaler.matchWidthOrHeight = 0f;
		}
		else
		{
			canvasScaler.matchWidthOrHeight = 1f;
		}
	}
}
