using UnityEngine;

public class ComboMatch5Match5 : ComboMatches
{
    public ComboMatch5Match5()
    {
        MatchType = COMBO_MATCH5_MATCH5;
    }
    /// <summary>
    /// Clears every plain gem on the board and leaves other special pieces. Both swapped pieces are
    /// destroyed last.
    /// </summary>
    public override void ComboEffect()
    {
        for (var row = 0; row < _CurrnetLevel.GetGridHeigth(); row++)
        {
            for (var col = 0; col < _CurrnetLevel.GetGridWidth(); col++)
            {
                //Checking the colors...  
                var ges = _board.getObjectGridElement(row, col);
                if (ges != null && (ges.baseObject.Type == "Gem" && ges.baseObject.Type != "match_5"))
                {
                    ges.Destructor();
                }
            }
        }

        MainGem.Destructor();
        SecondaryGem.Destructor();
    }
}
