/*
 * Clears OnlyBaseDestroyed on both swapped gems before destroying them, so each Destructor call
 * runs with the flag already false.
 */
using DG.Tweening;
using UnityEngine;

public class ComboMatchLMatchT : ComboMatches
{
    public ComboMatchLMatchT()
    {
        MatchType = COMBO_MATCH_L_MATCH_T;
    }

    public override void ComboEffect()
    {
        MainGem.OnlyBaseDestroyed = false;
        SecondaryGem.OnlyBaseDestroyed = false;
        MainGem.Destructor();
        SecondaryGem.Destructor();
    }
}
