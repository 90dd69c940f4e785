/*
 * Plain data holder pairing a long time value with an integer count.
 */
using UnityEngine;

public class AmountSpentAddStep {
    public long time;
    public int count;

    public AmountSpentAddStep() {
    }
}
