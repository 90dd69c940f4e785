/*
 * Turns each plain "Gem" of the main gem's color into a MATCH_T special in place and queues each
 * new special on the board's destruction queue, then destroys SecondaryGem.
 */
using DG.Tweening;
using UnityEngine;

public class ComboMatch5MatchT : ComboMatches
{
    public ComboMatch5MatchT()
    {
        MatchType = COMBO_MATCH5_MATCHT;
    }

    public override void ComboEffect()
    {
        var color = MainGem.color;
        for (var row = 0; row < _CurrentLevel.GetGridHeigth(); row++)
        for (var col = 0; col < _CurrentLevel.GetGridWidth(); col++)
        {
            //Checking the colors...  
            var obj = _board.getObject(row, col);
            if (obj && obj.Type == "Gem" && obj.color == color)
            {
                // A null color goes to the factory here, while the MATCH4 combo passes the main
                // gem's color.
                var data = new GameObjectFactoryData(row, col, MATCH_T, null);
                var special = _board.SelectBaseGem(data);
                _board.ObjectReplacement(obj, special);
                _board.destructionQueue.Enqueue(special);
            }
        }

        SecondaryGem.Destructor();
    }
}
