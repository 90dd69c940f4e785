using System.Collections.Generic;

/// <summary>
/// Pairs a level number with its tutorial steps, which start as an empty list.
/// </summary>
public class TutorialLevel
{
    public int level;
    public List<TutorialStep> steps = new List<TutorialStep>();
}
