/*
 * Combo of a four-gem match with a T match: it turns OnlyBaseDestroyed off and destroys the cell
 * of each gem present.
 */
using UnityEngine;

public class ComboMatch4MatchT : ComboMatches
{
    public ComboMatch4MatchT() : base()
    {
        MatchType = COMBO_MATCH4_MATCHT;
    }

    public override void ComboEffect()
    {
        MainGem.OnlyBaseDestroyed = false;
        
        _board.gemArray[MainGem.row, MainGem.col].Destructor();

        // The second gem may be missing.
        if (SecondaryGem)
        {
            SecondaryGem.OnlyBaseDestroyed = false;
            _board.gemArray[SecondaryGem.row, SecondaryGem.col].Destructor();
        }
    }
}
