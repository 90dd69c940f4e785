/*
 * Weighted prize wheel. StartWheel draws a prize into prizeToGet, and Update spins the wheel at 50
 * degrees per second. Once the wheel passes that prize's stop angle, Update opens the GetPrize
 * popup under the GameUI object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BonusWheel : MonoBehaviour
{
	private bool isStart;

	private GameObject Wheel;

	private Dictionary<Prizes, int> PrizeChance = new Dictionary<Prizes, int>();

	private int prizeToGet;

	private bool NeedToRotate;

	private GameObject GetPrizePanel;

	private void Awake()
	{
		Wheel = transform.Find("Wheel").gameObject;
		// These values are rising cumulative thresholds out of 320, not separate weights. For
		// example, destroyHorLine covers draws 41 to 50.
		PrizeChance.Add(Prizes.destroy5inRow, 10);
		PrizeChance.Add(Prizes.destroyBomb, 40);
		PrizeChance.Add(Prizes.destroyHorLine, 50);
		PrizeChance.Add(Prizes.destroyOneElement, 70);
		PrizeChance.Add(Prizes.destroyVerLine, 100);
		PrizeChance.Add(Prizes.coin20, 130);
		PrizeChance.Add(Prizes.coin30, 170);
		PrizeChance.Add(Prizes.SuperPrize, 320);
		NeedToRotate = false;
		prizeToGet = 1;
	}

	public void StartWheel()
	{
		int result;
		System.Random random = new System.Random();
		result = random.Next(0, 320);
		foreach (KeyValuePair<Prizes, int> item in PrizeChance)
		{
			if (result <= item.Value)
			{
				// The first threshold not below the draw wins, with entries met in the order
				// added; a draw of 45 passes 10 and 40 and stops at 50. prizeToGet is the enum
				// value plus one, the 1-based sector index that Update turns into a stop angle.
				prizeToGet = (int)item.Key;
				prizeToGet++;
				break;
			}
		}
		// A wheel left past 5 degrees first turns forward until it wraps below 10 degrees, so the
		// counted spin starts near zero.
		if (Wheel.transform.localRotation.eulerAngles.z > 5f)
		{
			NeedToRotate = true;
		}
		else
		{
			isStart = true;
		}
	}

	private void Update()
	{
		Quaternion localRotation = Wheel.transform.localRotation;
		// Stop angle is the sector centre shifted a quarter turn, taken within 0-360 as the
		// wheel's angle is; e.g. prizeToGet 3 stops at 3*45-22-90 = 23 degrees, 1 at 293.
		if (localRotation.eulerAngles.z >= (prizeToGet * 45 - 22 - 90 + 360) % 360 && isStart)
		{
			isStart = false;
			GetPrizePanel = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popups/GetPrize")) as GameObject;
			GetPrizePanel.transform.SetParent(GameObject.Find("GameUI").transform, false);
			GetPrizePanel.SetActive(true);
		}
		if (NeedToRotate)
		{
			Wheel.transform.Rotate(0f, 0f, 50f * Time.deltaTime);
			// Rounding the angle catches the wrap from about 359 back to 0.
			if (Convert.ToInt32(Wheel.transform.localRotation.eulerAngles.z) < 10)
			{
				NeedToRotate = false;
				isStart = true;
			}
		}
		if (isStart)
		{
			float z = 50f * Time.deltaTime;
			Wheel.transform.Rotate(0f, 0f, z);
		}
	}
}
