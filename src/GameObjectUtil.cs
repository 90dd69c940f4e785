using UnityEngine;
using UnityEngine.UI;

public static class GameObjectUtil
{
	/// <summary>
	/// Sets the alpha of the graphic's colour at once.
	/// </summary>
	public static void SetFade(Graphic graphic, float alpha)
	{
		Color color = graphic.color;
		color.a = alpha;
		graphic.color = color;
	}

	/// <summary>
	/// Puts the object under parent, keeping its local position, rotation and scale.
	/// </summary>
	public static void SetupParent(GameObject child, Transform parent)
	{
		child.transform.SetParent(parent, false);
	}
}
