/*
 * Serializable record of an unlocked level, upgrade level and price.
 */
using UnityEngine;

[System.Serializable]
public class DataUpgradeLevel {
	public int unlockedLevel;
	public int upgradeLevel;
	public int price;
}
