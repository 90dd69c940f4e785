/*
 * Plain record holding an integer level and a float exp value.
 */
using UnityEngine;

public class TempPandaLevel
{
    public int level;
    public float exp;
}
