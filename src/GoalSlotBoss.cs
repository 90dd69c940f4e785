/*
 * Displays one level goal as an icon plus the number still to collect, goalCount minus
 * currentCount. Both counts are copied from the MissionLevel in init.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalSlotBoss : MonoBehaviour
{
    public MissionLevel goal;
    public int currentCount;
    public int goalCount;
    public Text count;
    public Image goalImage;
    public Vector3 currentScale;
    public bool isComplete = false;


    public void init(MissionLevel _goal)
    {
        var board = Singleton<GameManager>.Instance.board;
        goal = _goal;
        currentCount = _goal.CurrentCount;
        goalCount = _goal.Count;

        UpdateTextGoals();

        // DropElement goals use type plus color, goals without a color use the type alone, and all
        // others use the color alone, all from the BaseGemObject atlas; this class does not call
        // checkAtlas itself.
        if (goal.Type == "DropElement")
        {
            goalImage.sprite = board.spriteCollection.getAtlas("BaseGemObject").GetSprite(goal.Type + goal.Color);
        }
        else if (string.IsNullOrEmpty(goal.Color))
        {
            goalImage.sprite = board.spriteCollection.getAtlas("BaseGemObject").GetSprite(goal.Type);
        }
        else
        {
            goalImage.sprite = board.spriteCollection.getAtlas("BaseGemObject").GetSprite(goal.Color);
        }


        goalImage.preserveAspect = true;

        currentScale = goalImage.transform.localScale;
    }

    public void UpdateTextGoals()
    {
        // Unity's object truth test skips the update when no Text is assigned or it was destroyed.
        if (count)
        {
            count.text = (goalCount - currentCount).ToString();
        }

    }

    /// <summary>
    /// Only redraws the text; the stored counts are unchanged.
    /// </summary>
    public void reset()
    {
        UpdateTextGoals();
    }

}
