/*
 * Horizontal four-gem match type worth an object score of 40, with two arrow image slots.
 */
using UnityEngine;
using UnityEngine.UI;
public class ComboMatch4Row : ComboMatches
{

    public Image ComboArrowLeft;
    public Image ComboArrowRight;

    public ComboMatch4Row() : base()
    {
        MatchType = MATCH4_ROW;
        ObjectScore = 40;
    }
}
