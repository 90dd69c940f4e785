/*
 * Defines the MATCH_L kind, scoring 100, with the base no-op ComboEffect.
 */
using DG.Tweening;
using UnityEngine;

public class ComboMatchL : ComboMatches
{
    public ComboMatchL()
    {
        MatchType = MATCH_L;
        ObjectScore = 100;
    }
}
