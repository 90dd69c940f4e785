/*
 * Defines the MATCH_T kind, scoring 100, with the base no-op ComboEffect.
 */
using DG.Tweening;
using UnityEngine;

public class ComboMatchT : ComboMatches
{
    public ComboMatchT()
    {
        MatchType = MATCH_T;
        ObjectScore = 100;
    }
}
