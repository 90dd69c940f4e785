/*
 * Turns each plain "Gem" of the main gem's color into a MATCH_L special in place and queues each
 * new special on the board's destruction queue, then destroys SecondaryGem.
 */
using DG.Tweening;
using UnityEngine;

public class ComboMatch5MatchL : ComboMatches
{
    public ComboMatch5MatchL()
    {
        MatchType = COMBO_MATCH5_MATCHL;
    }

    public override void ComboEffect()
    {
        var color = MainGem.color;
        for (var row = 0; row < _CurrentLevel.GetGridHeigth(); row++)
        for (var col = 0; col < _CurrentLevel.GetGridWidth(); col++)
        {
            //Checking the colors...  
            var obj = _board.getObject(row, col);
            // The implicit bool test on obj is false both for null and for a destroyed Unity
            // object.
            if (obj && obj.Type == "Gem" && obj.color == color)
            {
                var data = new GameObjectFactoryData(row, col, MATCH_L, null);
                var special = _board.SelectBaseGem(data);
                _board.ObjectReplacement(obj, special);
                _board.destructionQueue.Enqueue(special);
            }
        }

        SecondaryGem.Destructor();
    }
}
