/*
 * Saved record of one map level: its id, stars and an open, closed or passed state.
 */
using UnityEngine;

public class DataSaveLevel {
	public const string OPEN = "open";
	public const string CLOSED = "closed";
	public const string PASSED = "passed";
	public int id;
	public int star;
	public string type;
}
