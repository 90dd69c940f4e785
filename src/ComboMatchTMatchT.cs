/*
 * Clears OnlyBaseDestroyed on both gems and destroys MainGem; SecondaryGem is destroyed only when
 * Unity's bool test finds it present.
 */
using DG.Tweening;
using UnityEngine;

public class ComboMatchTMatchT : ComboMatches
{
    public ComboMatchTMatchT()
    {
        MatchType = COMBO_MATCH_T_MATCH_T;
    }


    public override void ComboEffect()
    {
        MainGem.OnlyBaseDestroyed = false;
        SecondaryGem.OnlyBaseDestroyed = false;
        MainGem.Destructor();
        if (SecondaryGem)
        {
            SecondaryGem.Destructor();
        }
    }
}
