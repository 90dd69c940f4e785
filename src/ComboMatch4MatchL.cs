/*
 * Combo of a four-gem match with an L match. It bombs the 3x3 block around MainGem. It then starts
 * a row clear from one gem in each of the three rows through it, and a column clear from one gem
 * in each of the three columns.
 */
using UnityEngine;

public class ComboMatch4MatchL : ComboMatches
{
    public ComboMatch4MatchL() : base()
    {
        MatchType = COMBO_MATCH4_MATCHL;
    }

    public override void ComboEffect()
    {
        BaseGemObject found;

        for (int i = 1; i >= -1; i--)
        {
            for (int j = 1; j >= -1; j--)
            {
                DestroyBomb(gemArray, MainGem.row + i, MainGem.col + j);
            }
        }

        for (int i = 1; i >= -1; i--)
        {
            // The scan starts at width/2 - 1 (column 3 on a width of 8) and stops at the first gem
            // found, destroying that gem's cell before its row clear.
            for (int j = _CurrentLevel.GetGridWidth() / 2 - 1; j < _CurrentLevel.GetGridWidth(); j++)
            {
                found = _board.getObject(MainGem.row + i, j);

                if(found != null)
                {
                    _board.gemArray[found.row, found.col].Destructor();
                    ComboMatchEffect.RowDestruction(found);
                    break;
                }
            }
        }

        for (int i = 1; i >= -1; i--)
        {
            for (int j = _CurrentLevel.GetGridHeigth() / 2 - 1; j < _CurrentLevel.GetGridHeigth(); j++)
            {
                found = _board.getObject(j, MainGem.col + i);

                if(found != null)
                {
                    _board.gemArray[found.row, found.col].Destructor();
                    ComboMatchEffect.ColDestruction(found);
                    break;
                }
            }
        }
    }
}
