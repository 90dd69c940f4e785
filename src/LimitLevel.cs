/*
 * Move or time limit for a level, giving its type, its maximum value and its current counter.
 */
using UnityEngine;


public class LimitLevel
{
    public static string LIMIT_MOVES = "moves";
    public static string LIMIT_TIME = "time";
    public string type;
    public int value;
    public int current;
}
