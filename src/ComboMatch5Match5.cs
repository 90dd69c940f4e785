/*
 * Sweeps the whole grid and destroys each grid element whose object has Type "Gem", then destroys
 * both swapped gems; elements whose object has any other Type stay.
 */
using UnityEngine;

public class ComboMatch5Match5 : ComboMatches
{
    public ComboMatch5Match5()
    {
        MatchType = COMBO_MATCH5_MATCH5;
    }
    public override void ComboEffect()
    {
        for (var row = 0; row < _CurrentLevel.GetGridHeigth(); row++)
        {
            for (var col = 0; col < _CurrentLevel.GetGridWidth(); col++)
            {
                //Checking the colors...  
                var element = _board.getObjectGridElement(row, col);
                if (element != null && (element.baseObject.Type == "Gem" && element.baseObject.Type != "match_5"))
                {
                    // Destructor is called on the GridElement itself, not on its baseObject as
                    // DestroyBomb does.
                    element.Destructor();
                }
            }
        }

        MainGem.Destructor();
        SecondaryGem.Destructor();
    }
}
