/*
 * Shows the goals banner at level start. init sets the localized caption and spawns one
 * GoalStartLevel slot per mission of the board's current level under rootForGoals. When the open
 * animation ends, the banner schedules its own close 2.5 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Adic;
public class LevelGoals : BaseWindow 
{
	public Text textGoals;
	

	public GameObject GoalSlotPrefab;
	public Transform rootForGoals;
	
	public override void Start()
	{
        soundOpenName = SoundManager.SOUND_SHOW_PANEL_GOALS;
        base.Start();
	}

    protected override void OnAnimationInEnd()
    {
        base.OnAnimationInEnd();
        // Invoke calls the "close" method by name, so renaming that method silently stops the
        // auto-close.
        Invoke("close", 2.5f);
    }

	
	public void init()
	{
		textGoals.text = Singleton<GameManager>.Instance.localization.getText("LevelGoalsTextGoals");
		initGoals();
	}

	public void initGoals()
	{
		List<MissionLevel> missions = Singleton<GameManager>.Instance.board.CurrentLevel._Mission;
		
		foreach (var goal in missions)
		{
			GameObject newChild = GameObject.Instantiate(GoalSlotPrefab);
			// Passing false keeps the prefab's local layout instead of preserving its world
			// position under the new parent.
			newChild.transform.SetParent(rootForGoals.transform, false);
			newChild.GetComponent<GoalStartLevel>().init(goal);
		}
	}
}
