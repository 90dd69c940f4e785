/*
 * Data classes for panda level experience entries; GetExp returns 0 for any idLevel.
 */
using System.Collections.Generic;

public class PandaLevelExp
{
    public int id;
    public float exp;
}

public class PandaLevelRoot
{
    public List<PandaLevelExp> pandaLevel;

    internal float GetExp(int idLevel)
    {
        return 0;
    }
}
