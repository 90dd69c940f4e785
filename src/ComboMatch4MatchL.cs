using UnityEngine;

/// <summary>
/// Four-match combined with an L shape: clears a 3x3 area, then three rows and three columns.
/// </summary>
public class ComboMatch4MatchL : ComboMatches
{
    public ComboMatch4MatchL() : base()
    {
        MatchType = COMBO_MATCH4_MATCHL;
    }

    public override void ComboEffect()
    {
        BaseGemObject addGameObject;

        for (int i = 1; i >= -1; i--)
        {
            for (int j = 1; j >= -1; j--)
            {
                DestroyBomb(gemArray, MainGem.row + i, MainGem.col + j);
            }
        }

        for (int i = 1; i >= -1; i--)
        {
            // In each of the three rows the scan starts just left of the centre and the first gem
            // found sets off a row clear. The break limits this to one gem per row.
            for (int j = _CurrnetLevel.GetGridWidth() / 2 - 1; j < _CurrnetLevel.GetGridWidth(); j++)
            {
                addGameObject = _board.getObject(MainGem.row + i, j);

                if(addGameObject != null)
                {
                    _board.gemArray[addGameObject.row, addGameObject.col].Destructor();
                    ComboMatchEffect.RowDestruction(addGameObject);
                    break;
                }
            }
        }

        for (int i = 1; i >= -1; i--)
        {
            // The columns work the same way: the scan starts just above the middle row and stops
            // at the first gem found.
            for (int j = _CurrnetLevel.GetGridHeigth() / 2 - 1; j < _CurrnetLevel.GetGridHeigth(); j++)
            {
                addGameObject = _board.getObject(j, MainGem.col + i);

                if(addGameObject != null)
                {
                    _board.gemArray[addGameObject.row, addGameObject.col].Destructor();
                    ComboMatchEffect.ColDestruction(addGameObject);
                    break;
                }
            }
        }
    }
}
