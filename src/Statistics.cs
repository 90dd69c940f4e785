/*
 * Tracks per-level bests and running totals for combos, gems and boosters used, plus a best time,
 * and formats them for display by statistic key.
 */
using UnityEngine;

public  class Statistics
{
    public const string BEST_LEVEL = "BestLevel";
    public const string MAX_COMBO = "MaxCombo";
    public const string MAX_ELEMENTS = "MaxElements";
    public const string MAX_BOOSTER = "MaxBooster";

    public int minTime = 0;
    public int countComboLevel;
    public int countGemLevel;
    public int countBoosterUsedLevel;

    public int countComboAll;
    public int countGemAll;
    public int countBoosterUsedAll;
     
    public Statistics()
    {

    }

    public void setMinTime(int value)
    {
        // Zero means no time has been recorded, so the first value is always taken; after that
        // only a shorter time replaces it, so 90 then 120 keeps 90.
        if (minTime == 0 || value < minTime)
        {
            minTime = value;
        }
    }

    public void setCountCombo(int value)
    {
        // Keeps the highest single value as the level best and adds every value to the total, so
        // calls with 5 then 3 leave 5 and 8.
        if (value > countComboLevel)
        {
            countComboLevel = value;
        }
        countComboAll += value;
    }
        

    public void setCountGem(int value)
    {
       
        if (value > countGemLevel)
        {
            countGemLevel = value;
        }
        countGemAll += value;
    }
    public void setCountBoosterUsed(int value)
    {
       
        if (value > countBoosterUsedLevel)
        {
            countBoosterUsedLevel = value;
        }
        countBoosterUsedAll += value;
    }

    public string getStatictics(string type)
    {
       
        // Returns best/total strings such as 5/8, or the best time formatted by DateTimeUtil, and
        // an empty string for an unknown key.
        switch (type)
        {
            case BEST_LEVEL:
                return DateTimeUtil.getTimerTime(minTime);   
            case MAX_COMBO:
                return countComboLevel + "/" +countComboAll;   
            case MAX_ELEMENTS:
                return countGemLevel + "/" + countGemAll;   
            case MAX_BOOSTER:
                return countBoosterUsedLevel + "/" + countBoosterUsedAll;   
        }
        return "";
    }
}
