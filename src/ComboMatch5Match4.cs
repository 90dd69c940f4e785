/*
 * Spreads the main gem's color into specials: each cell holding a plain "Gem" of MainGem's color
 * gets a MATCH4_ROW or MATCH4_COL special in its place, and that special is queued on the board's
 * destruction queue. SecondaryGem is destroyed once the sweep ends.
 */
using DG.Tweening;
using UnityEngine;

public class ComboMatch5Match4 : ComboMatches
{
    public ComboMatch5Match4()
    {
        MatchType = COMBO_MATCH5_MATCH4;
    }

    public override void ComboEffect()
    {
        var color = MainGem.color;
        for (var row = 0; row < _CurrentLevel.GetGridHeigth(); row++)
        for (var col = 0; col < _CurrentLevel.GetGridWidth(); col++)
        {
            //Checking the colors...  
            var obj = _board.getObject(row, col);
            if (obj != null && obj.Type == "Gem" && obj.color == color)
            {
                BaseGemObject special = null;
                // Cell parity alternates the two kinds like a checkerboard: (2,4) sums to 6 and
                // gets MATCH4_ROW, while (2,5) sums to 7 and gets MATCH4_COL.
                if ((row + col) % 2 == 0)
                {
                    var data = new GameObjectFactoryData(row, col, MATCH4_ROW, color);
                    special = _board.SelectBaseGem(data);
                }
                else
                {
                    var data = new GameObjectFactoryData(row, col, MATCH4_COL, color);
                    special = _board.SelectBaseGem(data);
                }

                _board.ObjectReplacement(obj, special);
                _board.destructionQueue.Enqueue(special);
            }
        }

        SecondaryGem.Destructor();
    }
}
