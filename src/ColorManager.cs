/*
 * Picks gem colour names: uniformly from GemMaterials when no weights are given, otherwise by
 * roulette-wheel selection over the weight dictionary. ResetRandomColor stores the pick in
 * randomColor.
 */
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

	/// <summary>
	/// Last colour chosen by ResetRandomColor; null until it is called, or when selection yields no
	/// colour.
	/// </summary>
	public static string randomColor;

	public ColorManager()
	{
	}

	public static string selectColor(Dictionary<string, float> colorsWeight)
	{
		if (colorsWeight == null)
		{
			return ColorManager.randomSelect();
		}
		return ColorManager.rouletteSelect(colorsWeight);
	}

	public static void ResetRandomColor(Dictionary<string, float> colorsWeight)
	{
		ColorManager.randomColor = ColorManager.selectColor(colorsWeight);
	}

	/// <summary>
	/// Example: weights Blue 1 and Red 3 give a total of 4. A draw of 2.5 passes Blue (sum 1) and
	/// returns Red (sum 4). Order follows dictionary enumeration.
	/// </summary>
	private static string rouletteSelect(Dictionary<string, float> _colorsWeight)
	{
		float total = 0f;
		foreach (KeyValuePair<string, float> entry in _colorsWeight)
		{
			total += _colorsWeight[entry.Key];
		}
		float draw = UnityEngine.Random.Range(0f, total);
		float sum = 0f;
		foreach (KeyValuePair<string, float> entry in _colorsWeight)
		{
			sum += _colorsWeight[entry.Key];
			// A draw equal to the total (or a total of 0) takes the colour that reaches it.
			if (draw < sum || sum >= total)
			{
				return entry.Key;
			}
		}
		// Reached only when there is no colour at all.
		return null;
	}

	private static string randomSelect()
	{
		if (ColorManager.GemMaterials != null && ColorManager.GemMaterials.Length > 0)
		{
			int index = UnityEngine.Random.Range(0, ColorManager.GemMaterials.Length);
			return ColorManager.GemMaterials[index];
		}
		return null;
	}
}
