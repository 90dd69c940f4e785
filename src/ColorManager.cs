using System;
using System.Collections.Generic;

public class ColorManager
{
	public const string BLUE = "Blue";

	public const string GREEN = "Green";

	public const string PURPLE = "Purple";

	public const string RED = "Red";

	public const string YELLOW = "Yellow";

	public const string ORANGE = "Orange";

	public const string GRAY = "Gray";

	public static string[] GemMaterials = new string[]
	{
		"Blue",
		"Green",
		"Purple",
		"Red",
		"Yellow",
		"Orange",
		"Gray"
	};

	public static string randomColor;

	public ColorManager()
	{
	}

	/// <summary>
	/// A null weight table means a uniform pick from all seven colours.
	/// </summary>
	public static string selectColor(Dictionary<string, float> param1)
	{
		if (param1 == null)
		{
			return ColorManager.randomSelect();
		}
		return ColorManager.rouletteSelect(param1);
	}

	public static void ResetRandomColor(Dictionary<string, float> param1)
	{
		ColorManager.randomColor = ColorManager.selectColor(param1);
	}

	private static string rouletteSelect(Dictionary<string, float> _colorsWeight)
	{
		float num = 0f;
		foreach (KeyValuePair<string, float> keyValuePair in _colorsWeight)
		{
			num += _colorsWeight[keyValuePair.Key];
		}
		// Example: weights Red 1, Blue 3 give a total of 4. A draw in [0,1) picks Red, and [1,4)
		// picks Blue.
		float num2 = UnityEngine.Random.Range(0f, num);
		float num3 = 0f;
		foreach (KeyValuePair<string, float> keyValuePair2 in _colorsWeight)
		{
			num3 += _colorsWeight[keyValuePair2.Key];
			// A draw equal to the total (or a total of 0) takes the colour that reaches it.
			if (num2 < num3 || num3 >= num)
			{
				return keyValuePair2.Key;
			}
		}
		// Reached only when there is no colour at all.
		return null;
	}

	private static string randomSelect()
	{
		if (ColorManager.GemMaterials != null && ColorManager.GemMaterials.Length > 0)
		{
			int num = UnityEngine.Random.Range(0, ColorManager.GemMaterials.Length);
			string result = ColorManager.GemMaterials[num];
			return result;
		}
		return null;
	}
}
