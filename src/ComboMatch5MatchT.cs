using DG.Tweening;
using UnityEngine;

public class ComboMatch5MatchT : ComboMatches
{
    public ComboMatch5MatchT()
    {
        MatchType = COMBO_MATCH5_MATCHT;
    }

    /// <summary>
    /// Works like the L combination but produces T specials. Every plain gem matching MainGem's
    /// colour is replaced and queued, then SecondaryGem is destroyed.
    /// </summary>
    public override void ComboEffect()
    {
        var color = MainGem.color;
        for (var row = 0; row < _CurrnetLevel.GetGridHeigth(); row++)
        for (var col = 0; col < _CurrnetLevel.GetGridWidth(); col++)
        {
            //Checking the colors...  
            var obj = _board.getObject(row, col);
            if (obj && obj.Type == "Gem" && obj.color == color)
            {
                var data = new GameObjectFactoryData(row, col, MATCH_T, null);
                var gem2 = _board.SelectBaseGem(data);
                _board.ObjectReplacement(obj, gem2);
                _board.destructionQueue.Enqueue(gem2);
            }
        }

        SecondaryGem.Destructor();
    }
}
