/*
 * A serializable level goal: a type, an optional color, a target count and current progress.
 * availableGoals decides whether a destroyed gem counts toward the goal by both color and type,
 * while combos are matched by type alone.
 */
using System;

[Serializable]
public class MissionLevel
{
    public string Type;
    public string Color;
    public int Count;
    public int CurrentCount;
    public bool _isComplete;

    public MissionLevel()
    {
        
    }

    /// <summary>
    /// A null or empty type leaves every field at its default, so Count is 0 and isComplete is true
    /// at once.
    /// </summary>
    public MissionLevel(string _type = "", int _count = 0)
    {
        if (_type != string.Empty && _type != null)
        {
            this.Type = _type;
            this.Count = _count;
            this.CurrentCount = 0;
        }
    }

    public void ResetGoal()
    {
        CurrentCount = 0;
        _isComplete = false;
    }

    public bool isComplete()
    {
        return CurrentCount >= Count;
    }

    /// <summary>
    /// This goes negative after overshooting: a Count of 10 and a CurrentCount of 12 give -2.
    /// </summary>
    public int leftGoal()
    {
        return Count - CurrentCount;
    }

    public bool availableGoals(BaseGemObject gemObject)
    {
        return availableForColor(gemObject) && availableByType(gemObject);
    }
    public bool availableGoalsCombo(ComboMatches combo)
    {
        return Type == combo.MatchType;
    }

    /// <summary>
    /// For DropElement goals, Color holds a numeric id compared with the element's id, and
    /// int.Parse throws if it is not a number. For other goals, an empty Color matches any gem
    /// color.
    /// </summary>
    private bool availableForColor(BaseGemObject gemObject)
    {
        if(gemObject.Type == "DropElement" && Type == "DropElement")
        {
            return int.Parse(Color) == (gemObject as DropElement).id;
        }
        return string.IsNullOrEmpty(Color) || Color == gemObject.color;
    }
    
    
    private bool availableByType(BaseGemObject gemObject)
    {
        // LineDestruction goals also accept the match_4_col and match_4_row gem types.
        if (Type == "LineDestruction")
        {
            if (gemObject.Type == "match_4_col" || gemObject.Type == "match_4_row")
            {
                return true;
            }
        }

        return Type == gemObject.Type;
    }
    
    /// <summary>
    /// Type "gem" with Color "red" gives "gemred"; without a color, only the type is returned.
    /// </summary>
    public string getTypeForAnalitic()
    {
        if (string.IsNullOrEmpty(Color))
        {
            return Type;
        }

        return Type + Color;
    }
}
