/// <summary>
/// Vertical four-gem match type worth an object score of 40.
/// </summary>
public class ComboMatch4Col : ComboMatches
{
    public ComboMatch4Col() : base()
    {
        MatchType = MATCH4_COL;
        ObjectScore = 40;
    }
}
