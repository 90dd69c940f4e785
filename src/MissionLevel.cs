using System;

/// <summary>
/// Goal for one level: a gem type, optional colour filter, target count and progress so far.
/// </summary>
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
        // Complete once progress reaches the target; overshooting still counts as complete.
        return CurrentCount >= Count;
    }

    public int leftGoal()
    {
        // Goes negative when progress exceeds the target.
        return Count - CurrentCount;
    }

    public bool availableGoals(BaseGemObject param1)
    {
        return availableForColor(param1) && availableByType(param1);
    }
    public bool availableGoalsCombo(ComboMatches param1)
    {
        return Type == param1.MatchType;
    }

    private bool availableForColor(BaseGemObject param2)
    {
        if(param2.Type == "DropElement" && Type == "DropElement")
        {
            // For drop elements Color holds a numeric id, so a non-numeric Color throws here.
            return int.Parse(Color) == (param2 as DropElement).id;
        }
        // An empty or null Color matches any colour.
        return string.IsNullOrEmpty(Color) || Color == param2.color;
    }
    
    
    private bool availableByType( BaseGemObject param1)
    {
        // A line-destruction goal also accepts the row and column four-match types.
        if (Type == "LineDestruction")
        {
            if (param1.Type == "match_4_col" || param1.Type == "match_4_row")
            {
                return true;
            }
        }

        return Type == param1.Type;
    }
    
    public string getTypeForAnalitic()
    {
        // Analytics key is the type alone, or type followed by colour, e.g. "Gem" + "red" gives
        // "Gemred".
        if (string.IsNullOrEmpty(Color))
        {
            return Type;
        }

        return Type + Color;
    }
}
