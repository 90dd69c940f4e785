/*
 * Clears OnlyBaseDestroyed on both gems, then runs DestroyBomb on the 5×5 square centred on
 * MainGem, offsets +2 down to -2; DestroyBomb ignores off-board cells.
 */
using DG.Tweening;
using UnityEngine;

public class ComboMatchLMatchL : ComboMatches
{
    public ComboMatchLMatchL()
    {
        MatchType = COMBO_MATCH_L_MATCH_L;
    }

    public override void ComboEffect()
    {
        MainGem.OnlyBaseDestroyed = false;
        SecondaryGem.OnlyBaseDestroyed = false;

        for (int j = 2; j >= -2; j--)
        for (int i = 2; i >= -2; i--)
        {
            DestroyBomb(gemArray, MainGem.row + j, MainGem.col + i);
        }
    }
}
