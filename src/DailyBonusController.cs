/*
 * Data holders: check time plus day, and check time alone.
 */
using UnityEngine;

public class DailyBonusCummulativeData {

	public int checkTime;
	public int day;

	public DailyBonusCummulativeData(){

	}
}

public class DailyBonusData {

	public int checkTime;

	public DailyBonusData(){

	}
}
