/*
 * Builds and tracks the goal slots for the board's current level. init creates one GoalSlotInGame
 * per mission under rootForGoals and sets the localized titles. Outside Relax mode it also keeps
 * the moves-left text updated from the board's STEP event. The lookups return the slot that
 * accepts a collected gem or combo, and reset destroys every slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGoals : MonoBehaviour {
    public Text steps;
    private Board _board;

    public GameObject slotPrefab;

    public Transform rootForGoals;

    public Text TitleGoals;
    public Text TitleStep;
    public TMPro.TMP_Text levelNumber;

    public Image back;

    public List<GoalSlotInGame> goals = new List<GoalSlotInGame>();

    public void init(Board board) {
        this._board = board;

        // Slots are added to goals in mission order, and the lookups scan them in that order.
        foreach (MissionLevel goal in _board.CurrentLevel._Mission) {
            GameObject obj = GameObject.Instantiate(slotPrefab);
            obj.transform.SetParent(rootForGoals.transform, false);

            GoalSlotInGame slotScript = obj.GetComponent<GoalSlotInGame>();
            slotScript.init(goal);

            goals.Add(slotScript);
        }

        LocalizationManager localization = Singleton<GameManager>.Instance.localization;
        TitleGoals.text = localization.getText("PanleGoalsTitleGoals");

        if (board.gameMode == GameMode.Relax) {
            TitleStep.gameObject.SetActive(false);
        } else {
            TitleStep.text = localization.getText("PanleGoalsTitleStep");
            // Called once by hand so the moves-left text is filled before the first STEP event
            // arrives.
            onStep(null);

            // The listener stays until removeListener is called. In Relax mode none is added.
            _board.eventDispatcher.addEventListener(BoardEvent.STEP, onStep);
        }

        levelNumber.text = localization.getText("Level") + " " + board.CurrentLevel.LevelID.ToString();
    }

    private void onStep(GameEvent Event) {
        // The moves-left number comes from the board's limit manager. With 12 moves left the text
        // is the localized title followed by " 12".
        TitleStep.text = Singleton<GameManager>.Instance.localization.getText("PanleGoalsTitleStep") + " " + _board._limitManager.LeftMoves().ToString();
    }

    public void removeListener() {
        _board.eventDispatcher.removeEventListener(BoardEvent.STEP, onStep);
    }

    public GoalSlotInGame getMoveGoal(BaseGemObject gameObject) {
        GoalSlotInGame missionCollect = null;

        // The loop does not stop at the first match, so when several goals accept the gem the last
        // matching slot is returned. Null means no goal accepts it.
        foreach (GoalSlotInGame goal in goals) {
            if (goal.goal.availableGoals(gameObject)) {
                missionCollect = goal;
            }
        }

        return missionCollect;
    }

    public GoalSlotInGame getMoveGoalCombo(ComboMatches gameObject) {
        GoalSlotInGame goalCollect = null;

        // Uses the same last-match rule as getMoveGoal, here for combos.
        foreach (GoalSlotInGame goal in goals) {
            if (goal.goal.availableGoalsCombo(gameObject)) {
                goalCollect = goal;
            }
        }

        return goalCollect;
    }

    public void HideUI() {
    }

    /// <summary>
    /// Destroys the slot objects and empties the list. The STEP listener is not removed here.
    /// </summary>
    public void reset() {
        foreach (GoalSlotInGame goal in goals) {
            Destroy(goal.gameObject);
        }

        goals.Clear();
    }
}
